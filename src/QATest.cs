/*
 * Drives an automated play test by feeding fake touches into DPInput, each one dragging a randomly
 * picked draggable item toward a randomly picked action area or tapping it briefly. StartTest
 * hooks StopTest to the scene manager's save event and calls Initialize, which collects the
 * candidate items and areas, filters them by TestTarget and schedules the first drags with Invoke.
 * Update then moves every touch in currentDrags one step per frame, ends it on arrival or when its
 * tap count runs out, and schedules the next drag, so each chain keeps going until StopTest
 * cancels it. Dock drags follow a separate chain through TryTakeAnimalFromDock and
 * TakeAnimalFromDock. Separately, every Unity log message is recorded, and each error or exception
 * also writes a screenshot and a short log excerpt to its own folder.
 */
using System.Collections.Generic;
using UnityEngine;
using DRATEREX.Town.Core;
using ZenvoRix;
using EasyEditor;
using TypeReferences;
using System;
using System.IO;

public class QATest : MonoBehaviour, IInitializeable
{
	/// <summary>
	/// Chooses which area and item types GetTargetAreas and GetTargetItems keep; Random applies no
	/// filter, and Custom filters only through the type lists when the matching filter flag is set.
	/// </summary>
	public enum TestTarget
	{
		Clothes,
		Food,
		Animal,
		Accessoires,
		Random,
		Custom,
	}

	/// <summary>
	/// One fake touch in flight. Because it is a struct, Update works on a copy and must write it
	/// back into currentDrags.
	/// </summary>
	[System.Serializable]
    public struct FakeDragData
    {
        public ItemDraggable item;
        public Vector3 targetPosition;
        public DPTouch touch;
        /// <summary>
        /// Seconds the touch is given to reach its target; Update divides lerpTimer by it.
        /// </summary>
        public float timeToLerp;
        public float lerpTimer;
        /// <summary>
        /// -1 marks a drag; a positive value counts down Update frames until the touch ends as a
        /// tap.
        /// </summary>
        public int tap;
        /// <summary>
        /// True for drags started by TakeAnimalFromDock; when these finish they do not start a new
        /// random drag.
        /// </summary>
        public bool fromDock;
    }
	
	public float DragSpeed
	{
		get{ return dragSpeed; }
		set{ dragSpeed = value; }
	}

	public int MultiTouch
	{
		get{ return multiTouch; }
		set{ multiTouch = value; }
	}

	public bool InScreenItemsOnly
	{
		get{ return inScreenItemsOnly; }
		set{ inScreenItemsOnly = value; }
	}

	public bool RandomPosInArea
	{
		get{ return randomPosInArea; }
		set{ randomPosInArea = value; }
	}

	public bool InvolveDock
	{
		get{ return involveDock; }
		set{ involveDock = value; }
	}
	
	public bool InvolveTaps
	{
		get{ return involveTaps; }
		set{ involveTaps = value; }
	}

	public TestTarget TestTargetType
	{
		get{ return testTarget; }
		set{ testTarget = value; }
	}

	public bool FilterAreas
	{
		get{ return filterAreas; }
		set{ filterAreas = value; }
	}

	public bool FilterItems
	{
		get{ return filterItems; }
		set{ filterItems = value; }
	}

	/// <summary>
	/// Read by GetTargetItems in Custom mode with filterItems set; it gets no value in this class,
	/// so it needs setting before StartTest in that case.
	/// </summary>
	public List<Type> TargetItemTypes
	{
		get{ return targetItemTypes; }
		set{ targetItemTypes = value; }
	}

	public List<Type> TargetAreaTypes
	{
		get{ return targetAreaTypes; }
		set{ targetAreaTypes = value; }
	}
    
    /// <summary>
    /// Divides the world distance when DragRandomItem works out timeToLerp; dock drags ignore it.
    /// </summary>
    [Range(1,4)]
    [SerializeField] float dragSpeed = 1f;

    /// <summary>
    /// Number of random drag chains Initialize starts; each chain runs one drag at a time.
    /// </summary>
    [Range(1,5)]
    [SerializeField] int multiTouch = 1;

    /// <summary>
    /// GetRandomTargetArea applies this to areas as well, not only to items.
    /// </summary>
    [SerializeField] bool inScreenItemsOnly;
    /// <summary>
    /// When set, the target point is moved off the area's centre by a random amount on x and y.
    /// </summary>
    [SerializeField] bool randomPosInArea;
    [SerializeField] bool involveDock;
    [SerializeField] bool involveTaps;
    
    [Visibility("ShowFilterBool")]
    [SerializeField] bool filterAreas;

    [ClassExtends(typeof(ActionArea))]
    [Visibility("ShowCustomTargetAreas")]
    [SerializeField] List<TypeReferences.ClassTypeReference> customTargetedAreas;
    
    [Visibility("ShowFilterBool")]
    [SerializeField] bool filterItems;

    [ClassExtends(typeof(ItemDraggable))]
    [Visibility("ShowCustomTargetItems")]
    [SerializeField] List<TypeReferences.ClassTypeReference> customTargetedItems;

    [SerializeField] TestTarget testTarget = TestTarget.Random;
    
    /// <summary>
    /// Called by name through the Visibility attributes, so the filter fields show in the inspector
    /// only when the target is Custom.
    /// </summary>
    private bool ShowFilterBool()
    {
        return testTarget == TestTarget.Custom;
    }
    private bool ShowCustomTargetAreas()
    {
        return testTarget == TestTarget.Custom && filterAreas;
    }
    private bool ShowCustomTargetItems()
    {
        return testTarget == TestTarget.Custom && filterItems;
    }
    
    List<Type> targetItemTypes;
    List<Type> targetAreaTypes;

    /// <summary>
    /// Touches in flight, and those that ended this frame; the second list lets Update remove
    /// entries after its loop rather than during it.
    /// </summary>
    List<FakeDragData> currentDrags;
    List<FakeDragData> finishedDrags;
    
    List<ActionArea> sceneAreas;
    List<ItemDraggable> sceneItems;
    
    /// <summary>
    /// Numbers the error folders; it is never reset, so numbering carries on across sessions of the
    /// same component.
    /// </summary>
    int errorCounter;
    int nextTouchId = 2;
    
    string sessionDatePath = string.Empty;
    const string qaPath = "QALogs/";

    /// <summary>
    /// Every log message received since the last Initialize, in order; HandleLog reads its tail and
    /// OnDisable writes it out whole.
    /// </summary>
    List<string> logs = new List<string>();

    bool isRunning;
    public bool IsRunning
    {
        get{ return isRunning; }
    }

    /// <summary>
    /// Resets per-session state and starts the drag chains. The lists must be created here before
    /// isRunning is set, since Update reads currentDrags from then on.
    /// </summary>
    public void Initialize()
    {
        currentDrags = new List<FakeDragData>();
        finishedDrags = new List<FakeDragData>();
        nextTouchId = 2;
        
        // Folder name looks like "day-month-year-hour-minute/", so two sessions started in the
        // same minute share one folder.
        sessionDatePath = DateTime.Now.Day + "-" + DateTime.Now.Month + "-" + DateTime.Now.Year + "-" + DateTime.Now.Hour + "-" + DateTime.Now.Minute + "/";
        logs = new List<string>();

        // Candidates are gathered once per session; items or areas that appear later are never
        // picked.
        GetTargetAreas();
        GetTargetItems();
 
        // Staggers the chains by half a second each; with multiTouch 3 the first drags start after
        // 1, 1.5 and 2 seconds.
        for ( int i = 0 ; i < multiTouch ; i++ )
        	Invoke("DragRandomItem", 1f + i * 0.5f);

        if ( involveDock )
            Invoke("TryTakeAnimalFromDock", 5f);
    }

    /// <summary>
    /// The handler stays attached whenever the component is enabled, so messages are recorded even
    /// when no test is running.
    /// </summary>
    void OnEnable()
    {
        Application.logMessageReceived += HandleLog;
    }

    /// <summary>
    /// Writes the whole session log on disable; File.CreateText overwrites an existing
    /// SessionLog.txt, so a later session in the same minute replaces the earlier file.
    /// </summary>
    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;

        // Nothing is written when no message has arrived.
        if ( logs == null || logs.Count == 0 )
            return;

        string path = qaPath + sessionDatePath;

        if ( !Directory.Exists(path) )
            Directory.CreateDirectory(path);

        StreamWriter writer = File.CreateText(path + "SessionLog.txt");

        foreach (var log in logs )
            writer.WriteLine(log);

        writer.Close();
    }

    /// <summary>
    /// Does nothing when already running, or when no LocalSceneManager instance exists, in which
    /// case isRunning stays false.
    /// </summary>
    public void StartTest()
    {
        if ( isRunning )
            return;

        LocalSceneManager sceneManager = LocalSceneManager.Instance;

        if ( sceneManager != null )
        {
            // Ends all fake touches when the scene starts preparing a save; StopTest unhooks this
            // again.
            sceneManager.OnScenePreparingSave += StopTest;
            Initialize();
            isRunning = true;
        }
    }

    /// <summary>
    /// Finishes every touch in flight by sending one last step with phase Ended, then releases any
    /// items still being dragged and cancels the pending drag and dock invokes. currentDrags is not
    /// cleared here; Initialize replaces it on the next start.
    /// </summary>
    public void StopTest()
    {
        if ( !isRunning )
            return;

        LocalSceneManager sceneManager = LocalSceneManager.Instance;

        if ( sceneManager != null )
            sceneManager.OnScenePreparingSave -= StopTest;     

        for ( int i = 0 ; i < currentDrags.Count ; i++ )
        {
            FakeDragData dragItem = currentDrags[i];

            Vector2 end = LocalSceneManager.Instance.CameraController.MainCamera.WorldToScreenPoint(dragItem.targetPosition);
            
            dragItem.lerpTimer += Time.deltaTime;

            Vector2 nextTouchPosition = Vector2.Lerp(dragItem.touch.touchPosition, end, dragItem.lerpTimer / dragItem.timeToLerp);
            Vector2 deltaPosition = nextTouchPosition - dragItem.touch.touchPosition;

            dragItem.touch.touchPosition = nextTouchPosition;
            dragItem.touch.deltaPosition = deltaPosition;
            dragItem.touch.deltaTime = Time.deltaTime;
            // Unlike Update, the phase is forced to Ended whatever distance is left, so the touch
            // may end short of its target.
            dragItem.touch.touchPhase = TouchPhase.Ended;

            DPInput.Instance.HandleFakeTouch(dragItem.touch);
        }

        FindObjectOfType<ItemDraggableFrontPlan>().ReleaseAllDraggedItemDraggables();

        CancelInvoke("DragRandomItem");
        CancelInvoke("TryTakeAnimalFromDock");

        isRunning = false;
    }
    
    /// <summary>
    /// Records every message into logs. For errors and exceptions it also creates a folder named
    /// after the error count and the time, saves a screenshot there and writes Log.txt with recent
    /// context, the message and the stack trace.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if ( type == LogType.Error || type == LogType.Exception )
        {
            string path = qaPath + sessionDatePath + "Error" + errorCounter.ToString() + "(" + DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + DateTime.Now.Second + ")" ;
            
            // These three marker lines go into the session log so that SessionLog.txt points at
            // the detail folder.
            logs.Add("----------------------------------------------");
            logs.Add("- ERROR (detailed info path : " + path + "-");
            logs.Add("----------------------------------------------");

            if ( !Directory.Exists(path) )
                Directory.CreateDirectory(path);

            ScreenCapture.CaptureScreenshot(path + "/Screenshot.png");

            StreamWriter writer = File.CreateText(path + "/Log.txt");

            // Copies at most seven entries from before the three marker lines just added: with 20
            // entries before the error, logs holds 23 and i runs from 13 to 19.
            for ( int i = Mathf.Max(0, logs.Count - 10) ; i < logs.Count - 3 ; i++ )
                writer.WriteLine(logs[i]);

            writer.WriteLine("\n");
            writer.WriteLine(logString);
            writer.WriteLine(stackTrace);

            writer.Close();

            errorCounter++;
        }

        // Errors are added too, after their marker lines.
        logs.Add(logString);
    }
    
    /// <summary>
    /// Collects every ActionArea in the scene except objects named SceneRoot, then keeps only the
    /// kinds matching testTarget. Each check accepts the exact type or any subclass of it.
    /// </summary>
    void GetTargetAreas()
    {
        sceneAreas = new List<ActionArea>(FindObjectsOfType<ActionArea>());
        sceneAreas.RemoveAll(area => area.transform.name == "SceneRoot");

        if ( testTarget == TestTarget.Custom )
        {
            if ( filterAreas )
            {
                // Keeps an area when some entry of targetAreaTypes is its type or a base class of
                // it; Find returns null when none matches. With filterAreas off, Custom keeps
                // every area.
                sceneAreas.RemoveAll((area) => targetAreaTypes.Find(typeref => typeref == area.GetType() || area.GetType().IsSubclassOf(typeref)) == null);
            }
        }
        else if ( testTarget == TestTarget.Clothes )
        {
            sceneAreas.RemoveAll((area) => !(area.GetType() == typeof(ActionAreaWear) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaWear))));
        }
        else if ( testTarget == TestTarget.Food )
        {
            sceneAreas.RemoveAll((area) => !(area.GetType() == typeof(ActionAreaAnimalMouth) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaAnimalMouth)) ||
                                            area.GetType() == typeof(ActionAreaCombineFood) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaCombineFood)) ||
                                            area.GetType() == typeof(ActionAreaDestroy) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaDestroy))));
        }
        else if ( testTarget == TestTarget.Animal )
        {
            sceneAreas.RemoveAll((area) => !(area.GetType() == typeof(ActionAreaAnimalMouth) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaAnimalMouth)) ||
                                            area.GetType() == typeof(ActionAreaAnimalHandSlot) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaAnimalHandSlot)) ||
                                            area.GetType() == typeof(ActionAreaWear) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaWear)) ||
                                            area.GetType() == typeof(ActionAreaGlasses) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaGlasses)) ||
                                            area.GetType() == typeof(ActionAreaHat) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaHat)) ||
                                            area.GetType() == typeof(ActionAreaChangeHair) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaChangeHair))));
        }
        else if ( testTarget == TestTarget.Accessoires )
        {
            sceneAreas.RemoveAll((area) => !(area.GetType() == typeof(ActionAreaWear) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaWear)) ||
                                            area.GetType() == typeof(ActionAreaGlasses) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaGlasses)) ||
                                            area.GetType() == typeof(ActionAreaHat) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaHat)) ||
                                            area.GetType() == typeof(ActionAreaChangeHair) ||
                                            area.GetType().IsSubclassOf(typeof(ActionAreaChangeHair))));
        }
    }

    /// <summary>
    /// Takes the ItemDraggable entries of the scene manager's active items and filters them like
    /// GetTargetAreas. No branch handles Animal or Random, so both keep every draggable item.
    /// </summary>
    void GetTargetItems()
    {
        sceneItems = new List<ItemDraggable>();

        foreach( var item in LocalSceneManager.Instance.ActiveItems )
        {
            if ( item is ItemDraggable )
                sceneItems.Add(item as ItemDraggable);
        }

        if ( testTarget == TestTarget.Custom )
        {
            if ( filterItems )
            {
                sceneItems.RemoveAll((item) => targetItemTypes.Find(typeref => typeref == item.GetType() || item.GetType().IsSubclassOf(typeref)) == null);
            }
        }
        else if ( testTarget == TestTarget.Clothes )
        {
            sceneItems.RemoveAll((item) => !(item.GetType() == typeof(ItemWearable) ||
                                            item.GetType().IsSubclassOf(typeof(ItemWearable))));
        }
        else if ( testTarget == TestTarget.Food )
        {
            sceneItems.RemoveAll((item) => !(item.GetType() == typeof(ItemConsumable) ||
                                            item.GetType().IsSubclassOf(typeof(ItemConsumable))));
        }
        else if ( testTarget == TestTarget.Accessoires )
        {
            sceneItems.RemoveAll((area) => !(area.GetType() == typeof(ItemHat) ||
                                            area.GetType().IsSubclassOf(typeof(ItemHat)) ||
                                            area.GetType() == typeof(ItemGlasses) ||
                                            area.GetType().IsSubclassOf(typeof(ItemGlasses)) ||
                                            area.GetType() == typeof(ItemWearable) ||
                                            area.GetType().IsSubclassOf(typeof(ItemWearable))));
        }
    }

    /// <summary>
    /// Advances each touch in flight by one frame. Lerp runs from the touch's current position, not
    /// its start, with t = lerpTimer / timeToLerp, so it covers a growing share of the remaining
    /// gap: with timeToLerp 2 s at 50 frames per second the first frame moves 1% of the way, and
    /// once lerpTimer reaches timeToLerp, t clamps to 1 and the touch lands on the target.
    /// </summary>
    public void Update()
    {
        if ( !isRunning )
            return;

        for ( int i = 0 ; i < currentDrags.Count ; i++ )
        {
            FakeDragData dragItem = currentDrags[i];

            // Recomputed every frame, so the screen target follows the camera if it moves.
            Vector2 end = LocalSceneManager.Instance.CameraController.MainCamera.WorldToScreenPoint(dragItem.targetPosition);
            
            dragItem.lerpTimer += Time.deltaTime;

            Vector2 nextTouchPosition = Vector2.Lerp(dragItem.touch.touchPosition, end, dragItem.lerpTimer / dragItem.timeToLerp);
            Vector2 deltaPosition = nextTouchPosition - dragItem.touch.touchPosition;

            dragItem.touch.touchPosition = nextTouchPosition;
            dragItem.touch.deltaPosition = deltaPosition;
            dragItem.touch.deltaTime = Time.deltaTime;

            // A tap started at 5 reaches 0 on its fifth frame and ends there; -1 stays -1. A dock
            // drag starts at 0 and drops to -1 on its first frame, so it runs as a plain drag.
            if ( dragItem.tap != -1 )
                dragItem.tap--;

            // The 5 is in screen pixels, since both points come from WorldToScreenPoint. A
            // timeToLerp of 0 makes t infinite, which Lerp clamps, so such a touch ends on its
            // first frame.
            if ( dragItem.tap == 0 || Vector2.Distance(nextTouchPosition, end) < 5f )
            {
                dragItem.touch.touchPhase = TouchPhase.Ended;
                DPInput.Instance.HandleFakeTouch(dragItem.touch);
                finishedDrags.Add(dragItem);

                if ( dragItem.tap == -1 )
                    Debug.Log("Release " + dragItem.item.name);

                // A finished animal drag restarts the dock chain after 5 seconds.
                if ( dragItem.item is Animal && involveDock )
                    Invoke("TryTakeAnimalFromDock", 5f);

                // Each finished random touch schedules exactly one new drag, which keeps the number of
                // chains constant.
                if ( !dragItem.fromDock )
                    Invoke("DragRandomItem", 1f);
            }
            else
            {
                // A zero delta reports Stationary, so the input side sees a held touch rather than
                // a move.
                dragItem.touch.touchPhase = dragItem.touch.deltaPosition.sqrMagnitude > Mathf.Epsilon ? TouchPhase.Moved : TouchPhase.Stationary;
                DPInput.Instance.HandleFakeTouch(dragItem.touch);
            }

            // Writing the updated copy back also makes this entry equal to the one in
            // finishedDrags, which List.Remove needs in order to find it by value.
            currentDrags[i] = dragItem;
        }

        foreach( var t in finishedDrags )
            currentDrags.Remove(t);

        finishedDrags.Clear();
    }
    
    /// <summary>
    /// Opens the dock by touching its button and, a second later, drags an animal out. An empty
    /// dock ends this call with nothing rescheduled here.
    /// </summary>
    void TryTakeAnimalFromDock()
    {
        AnimalDockArea dock = FindObjectOfType<AnimalDockArea>();

        if ( dock.PossessedObjects.Count == 0 )
            return;

        AnimalDockButton dockButton = FindObjectOfType<AnimalDockButton>();
        dockButton.OnTouch();
        Debug.Log("Open dock.");

        Invoke("TakeAnimalFromDock", 1f);
    }

    void TakeAnimalFromDock()
    {
        AnimalDockArea dock = FindObjectOfType<AnimalDockArea>();

        if ( dock.PossessedObjects.Count == 0 )
            return;
        
        Debug.Log("Try to drag animal from dock.");

        // Takes the middle entry: with 5 animals index 2, with 4 also index 2. The as cast gives
        // null for an entry that is not an ItemDraggable, and then no drag starts.
        ItemDraggable fromItem = dock.PossessedObjects[dock.PossessedObjects.Count / 2] as ItemDraggable;
        ActionArea targetArea = GetRandomTargetArea();

        if ( fromItem != null && targetArea != null )
        {
            var dragItem = new FakeDragData();
            dragItem.item = fromItem;
            dragItem.fromDock = true;
    
            Debug.Log("Drag " + fromItem.name + " to area : " + targetArea.name);

            Vector3 end = targetArea.transform.position;
            
            if ( randomPosInArea )
            {
                // The offset is drawn from minus to plus the collider's full bounds size on each
                // of x and y, so with a width of 2 the x offset lies between -2 and 2; z is
                // unchanged.
                end.x += UnityEngine.Random.Range(-targetArea.AreaCollider.bounds.size.x, targetArea.AreaCollider.bounds.size.x);
                end.y += UnityEngine.Random.Range(-targetArea.AreaCollider.bounds.size.y, targetArea.AreaCollider.bounds.size.y);
            }
            
            dragItem.targetPosition = end;
            dragItem.lerpTimer = 0f;

            // Not divided by dragSpeed here, so a dock drag is given one second per world unit of
            // distance.
            dragItem.timeToLerp = Vector3.Distance(dragItem.targetPosition, dragItem.item.transform.position);
                
            // The touch starts half a world unit above the item's position, converted to screen
            // pixels.
            Vector2 start = LocalSceneManager.Instance.CameraController.MainCamera.WorldToScreenPoint(fromItem.transform.position.CopyChangeY(fromItem.transform.position.y + 0.5f));
            // Fake touch ids are negative and start at -2; each new touch takes the next lower id,
            // so no two touches in flight share one.
            dragItem.touch = new DPTouch(-nextTouchId++, TouchPhase.Began, start, Vector2.zero, Time.deltaTime, false, true);
            dragItem.touch.touchPosition = start;
            dragItem.touch.deltaPosition = Vector2.zero;
            dragItem.touch.deltaTime = Time.deltaTime;

            DPInput.Instance.HandleFakeTouch(dragItem.touch);
            currentDrags.Add(dragItem);
        }
    }
    
    /// <summary>
    /// Starts one drag or tap from a random item toward a random area. When either lookup returns
    /// null nothing is added, and since only Update schedules the next call, that chain stops for
    /// the rest of the session.
    /// </summary>
    void DragRandomItem()
    {
        ItemDraggable fromItem = GetRandomActiveItem();
        ActionArea targetArea = GetRandomTargetArea();

        if ( fromItem != null && targetArea != null )
        {
            var dragItem = new FakeDragData();
            dragItem.item = fromItem;
            
            Vector3 end = targetArea.transform.position;
            
            if ( randomPosInArea )
            {
                end.x += UnityEngine.Random.Range(-targetArea.AreaCollider.bounds.size.x, targetArea.AreaCollider.bounds.size.x);
                end.y += UnityEngine.Random.Range(-targetArea.AreaCollider.bounds.size.y, targetArea.AreaCollider.bounds.size.y);
            }
            
            dragItem.targetPosition = end;
            dragItem.lerpTimer = 0f;

            // With a distance of 6 world units and dragSpeed 2, the touch gets 3 seconds to
            // arrive.
            dragItem.timeToLerp = Vector3.Distance(dragItem.targetPosition, dragItem.item.transform.position) / dragSpeed;

            Vector2 start = LocalSceneManager.Instance.CameraController.MainCamera.WorldToScreenPoint(fromItem.transform.position.CopyChangeY(fromItem.transform.position.y + 0.5f));
            dragItem.touch = new DPTouch(-nextTouchId++, TouchPhase.Began, start, Vector2.zero, Time.deltaTime, false, true);
            dragItem.touch.touchPosition = start;
            dragItem.touch.deltaPosition = Vector2.zero;
            dragItem.touch.deltaTime = Time.deltaTime;
            // With involveTaps, Range(0, 100) yields 0 to 99, so half the draws become drags and
            // half become taps that end after five frames.
            dragItem.tap = involveTaps ? UnityEngine.Random.Range(0, 100) >= 50 ? -1 : 5 : -1;

            if ( dragItem.tap == -1 )
                Debug.Log("Drag " + fromItem.name + " to area : " + targetArea.name);
            else
                Debug.Log("Tap " + fromItem.name);

            DPInput.Instance.HandleFakeTouch(dragItem.touch);
            currentDrags.Add(dragItem);
        }
    }

    /// <summary>
    /// Samples up to 50 random entries, repeats allowed, and returns the first one that is in
    /// place, active and, when inScreenItemsOnly is set, on screen. It returns null for an empty
    /// list or after 50 misses. An item already being dragged by another chain is not excluded.
    /// </summary>
    ItemDraggable GetRandomActiveItem()
    {
        ItemDraggable item = null;

        int count = 0;

        while ( item == null && count < 50 && sceneItems.Count > 0 )
        {
            count++;

            int i = UnityEngine.Random.Range(0, sceneItems.Count);

            if ( sceneItems[i].CurrentState == TransientState.InPlace && 
                    sceneItems[i].gameObject.activeSelf )
            {
                if ( inScreenItemsOnly )
                {
                    var perc = LocalSceneManager.Instance.CameraController.MainCamera.WorldToViewportPoint(sceneItems[i].transform.position);
                    // Viewport coordinates run from 0 to 1 across the view; z > 0 keeps points in
                    // front of the camera, and points exactly on an edge count as off screen.
                    bool inScreen = perc.z > 0 && perc.x > 0 && perc.x < 1 && perc.y > 0f && perc.y < 1f;

                    if ( inScreen )
                        item = sceneItems[i];
                }
                else
                    item = sceneItems[i];
            }
        }

        return item;
    }

    /// <summary>
    /// Same sampling as GetRandomActiveItem, applied to sceneAreas.
    /// </summary>
    ActionArea GetRandomTargetArea()
    {
        ActionArea area = null;
        
        int count = 0;

        while ( area == null && count < 50 && sceneAreas.Count > 0 )
        {
            count++;

            int i = UnityEngine.Random.Range(0, sceneAreas.Count);

            if ( sceneAreas[i].CurrentState == TransientState.InPlace && 
                    sceneAreas[i].gameObject.activeSelf )
            {
                if ( inScreenItemsOnly )
                {
                    var perc = LocalSceneManager.Instance.CameraController.MainCamera.WorldToViewportPoint(sceneAreas[i].transform.position);
                    bool inScreen = perc.z > 0 && perc.x > 0 && perc.x < 1 && perc.y > 0f && perc.y < 1f;

                    if ( inScreen )
                        area = sceneAreas[i];
                }
                else
                    area = sceneAreas[i];
            }
        }

        return area;
    }
}
