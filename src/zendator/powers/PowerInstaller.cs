/*
 * Zenject installer with no bindings of its own.
 */
using UnityEngine;
using Zenject;

namespace zendator.powers {
    public class PowerInstaller: MonoInstaller<PowerInstaller> {
    }
}
