/*
 * Zenject installer whose InstallBindings adds no bindings.
 */
using UnityEngine;
using Zenject;

public class PopupInstaller: MonoInstaller<PopupInstaller> {
    public override void InstallBindings() {

    }
}
