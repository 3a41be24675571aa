/*
 * Drives an in-game QA panel as a lazily created singleton that stays alive across scene loads. It
 * switches between sub-menus and forwards slider, toggle and dropdown settings to a QATest
 * instance. It also offers debug actions that spawn items, load scenes or open other apps, and
 * grant or wipe in-app purchases. A setting changed while the test runs only reveals a Refresh
 * button, and Refresh stops and restarts the test. The item and area filter dropdowns are built
 * once in Awake by reflection, and each option after the title maps to the cached type list at its
 * index minus one. Spawns find a floor area in camera view and drop items at random points around
 * it.
 */
using DRATEREX.Town.Core;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class QATestUIController : MonoBehaviour
{
    public enum QAUIState
    {
        Main,
        Automation,
        Spawn,
        Navigation,
        IAP
    }

    // Constant

    private const string prefabPath = "Managers/QATestManager";
    /// <summary>
    /// Backing field for Instance; null until the first Instance access creates the manager from
    /// its prefab.
    /// </summary>
    private static QATestUIController _instance = null;

    // Cached Reference

    [SerializeField] private GameObject qaUIObject = null;
    /// <summary>
    /// Sub-menu roots; ToggleMenu keeps exactly one of these five active, matching currentUIState.
    /// </summary>
    [SerializeField] private GameObject mainMenu = null;
    [SerializeField] private GameObject automationMenu = null;
    [SerializeField] private GameObject spawnMenu = null;
    [SerializeField] private GameObject navigationMenu = null;
    [SerializeField] private GameObject iapMenu = null;

    /// <summary>
    /// Reads "Toggle QA Menu" on the main menu and "Back" on any sub-menu, as set in ToggleMenu.
    /// </summary>
    [SerializeField] private Text toggleMenuText = null;

    // Runtime Cached Reference
    [SerializeField] private QATest qaTest;
    [SerializeField] private Text statusText;
    [SerializeField] private Text toggleText;
    /// <summary>
    /// Shown by OnNeedRefresh only while the test runs, and hidden again by every ToggleQATest
    /// call.
    /// </summary>
    [SerializeField] private Button refreshButton;

    // multiTouch
    [SerializeField] private Text multiTouchText;
    [SerializeField] private Slider multiTouchSlider;

    // dragSpeed
    [SerializeField] private Text dragSpeedText;
    [SerializeField] private Slider dragSpeedSlider;

    // position, illumination
    [SerializeField] private Toggle inScreenItemsToggle;
    [SerializeField] private Toggle randomPositionToggle;
    [SerializeField] private Toggle involveDockToggle;
    [SerializeField] private Toggle involveTapToggle;

    // testTarget
    [SerializeField] private Text testTargetText;
    [SerializeField] private Dropdown testTargetMenu;
    [SerializeField] private Text filterItemText;
    [SerializeField] private Toggle filterItemToggle;
    [SerializeField] private Dropdown targetItemsMenu;
    /// <summary>
    /// Subclasses of ItemDraggable found in Awake; entry i backs dropdown option i + 1, since
    /// option 0 is the title row.
    /// </summary>
    private List<Type> itemTypes;
    [SerializeField] private Text filterAreaText;
    [SerializeField] private Toggle filterAreaToggle;
    [SerializeField] private Dropdown targetAreasMenu;
    /// <summary>
    /// Subclasses of ActionAreaAttach, paired with the area dropdown the same way as itemTypes:
    /// entry i backs option i + 1.
    /// </summary>
    private List<Type> areaTypes;

    // instance
    public static QATestUIController Instance
    {
        get
        {
            // The first access loads the prefab through ResourceManager's cache and instantiates a
            // copy; Awake runs inside Instantiate, so the copy's filter lists are built before it
            // is returned.
            if (_instance == null)
            {
                QATestUIController prefab = ResourceManager.GetObject<QATestUIController>(prefabPath);
                _instance = GameObject.Instantiate(prefab);

                // DontDestroyOnLoad is applied only in play mode, so the copy outlives scene loads
                // such as the ones LoadScene starts.
                if (Application.isPlaying)
                {
                    DontDestroyOnLoad(_instance);
                }
            }

            return _instance;
        }
    }

    // Unity Message

    public void Awake()
    {
        // initial setting
        statusText.text = "QA Test (Status : Disabled)";
        // Refresh stays hidden until a setting changes while the test is running.
        refreshButton.gameObject.SetActive(false);

        // Both filter dropdowns are filled once here; every later selection indexes into the type
        // lists built now.
        InitializeItemTypeList();
        InitializeAreaTypeList();
    }

#region UI Transition

    // QAUIState
    private QAUIState currentUIState = QAUIState.Main;

    /// <summary>
    /// From the main menu this shows or hides the whole panel; from any sub-menu it acts as Back
    /// and returns to the main menu without hiding the panel. SpawnItems, BuyAllIapItems and
    /// DeleteBoughtItemsData call it when they finish.
    /// </summary>
    public void ToggleQAUI()
    {
        if (currentUIState == QAUIState.Main)
        {
            qaUIObject.SetActive(!qaUIObject.activeSelf);
        }
        else
        {
            GoToMainMenu();
        }
    }

    public void GoToMainMenu()
    {
        ToggleMenu(QAUIState.Main);
    }

    public void GoToAutomationMenu()
    {
        ToggleMenu(QAUIState.Automation);
    }

    public void GoToSpawnMenu()
    {
        ToggleMenu(QAUIState.Spawn);
    }

    public void GoToNavigationMenu()
    {
        ToggleMenu(QAUIState.Navigation);
    }

    /// <summary>
    /// A scene of the running game loads in place; a scene of another game opens that game's app by
    /// URL instead, but only outside the editor and only when the app is installed, otherwise
    /// nothing happens.
    /// </summary>
    public void LoadScene(int sceneId)
    {
        // In order to sure to load Application with no delay, use ItemTypeHelper rather than LinkerGameHelper.
        var toBeOpenedGameName = ItemTypeHelper.GetGameName(sceneId);
        
        // The game name from ItemTypeHelper is compared as text with the running game's name.
        if (toBeOpenedGameName == LinkerGameGlobalManager.GameName.ToString())
        {
             TownLoader.LoadSceneWithId(sceneId);
        }
        else
        {
            var toBeOpenedUrl = TownApplicationLinkerHelper.GetAppURL(toBeOpenedGameName);
                
            if (!Application.isEditor && DPApplicationLinkerManager.HasApplicationInstalled(toBeOpenedUrl))
            {
                DPApplicationLinkerManager.TryOpenApplication(toBeOpenedUrl);
            }
        }
    }

    /// <summary>
    /// Records the new state and activates only the matching menu root; every transition goes
    /// through here, which keeps currentUIState and the visible menu in step.
    /// </summary>
    private void ToggleMenu(QAUIState menu)
    {
        currentUIState = menu;

        // not optimized but good enough
        mainMenu.SetActive(menu == QAUIState.Main);
        automationMenu.SetActive(menu == QAUIState.Automation);
        spawnMenu.SetActive(menu == QAUIState.Spawn);
        navigationMenu.SetActive(menu == QAUIState.Navigation);
        iapMenu.SetActive(menu == QAUIState.IAP);

        toggleMenuText.text = currentUIState == QAUIState.Main ? "Toggle QA Menu" : "Back";
    }

#endregion

    // Button Action

    /// <summary>
    /// Toggle Monkey tester on/off.
    /// </summary>
    public void ToggleQATest()
    {
        // refresh Monkey by toggling on/off
        refreshButton.gameObject.SetActive(false);

        // Refresh was hidden above because this stop or start is itself what OnNeedRefresh asks
        // for.
        if (qaTest.IsRunning)
        {
            qaTest.StopTest();
        }
        else
        {
            qaTest.StartTest();
        }

        // idle - red / running - green
        statusText.color = qaTest.IsRunning ? Color.green : Color.red;

        // text update
        string statusString = !qaTest.IsRunning ? "Disabled)" : "Running)";
        // IsRunning is read again after the call, so colour and labels show what QATest reports;
        // the closing parenthesis comes from statusString, giving "QA Test (Status : Running)".
        statusText.text = "QA Test (Status : " + statusString;
        toggleText.text = !qaTest.IsRunning ? "Start QA test" : "Stop QA test";
    }

    /// <summary>
    /// Set the number of touch at once. (1~10)
    /// </summary>
    public void SetMultiTouch()
    {
        // for design simplicity, Monkey only gets integer value for multiTouch.
        qaTest.MultiTouch = (int)multiTouchSlider.value;
        // The int cast drops any fraction, so a slider value of 3.7 sets 3, while the label prints
        // the slider's raw value.
        multiTouchText.text = "MultiTouch : " + multiTouchSlider.value.ToString();
        OnNeedRefresh();
    }

    /// <summary>
    /// Set the speed of drag action.
    /// </summary>
    public void SetDragSpeed()
    {
        // Unlike MultiTouch, the value is passed unrounded and no Refresh is requested.
        qaTest.DragSpeed = dragSpeedSlider.value;
        dragSpeedText.text = "Drag speed : " + dragSpeedSlider.value.ToString();
    }

    /// <summary>
    /// Set the detection method of target to In-Screen Items only
    /// </summary>
    public void ToggleInScreenItems()
    {
        qaTest.InScreenItemsOnly = inScreenItemsToggle.isOn;
    }

    /// <summary>
    /// Set the position of item in the area to random.
    /// </summary>
    public void ToggleRandomPos()
    {
        qaTest.RandomPosInArea = randomPositionToggle.isOn;
    }

    /// <summary>
    /// Set whether Monkey dragges only the item near animal or involve the animal dock too.
    /// </summary>
    public void ToggleAnimalDock()
    {
        qaTest.InvolveDock = involveDockToggle.isOn;
        // Dock, tap, filter and target changes request a Refresh, which appears only while the
        // test is running.
        OnNeedRefresh();
    }

    /// <summary>
    /// Set whether Monkey taps the item too.
    /// </summary>
    public void ToggleTaps()
    {
        qaTest.InvolveTaps = involveTapToggle.isOn;
        OnNeedRefresh();
    }

    public void ToggleCustomItems()
    {
        qaTest.FilterItems = filterItemToggle.isOn;
        // The item list dropdown is shown only while item filtering is on.
        targetItemsMenu.gameObject.SetActive(filterItemToggle.isOn);
        OnNeedRefresh();
    }

    public void ToggleCustomAreas()
    {
        qaTest.FilterAreas = filterAreaToggle.isOn;
        targetAreasMenu.gameObject.SetActive(filterAreaToggle.isOn);
        OnNeedRefresh();
    }

    /// <summary>
    /// Shows or hides only the two filter labels and toggles; the list dropdowns keep whatever
    /// visibility ToggleCustomItems and ToggleCustomAreas last gave them.
    /// </summary>
    private void ToggleCustomSettings(bool enabled)
    {
        filterItemText.gameObject.SetActive(enabled);
        filterItemToggle.gameObject.SetActive(enabled);
        filterAreaText.gameObject.SetActive(enabled);
        filterAreaToggle.gameObject.SetActive(enabled);
    }

    /// <summary>
    /// Set the target type for Monkey.
    /// </summary>
    public void SetTestType()
    {
        // The option's display text, not its index, selects the enum value, so each label must
        // match a QATest.TestTarget name (case ignored) or Enum.Parse throws before anything is
        // set.
        string testTypeString = testTargetMenu.options[testTargetMenu.value].text;
        QATest.TestTarget testType = (QATest.TestTarget)Enum.Parse(typeof(QATest.TestTarget), testTypeString, true);
        qaTest.TestTargetType = testType;
        OnNeedRefresh();
        // The filter controls are offered only for the Custom target.
        ToggleCustomSettings(testType == QATest.TestTarget.Custom);
    }

    /// <summary>
    /// Two toggles stop and restart a running test so changed settings are picked up; OnNeedRefresh
    /// reveals this button only while the test runs.
    /// </summary>
    public void Refresh()
    {
        ToggleQATest();
        ToggleQATest();
    }

    /// <summary>
    /// While the test is stopped nothing is shown.
    /// </summary>
    private void OnNeedRefresh()
    {
        if (qaTest.IsRunning)
        {
            refreshButton.gameObject.SetActive(true);
        }
    }

    // Filter Item Types

    private void InitializeItemTypeList()
    {
        // Scans only the assembly that declares ItemDraggable; IsSubclassOf matches derived
        // classes at any depth but not ItemDraggable itself.
        Type baseType = typeof(ItemDraggable);
        var assembly = baseType.Assembly;
        List<Type> types = new List<Type>(assembly.GetTypes());
        types = types.FindAll(t => t.IsSubclassOf(baseType));
        // cache pointer
        itemTypes = types;

        // display options
        targetItemsMenu.options = new List<Dropdown.OptionData>();
        // Option 0 is a title row; each type follows with a two-space prefix marking it unchecked,
        // in the same order as itemTypes.
        targetItemsMenu.options.Add(new Dropdown.OptionData("Target Item Types"));

        foreach (Type t in itemTypes)
        {
            targetItemsMenu.options.Add(new Dropdown.OptionData("  " + t.ToString()));
        }

        // Leaves the dropdown showing the title rather than a type.
        targetItemsMenu.value = 0;
    }

    /// <summary>
    /// Treats the dropdown as a checklist. Picking a type flips its prefix between two spaces (off)
    /// and "V " (on), resets the view to the title, and rebuilds the whole selection from the
    /// prefixes. For example, options [title, "  A", "V B", "  C"] after picking A give
    /// [itemTypes[0], itemTypes[1]].
    /// </summary>
    public void OnTargetItemSelected()
    {
        // "Target Item Types" is a title, not an option, so return.
        if (targetItemsMenu.options[targetItemsMenu.value].text.Equals("Target Item Types"))
        {
            // A value pointing at the title changes nothing, so the selection is kept.
            return;
        }

        // if "   (type string) was selected, switch its text to "(V) (type string)"
        if (targetItemsMenu.options[targetItemsMenu.value].text.StartsWith("  "))
        {
            targetItemsMenu.options[targetItemsMenu.value].text
                = targetItemsMenu.options[targetItemsMenu.value].text.Replace("  ", "V ");
        }
        // if an already checked option was selected, switch its text back to no "V" text.
        else
        {
            // Any option that is neither the title nor two-space prefixed starts with "V ", so
            // this unchecks it.
            targetItemsMenu.options[targetItemsMenu.value].text
                = targetItemsMenu.options[targetItemsMenu.value].text.Replace("V ", "  ");
        }

        // reset current view.
        targetItemsMenu.value = 0;

        // as user want

        List<Type> targetTypes = new List<Type>();

        // foreach options begin with "V"
        for (int i = 0; i < targetItemsMenu.options.Count; i++)
        {
            // Option i maps to itemTypes[i - 1]; the title at i = 0 never starts with "V ", so the
            // index stays in range.
            if (targetItemsMenu.options[i].text.StartsWith("V "))
            {
                // -1 for title ignoring
                targetTypes.Add(itemTypes[i - 1]);
            }
        }
        
        // The list is rebuilt on every pick, so QATest always receives the full current set, which
        // may be empty.
        qaTest.TargetItemTypes = targetTypes;
        OnNeedRefresh();
    }

    // Filter Area Types

    private void InitializeAreaTypeList()
    {
        // Same scan as InitializeItemTypeList, for ActionAreaAttach subclasses, with the same
        // pairing of option index and list index.
        Type baseType = typeof(ActionAreaAttach);
        var assembly = baseType.Assembly;
        List<Type> types = new List<Type>(assembly.GetTypes());
        types = types.FindAll(t => t.IsSubclassOf(baseType));
        // cache pointer
        areaTypes = types;

        // display options
        targetAreasMenu.options = new List<Dropdown.OptionData>();
        targetAreasMenu.options.Add(new Dropdown.OptionData("Target Area Types"));

        foreach (Type t in areaTypes)
        {
            targetAreasMenu.options.Add(new Dropdown.OptionData("  " + t.ToString()));
        }

        targetAreasMenu.value = 0;
    }

    /// <summary>
    /// Same checklist logic as OnTargetItemSelected, applied to areaTypes and
    /// qaTest.TargetAreaTypes.
    /// </summary>
    public void OnTargetAreaSelected()
    {
        // "Target Area Types" is a title, not an option, so return.
        if (targetAreasMenu.options[targetAreasMenu.value].text.Equals("Target Area Types"))
        {
            return;
        }

        // if "   (type string) was selected, switch its text to "(V) (type string)"
        if (targetAreasMenu.options[targetAreasMenu.value].text.StartsWith("  "))
        {
            targetAreasMenu.options[targetAreasMenu.value].text
                = targetAreasMenu.options[targetAreasMenu.value].text.Replace("  ", "V ");
        }
        // if an already checked option was selected, switch its text back to no "V" text.
        else
        {
            targetAreasMenu.options[targetAreasMenu.value].text
                = targetAreasMenu.options[targetAreasMenu.value].text.Replace("V ", "  ");
        }

        // reset current view.
        targetAreasMenu.value = 0;

        // as user want

        List<Type> targetTypes = new List<Type>();

        // foreach options begin with "V"
        for (int i = 0; i < targetAreasMenu.options.Count; i++)
        {
            if (targetAreasMenu.options[i].text.StartsWith("V "))
            {
                // -1 for title ignoring
                targetTypes.Add(areaTypes[i - 1]);
            }
        }
        
        qaTest.TargetAreaTypes = targetTypes;
        OnNeedRefresh();
    }

    // Spawn Related

    public void SpawnAllClothes()
    {
        // Every spawn action needs a floor area in view; without one it returns and spawns
        // nothing.
        var floorInScreen = GetFloorInScreen();
        if (floorInScreen == null)
        {
            return;
        }

        // With N costume names this spawns N - 1 items, and the cast makes loop index i stand for
        // enum value i.
        int count = Enum.GetNames(typeof(AnimalCostumeType)).Length;

        // start with 1 to exclude the first costume type
        for (int i = 1; i < count; i++)
        {
            // A pooled item with fixed id 200 is taken; its save data is read before Initialize,
            // edited, and re-applied after it. Food, glasses and hats follow the same pattern.
            var item = ItemDraggablePoolManager.Instance.GetItem(200);
            var save = item.GetSaveData() as WearableSaveData;
            save.costumeType = (AnimalCostumeType)i;
            item.Initialize();
            item.ApplySaveData(save);

            SpawnItemInArea(item, floorInScreen);
        }
    }

    public void SpawnAllFood()
    {
        var floorInScreen = GetFloorInScreen();
        if (floorInScreen == null)
        {
            return;
        }

        string[] foodTypesAsString = Enum.GetNames(typeof(FoodItemTypes));

        for (int i = 0; i < foodTypesAsString.Length; i++)
        {
            // Names are parsed back into values, so every name is covered whatever numbers lie
            // behind them; every food item uses SVG index 0.
            FoodItemTypes foodItemType = (FoodItemTypes)Enum.Parse(typeof(FoodItemTypes), foodTypesAsString[i]);

            var item = ItemDraggablePoolManager.Instance.GetItem(300);
            var save = item.GetSaveData() as ConsumeableSaveData;
            save.foodType = foodItemType;
            save.foodSVGIndex = 0;
            item.Initialize();
            item.ApplySaveData(save);

            SpawnItemInArea(item, floorInScreen);
        }
    }

    public void SpawnAllAccessoires()
    {
        var floorInScreen = GetFloorInScreen();
        if (floorInScreen == null)
        {
            return;
        }

        // One glasses item is spawned per entry of GetAllGlasses and one hat per entry of
        // GetAllHats, with the list index stored as the type.
        var glasses = AnimalPartsManager.GetAllGlasses();
        int glassesCount = glasses.Count;

        for (int i = 0; i < glassesCount; i++)
        {
            var item = ItemDraggablePoolManager.Instance.GetItem(400);
            var save = item.GetSaveData() as AnimalGlassesSaveData;
            save.glassType = i;
            item.Initialize();
            item.ApplySaveData(save);

            SpawnItemInArea(item, floorInScreen);
        }

        var hats = AnimalPartsManager.GetAllHats();
        int hatCount = hats.Count;

        for (int i = 0; i < hatCount; i++)
        {
            var item = ItemDraggablePoolManager.Instance.GetItem(600);
            var save = item.GetSaveData() as AnimalHatSaveData;
            save.hatType = i;
            item.Initialize();
            item.ApplySaveData(save);

            SpawnItemInArea(item, floorInScreen);
        }
    }

    public void SpawnStreetItems()
    {
        SpawnItems(Games.Street);
    }

    public void SpawnMallItems()
    {
        SpawnItems(Games.Mall);
    }

    public void SpawnHolidayItems()
    {
        SpawnItems(Games.Holiday);
    }

    /// <summary>
    /// Spawns one item per id listed for the game; ids the pool cannot supply are logged and
    /// skipped. Afterwards the pool's sound list is refreshed and ToggleQAUI runs, which from the
    /// Spawn menu returns to the main menu.
    /// </summary>
    private void SpawnItems(Games game)
    {
        var floorInScreen = GetFloorInScreen();
        if (floorInScreen == null)
        {
            return;
        }
        
        var allItemIDs = ItemTypeHelper.GetItemIDByGame(game);

        for (int i = 0; i < allItemIDs.Count; i++)
        {
            int itemType = allItemIDs[i];

            var item = ItemDraggablePoolManager.Instance.GetItem(itemType);
            if (item != null)
            {
                item.Initialize();
                
                SpawnItemInArea(item, floorInScreen);
            }
            else
            {
                Debug.LogError("QATestUIController: item " + ItemTypeHelper.GetItemName(itemType) + "(" + itemType + ") can't be found in item pool.");
            }
        }
        
        ItemDraggablePoolManager.Instance.RefreshItemSoundList();

        ToggleQAUI();
    }

    /// <summary>
    /// Picks a random point within plus or minus the area collider's full bounds size on x and y,
    /// so a width of 4 gives an x offset in [-4, 4]. The point is then clamped to the camera view
    /// so the item lands on screen.
    /// </summary>
    private void SpawnItemInArea(ItemDraggable spawnedItem, ActionArea targetArea)
    {
        Vector3 targetPosition = targetArea.transform.position;
        targetPosition.x += UnityEngine.Random.Range(-targetArea.AreaCollider.bounds.size.x, targetArea.AreaCollider.bounds.size.x);
        targetPosition.y += UnityEngine.Random.Range(-targetArea.AreaCollider.bounds.size.y, targetArea.AreaCollider.bounds.size.y);

        // Limit items to be spawned inside the screen

        Vector3 minWorldBounds = LocalSceneManager.Instance.CameraController.MainCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
        // Viewport (0,0) and (1,1) give the bottom-left and top-right world corners of the camera
        // view.
        Vector3 maxWorldBounds = LocalSceneManager.Instance.CameraController.MainCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));

        targetPosition.x = Mathf.Clamp(targetPosition.x, minWorldBounds.x, maxWorldBounds.x);
        targetPosition.y = Mathf.Clamp(targetPosition.y, minWorldBounds.y, maxWorldBounds.y);

        // Spawn Item
        spawnedItem.transform.position = new Vector3( targetPosition.x, targetPosition.y + 10, targetPosition.z );
        // The item starts 10 units above the chosen point and is activated before TriggerAction
        // receives it together with that point as a 2D position.
        spawnedItem.gameObject.SetActive( true );
        targetArea.TriggerAction( spawnedItem, true, (Vector2)targetPosition );
    }

    /// <summary>
    /// Box-casts a box the size of the camera view, centred on it with a zero direction, which
    /// reports the 2D colliders overlapping the view. The first hit, in the returned order, whose
    /// ActionAreaAttach is a floor area wins; with no such hit the result is null.
    /// </summary>
    private ActionArea GetFloorInScreen()
    {
        ActionArea result = null;

        // based on screen rect, find areas in camera
        Vector3 minWorldBounds = LocalSceneManager.Instance.CameraController.MainCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f));
        Vector3 maxWorldBounds = LocalSceneManager.Instance.CameraController.MainCamera.ViewportToWorldPoint(new Vector3(1f, 1f, 0f));
        Vector3 cameraCenterWorldPosition = LocalSceneManager.Instance.CameraController.MainCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
        Vector3 screenRect = maxWorldBounds - minWorldBounds;

        var rayHits = Physics2D.BoxCastAll(cameraCenterWorldPosition, screenRect, 0f, Vector2.zero);
        foreach (var hit in rayHits)
        {
            ActionAreaAttach areaAttached = hit.transform.GetComponent<ActionAreaAttach>();
            if (areaAttached != null && areaAttached.IsFloorArea)
            {
                Debug.LogError(areaAttached.name);
                result = areaAttached;
                break;
            }
        }

        return result;
    }

    // IAP

    public void GoToIAPMenu()
    {
        ToggleMenu(QAUIState.IAP);
    }

    /// <summary>
    /// Marks every non-null IAP item of the running game as bought through IAPManager; if the game
    /// has no item list, nothing is bought. ToggleQAUI then leaves the IAP menu for the main menu.
    /// </summary>
    public void BuyAllIapItems()
    {
        IAPItem[] items;
        if (IAPItemDictionary.TryGetIAPItems(LinkerGameGlobalManager.GameName, out items))
        {
            for(int i = 0; i < items.Length; i++)
            {
                if (items[i] != null)
                {
                    IAPManager.Instance.DoItemBought(items[i].ID);
                }
            }
        }

        ToggleQAUI();
    }

    /// <summary>
    /// Deletes each non-null item's stored PlayerPrefs key for the running game, then resets
    /// IAPManager.
    /// </summary>
    public void DeleteBoughtItemsData()
    {
        IAPItem[] items;
        if (IAPItemDictionary.TryGetIAPItems(LinkerGameGlobalManager.GameName, out items))
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] != null)
                {
                    var playerPrefsKey = items[i].PlayerPrefsKey;
                    TownPlayerPrefsHelper.Instance.DeleteKey(items[i].PlayerPrefsKey);
                }
            }
        }

        // Reset runs whether or not the game had an item list.
        IAPManager.Reset();

        ToggleQAUI();
    }
}
