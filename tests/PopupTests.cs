/*
 * Checks that a popup spawn point receives the scene's HUD by injection, shows a copy of a spawned
 * prefab once and switches the HUD to its popup view, and that the popup manager opens a popup
 * only for a known name.
 */
using System.Collections.Generic;
using System.IO;
using Ricimi;
using UnityEngine;
using Xunit;
using zendator;
using zendator.ui;

public class PopupTests {
    [Fact]
    public void J10_PopupsSpawnAtTheirPointWithTheInjectedHudAndOpenByName() {
        // Reset the world and give this test its own empty data folder, so nothing from other
        // tests is seen.
        Host.Reset();
        Host.PersistentDataPath = Directory.CreateTempSubdirectory("popup-tests").FullName;
        HUDManager hud;
        PopupSpawnPoint point;
        RimiPopupManager popups;
        var popupView = new GameObject("Popup view");
        using(Host.Loading()) {
            // Objects made inside the loading scope are wired up on the next Host.Step, which is
            // why the HUD is only checked on the spawn point after that step.
            new GameObject("Context").AddComponent<Zenject.SceneContext>();
            hud = new GameObject("HUD").AddComponent<HUDManager>();
            hud.firstScene = "Hud";
            hud.menuStates = new Dictionary<string, List<GameObject>> {
                { "Hud", new List<GameObject> { new GameObject("Hud view") } },
                { "Popup", new List<GameObject> { popupView } }
            };
            point = new GameObject("Spawn point").AddComponent<PopupSpawnPoint>();
            new GameObject("Canvas").AddComponent<Canvas>();
            popups = new GameObject("Popups").AddComponent<RimiPopupManager>();
            popups._openPop = new GameObject("Opener").AddComponent<PopupOpener>();
            var win = new GameObject("Win").AddComponent<Popup>();
            win.gameObject.SetActive(false);
            popups._popupList = new List<Popup> { win };
        }
        Host.Step();
        Assert.Same(hud, point._hud);

        var card = new GameObject("Card");
        card.SetActive(false);
        // The card is an inactive template; spawning it twice must still leave exactly one active
        // copy under the point and switch the HUD to "Popup".
        point.Spawn(card);
        point.Spawn(card);
        Host.Step();
        Assert.Equal("Popup", hud.viewVisible);
        Assert.True(popupView.activeSelf);
        Assert.Equal(1, point.transform.childCount);
        Assert.True(point.transform.GetChild(0).gameObject.activeSelf);

        // An unknown name creates nothing. FindObjectsOfType skips inactive objects, so the
        // inactive "Win" template is not counted and the single popup found is the new one.
        popups.popupEvent.OnNext("No such popup");
        Assert.Empty(Object.FindObjectsOfType<Popup>());
        popups.popupEvent.OnNext("Win");
        Assert.Single(Object.FindObjectsOfType<Popup>());
    }
}
