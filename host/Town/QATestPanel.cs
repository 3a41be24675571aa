// Host: the QA test panel prefab "Managers/QATestManager" that QATestUIController.Instance loads, built with the
// menus, buttons, sliders, toggles and lists its fields name, each control wired to its handler as the inspector
// does. A screen-space canvas above the game; its controls stand in a column at x 960 (ButtonPoint).
using DRATEREX.Town.Core;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TownHost.Town
{
    /// <summary>
    /// Builds the QA panel's prefab in code and stores it under PrefabPath; the layout works in a
    /// 1920 x 1080 screen frame that Place maps onto the canvas.
    /// </summary>
    public static class QATestPanel
    {
        /// <summary>
        /// The key that Register stores the built asset under, and the path the controller loads
        /// the panel from.
        /// </summary>
        public const string PrefabPath = "Managers/QATestManager";

        /// <summary>The toggle button (always on screen once the panel is made): "Toggle QA Menu", or "Back" in a menu.</summary>
        public static readonly Vector2 TogglePoint = new Vector2(960f, 1030f);

        /// <summary>The control in row n (0 the top) of the open menu.</summary>
        public static Vector2 ButtonPoint(int row)
        {
            // Rows are 120 apart and run down from y 900: row 0 sits at (960, 900), row 2 at (960,
            // 660) and row 7, the lowest used, at (960, 60).
            return new Vector2(960f, 900f - 120f * row);
        }

        public static void Register()
        {
            // Build is passed to Engine.BuildAsset instead of being run here, and whatever that
            // call returns is registered under PrefabPath.
            Resources.Register(PrefabPath, Engine.BuildAsset(Build));
        }

        private static GameObject Build()
        {
            GameObject go = new GameObject("QATestManager");
            // Sorting order 200 draws this canvas above any canvas with a lower order.
            go.AddComponent<Canvas>().sortingOrder = 200;
            go.AddComponent<GraphicRaycaster>();
            // The panel brings its own EventSystem, so its controls can take clicks in a scene
            // that has none.
            go.Child("EventSystem").AddComponent<EventSystem>();
            QATestUIController ui = go.AddComponent<QATestUIController>();
            QATest qaTest = go.Child("QATest").AddComponent<QATest>();

            // The toggle sits on the root and not under QAUI, so it stays visible after QAUI is
            // made inactive further down.
            Text toggleMenuText = Button(go, "ToggleButton", "Toggle QA Menu", TogglePoint, ui.ToggleQAUI);
            GameObject qaUI = go.Child("QAUI");
            GameObject main = qaUI.Child("MainMenu");
            GameObject automation = qaUI.Child("AutomationMenu");
            GameObject spawn = qaUI.Child("SpawnMenu");
            GameObject navigation = qaUI.Child("NavigationMenu");
            GameObject iap = qaUI.Child("IAPMenu");

            Button(main, "Automation", "Automation", ButtonPoint(0), ui.GoToAutomationMenu);
            Button(main, "Spawn", "Spawn", ButtonPoint(1), ui.GoToSpawnMenu);
            Button(main, "Navigation", "Navigation", ButtonPoint(2), ui.GoToNavigationMenu);

            // The status line sits at y 970, between the toggle at 1030 and row 0 at 900.
            Text status = Place(automation.Child("Status"), new Vector2(960f, 970f)).AddComponent<Text>();
            Text toggleText = Button(automation, "StartStop", "Start QA test", ButtonPoint(0), ui.ToggleQATest);
            // Button returns the label's Text, so GetComponentInParent walks up from that label to
            // the Button it belongs to.
            Button refresh = Button(automation, "Refresh", "Refresh", ButtonPoint(1), ui.Refresh).GetComponentInParent<Button>();
            Slider multiTouch = Control<Slider>(automation, "MultiTouch", ButtonPoint(2));
            multiTouch.minValue = 1f;
            multiTouch.maxValue = 10f;
            // A whole-number range of 1 to 10 matches the starting label "MultiTouch : 1" set
            // below.
            multiTouch.wholeNumbers = true;
            Slider dragSpeed = Control<Slider>(automation, "DragSpeed", ButtonPoint(3));
            // Offsets of ±300 put two toggles side by side in one row: x 660 and 1260, each 360
            // wide, with a 240 gap between them.
            Toggle inScreen = Control<Toggle>(automation, "InScreenItems", ButtonPoint(4) + new Vector2(-300f, 0f));
            Toggle randomPos = Control<Toggle>(automation, "RandomPosition", ButtonPoint(4) + new Vector2(300f, 0f));
            Toggle dock = Control<Toggle>(automation, "InvolveDock", ButtonPoint(5) + new Vector2(-300f, 0f));
            Toggle taps = Control<Toggle>(automation, "InvolveTaps", ButtonPoint(5) + new Vector2(300f, 0f));
            // Row 6 holds three controls at x 360, 960 and 1560 (offsets -600, 0 and +600), and
            // the item and area dropdowns in row 7 sit under the last two.
            Dropdown testTarget = Control<Dropdown>(automation, "TestTarget", ButtonPoint(6) + new Vector2(-600f, 0f));
            // The options follow the order GetNames gives, and the dropdown's value is an index
            // into that list, so (int)QATest.TestTarget.Random picks the option at that position.
            foreach (string target in System.Enum.GetNames(typeof(QATest.TestTarget)))
            {
                testTarget.options.Add(new Dropdown.OptionData(target));
            }
            testTarget.value = (int)QATest.TestTarget.Random;
            Toggle filterItems = Control<Toggle>(automation, "FilterItems", ButtonPoint(6));
            Dropdown targetItems = Control<Dropdown>(automation, "TargetItems", ButtonPoint(7));
            Toggle filterAreas = Control<Toggle>(automation, "FilterAreas", ButtonPoint(6) + new Vector2(600f, 0f));
            Dropdown targetAreas = Control<Dropdown>(automation, "TargetAreas", ButtonPoint(7) + new Vector2(600f, 0f));
            // Each change event is wired through Wire to a handler that takes no argument, so the
            // new value is not passed on; the controller gets the controls themselves from the Set
            // calls below.
            Wire(multiTouch.onValueChanged, ui.SetMultiTouch);
            Wire(dragSpeed.onValueChanged, ui.SetDragSpeed);
            Wire(inScreen.onValueChanged, ui.ToggleInScreenItems);
            Wire(randomPos.onValueChanged, ui.ToggleRandomPos);
            Wire(dock.onValueChanged, ui.ToggleAnimalDock);
            Wire(taps.onValueChanged, ui.ToggleTaps);
            Wire(testTarget.onValueChanged, ui.SetTestType);
            Wire(filterItems.onValueChanged, ui.ToggleCustomItems);
            Wire(targetItems.onValueChanged, ui.OnTargetItemSelected);
            Wire(filterAreas.onValueChanged, ui.ToggleCustomAreas);
            Wire(targetAreas.onValueChanged, ui.OnTargetAreaSelected);
            // The four filter controls start hidden in the built prefab.
            foreach (Component custom in new Component[] { filterItems, targetItems, filterAreas, targetAreas })
            {
                custom.gameObject.SetActive(false);
            }

            Button(spawn, "StreetItems", "Street items", ButtonPoint(0), ui.SpawnStreetItems);
            Button(spawn, "MallItems", "Mall items", ButtonPoint(1), ui.SpawnMallItems);
            Button(spawn, "HolidayItems", "Holiday items", ButtonPoint(2), ui.SpawnHolidayItems);
            Button(spawn, "Clothes", "All clothes", ButtonPoint(3), ui.SpawnAllClothes);
            Button(spawn, "Food", "All food", ButtonPoint(4), ui.SpawnAllFood);
            Button(spawn, "Accessoires", "All accessoires", ButtonPoint(5), ui.SpawnAllAccessoires);

            // The Street's areas of this build, each a LoadScene call with its scene id as the inspector's argument.
            int row = 0;
            // Each scene id is the Street's game value plus the scene value, which gives the ids
            // of Street1 and House1.
            foreach (int sceneId in new[] { (int)Games.Street + (int)StreetScenes.Street1, (int)Games.Street + (int)StreetScenes.House1 })
            {
                // A null handler makes Button add no listener, so the only listener is the int one
                // below, which stores sceneId as its argument; row++ puts the two buttons in rows
                // 0 and 1.
                Button button = Button(navigation, "Load" + sceneId, TownLoader.GetSceneName(sceneId), ButtonPoint(row++), null).GetComponentInParent<Button>();
                UnityEventTools.AddIntPersistentListener(button.onClick, ui.LoadScene, sceneId);
            }

            // The main menu is left active inside QAUI, so activating QAUI shows the main menu
            // with every submenu hidden.
            foreach (GameObject menu in new[] { automation, spawn, navigation, iap })
            {
                menu.SetActive(false);
            }
            // The panel starts closed, with only the toggle button showing.
            qaUI.SetActive(false);

            // Each Set fills the controller's serialized field with that name and returns the
            // controller, which lets the calls chain; the Label calls inside also create the label
            // objects holding each control's starting text.
            ui.Set("qaUIObject", qaUI).Set("mainMenu", main).Set("automationMenu", automation).Set("spawnMenu", spawn)
                .Set("navigationMenu", navigation).Set("iapMenu", iap).Set("toggleMenuText", toggleMenuText)
                .Set("qaTest", qaTest).Set("statusText", status).Set("toggleText", toggleText).Set("refreshButton", refresh)
                .Set("multiTouchText", Label(multiTouch.gameObject, "MultiTouch : 1")).Set("multiTouchSlider", multiTouch)
                .Set("dragSpeedText", Label(dragSpeed.gameObject, "Drag speed : 1")).Set("dragSpeedSlider", dragSpeed)
                .Set("inScreenItemsToggle", inScreen).Set("randomPositionToggle", randomPos)
                .Set("involveDockToggle", dock).Set("involveTapToggle", taps)
                .Set("testTargetText", Label(testTarget.gameObject, "Test target")).Set("testTargetMenu", testTarget)
                .Set("filterItemText", Label(filterItems.gameObject, "Filter items")).Set("filterItemToggle", filterItems)
                .Set("targetItemsMenu", targetItems)
                .Set("filterAreaText", Label(filterAreas.gameObject, "Filter areas")).Set("filterAreaToggle", filterAreas)
                .Set("targetAreasMenu", targetAreas);
            return go;
        }

        /// <summary>A button at a screen point whose OnClick calls the handler; returns its label.</summary>
        private static Text Button(GameObject menu, string name, string label, Vector2 point, UnityAction handler)
        {
            Button button = Control<Button>(menu, name, point);
            if (handler != null)
            {
                // A persistent listener is saved with the prefab's serialized event, unlike one
                // added with AddListener at runtime.
                UnityEventTools.AddPersistentListener(button.onClick, handler);
            }
            return Label(button.gameObject, label);
        }

        /// <summary>A UI control with its picture at a screen point.</summary>
        private static T Control<T>(GameObject menu, string name, Vector2 point) where T : Selectable
        {
            GameObject go = Place(menu.Child(name), point);
            // The Image is added before the control so the control has a graphic on the same
            // object.
            go.AddComponent<Image>();
            return go.AddComponent<T>();
        }

        /// <summary>A change of the control's value calls the handler (wired once the control is set up).</summary>
        private static void Wire(UnityEventBase changed, UnityAction handler)
        {
            // AddVoidPersistentListener calls the handler with no argument, whatever value type
            // the event carries.
            UnityEventTools.AddVoidPersistentListener(changed, handler);
        }

        private static Text Label(GameObject control, string text)
        {
            // The label is a child named "Label" on the control it captions.
            Text label = control.Child("Label").AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A UI object centred on a screen point (the canvas's centre is the screen's).</summary>
        private static GameObject Place(GameObject go, Vector2 point)
        {
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(360f, 100f);
            // Shifting by (960, 540) moves the frame's origin from the screen corner to the canvas
            // centre: TogglePoint (960, 1030) becomes local (0, 490), and row 7's (960, 60)
            // becomes (0, -480).
            rect.localPosition = new Vector3(point.x - 960f, point.y - 540f, 0f);
            return go;
        }
    }
}
