/*
 * Models a draggable town character that reacts to being attached to and detached from action
 * areas. On each attach or detach it sets its pose through the limp manager, changes its face,
 * raises dock and sleep events, and counts attachments as usage. Save and load go through
 * AnimalSaveData, which restores look, mud, dock position, usage, and the hidden and secret flags.
 * A static counter tracks how many animals are being dragged and broadcasts whether any are.
 * Initialize caches the visual and limp manager, and ApplySaveData uses both, so Initialize must
 * run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ZenvoRix;
namespace DRATEREX.Town.Core{
	public class Animal : ItemDraggable,IMudVisual {

		public delegate void AnimalDockHandler();
		/// <summary>
		/// Shared by every Animal. It receives true while at least one animal is being dragged, and
		/// false once the drag count falls back to zero.
		/// </summary>
		public static Action<bool> OnAnimalDragToggled;
		public event AnimalDockHandler OnAttachToDock;
		public event AnimalDockHandler OnDettachFromDock;

		public delegate void AnimalSleepHandler();
		public event AnimalSleepHandler OnAnimalSleep;
		/// <summary>
		/// Raised from OnDetachedFromArea when the limp manager was still in the Sleep pose just
		/// before it is reset to Normal.
		/// </summary>
		public event AnimalSleepHandler OnAnimalWeekUp;



		[Header("Attach area settings")]
		[SerializeField]
		private ActionAreaAnimalHandSlot leftHandArea;
		[SerializeField]
		private ActionAreaAnimalHandSlot rightHandArea;
		[SerializeField]
		private ActionAreaHat hatArea;
		[SerializeField]
		private ActionAreaGlasses glassesArea;
		[SerializeField]
		private ActionAreaWear clothesArea;

		public ActionAreaAnimalHandSlot LeftHandArea {
			get {
				return leftHandArea;
			}
		}

		public ActionAreaAnimalHandSlot RightHandArea {
			get {
				return rightHandArea;
			}
		}

		public ActionAreaHat HatArea {
			get {
				return hatArea;
			}
		}

		public ActionAreaGlasses GlassesArea {
			get {
				return glassesArea;
			}
		}

		public ActionAreaWear ClothesArea {
			get {
				return clothesArea;
			}
		}

		/// <summary>
		/// Its world position is cached in Initialize during play, so ResetFallOnFloorPosition can
		/// undo SetFallOnFloorPositionY.
		/// </summary>
		[SerializeField]
		private Transform FallOnFloorPoint;

		[Header("Secret animal settings")]
		[SerializeField]
		private bool isSecretAnimal = false;

		public bool IsSecretAnimal {
			get {
				return isSecretAnimal;
			}
		}

		/// <summary>
		/// Shared by all animals and keyed by animal type. GetSaveData writes each secret animal's
		/// IsHidden here, so two secret animals of the same type overwrite each other's entry.
		/// </summary>
		static Dictionary<AnimalType,bool> secretAnimalDictionary = new Dictionary<AnimalType,bool> ();
		public static Dictionary<AnimalType,bool> SecretAnimalDictionary {
			get {
				return secretAnimalDictionary;
			}
		}

		public bool IsHidden=false;

		/// <summary>
		/// Comes from AnimalMonsterOrignalDefaultData in Initialize and is then overwritten by save
		/// data. It is written back as DefaultLocationId when a secret animal is hidden.
		/// </summary>
		private int orignalDefaultLocation;

		private AnimalVisual visual;
		public AnimalVisual AnimalVisual {
			get {
				return visual;
			}
		}

		private AnimalLimpManager limpManager;
		public AnimalLimpManager AnimalLimpManager {
			get {
				return limpManager;
			}
		}

		/// <summary>
		/// HandleOnDragStartSpecificActions resets this to int.MaxValue. Any other value therefore
		/// dates from a set made after the animal was last picked up.
		/// </summary>
		int lastDockPosition = int.MaxValue;
		public int LastDockPosition {
			get {
				return lastDockPosition;
			}
			set {
				lastDockPosition = value;
			}
		}

		/// <summary>
		/// Raised by TrackUsage on every attach, and restored from AnimalSaveData.usage on load.
		/// </summary>
		public int CurrentUsage {
			get;
			private set;
		}

		/// <summary>
		/// Distance from the animal's origin to the torso transform. It is measured in
		/// ApplySaveData after the loaded visuals are applied.
		/// </summary>
		private float heightBottom;
		public float HeightBottom {
			get {
				return heightBottom;
			}
		}

		private float heightHead;
		public float HeightHead {
			get {
				return heightHead;
			}
		}

		Vector3 fallOnFloorPointPosition;

		[SerializeField]
		private EffectController foundSecretAnimalParticle;

		ActionArea currentArea;

		Sequence jumpTween;

		/// <summary>
		/// The visual is initialized and told its secret flag before base.Initialize. inputCollider
		/// is then read from the first raycast receiver in drag.Settings. The fall point is cached
		/// only in play mode.
		/// </summary>
		public override void Initialize ()
		{
			visual = GetComponent<AnimalVisual>();
			visual.Initialize ();
			visual.SetIsSecretAnimal (isSecretAnimal);
			base.Initialize ();

			inputCollider = drag.Settings.raycastReceivers [0].GetComponent<Collider2D> ();

			limpManager = GetComponent<AnimalLimpManager>();
			limpManager.Initialize ();

            orignalDefaultLocation = AnimalMonsterOrignalDefaultData.GetMonsterOrignalDefaultId(this);

            if (Application.isPlaying) {
				fallOnFloorPointPosition = FallOnFloorPoint.position;
			}
		}

		/// <summary>
		/// The null checks let Reset run before Initialize has cached the components. It makes the
		/// face mask fully transparent, turns off mud and stops any jump tween.
		/// </summary>
		public override void Reset ()
		{
			base.Reset ();

			if (limpManager != null) {
				limpManager.Reset ();
			}

			if (visual != null) {
				visual.TrySetFaceMaskColor (new Color (0f, 0f, 0f, 0f));
				visual.ToggleMudEffect (false);
			}
			if (jumpTween != null) {
				jumpTween.Kill ();
			}
		}

		/// <summary>
		/// Returns the animal type's position in AnimalType declaration order plus one. For
		/// example, the first declared type gives 1 and the third gives 3, so each type gets its
		/// own shift and none gets 0.
		/// </summary>
		int CalculateSortingOrderShift(){

			List<AnimalType> types = new List<AnimalType> ((AnimalType[])Enum.GetValues (typeof(AnimalType)));

            int shift = types.IndexOf (visual.GetAnimalType ()) + 1;

            return shift;
		}

		/// <summary>
		/// The cast throws if data is not AnimalSaveData. Mud is set on the visual directly, so the
		/// wrapped check in LetItemMud does not apply here.
		/// </summary>
		public override void ApplySaveData (SaveData data)
		{
			base.ApplySaveData (data);

			AnimalSaveData animalData = (AnimalSaveData)data;

			visual.SetIsSecretAnimal (animalData.IsSecretAnimal);
			visual.SetAnimalType (animalData.animalType);
			visual.SetHairType (animalData.hairType);
			visual.SetHairColor (animalData.hairColorType, instant: false);
			visual.SetCostumeType (animalData.costumeType, fake: false);

			if (animalData.HaveMud) {
				visual.LetItemMud ();
			} else {
				visual.CleanItemMud ();
			}

			// Sorting and both heights are computed only after type, hair and costume are applied.
			sortedRendererController.SetSortingOrderShift (CalculateSortingOrderShift ());
			heightBottom = Vector2.Distance (limpManager.TorsoTransform.position, transform.position);
			heightHead = Vector2.Distance (limpManager.HeadTransform.position, transform.position);

			lastDockPosition = animalData.lastDockPosition;
			CurrentUsage = animalData.usage;
            IsHidden = animalData.IsHidden;
            isSecretAnimal = animalData.IsSecretAnimal;
            orignalDefaultLocation = animalData.orignalDefaultLocation;
            // This runs after isSecretAnimal has taken the loaded value, so the clothes and
            // glasses areas follow the saved flag.
            DisableSecretAnimalAvoidAreas ();
		}

		/// <summary>
		/// Wraps the base item data in AnimalSaveData and copies the visual and state fields into
		/// it. In play mode it also updates the static SecretAnimalDictionary as a side effect.
		/// </summary>
		public override SaveData GetSaveData ()
		{
			AnimalSaveData animalData = new AnimalSaveData ((ItemSaveData)base.GetSaveData ());

			animalData.animalType = visual.GetAnimalType ();
			animalData.hairType = visual.GetHairType ();
			animalData.hairColorType = visual.GetHairColor ();
			animalData.costumeType = visual.GetAnimalCostumeType ();
			animalData.lastDockPosition = lastDockPosition;
			animalData.usage = CurrentUsage;
			animalData.IsSecretAnimal = isSecretAnimal;
            animalData.IsHidden = IsHidden;
            animalData.orignalDefaultLocation = orignalDefaultLocation;
            animalData.HaveMud = visual.HaveMud;
			
			if (Application.isPlaying) {//can't run in editor
				TryUpdateSecretAnimalState ();
			}

			// A hidden secret animal always saves its original default location in place of its
			// current one.
			if (isSecretAnimal && IsHidden) {//clear to default, avoid have other id
				animalData.DefaultLocationId = orignalDefaultLocation;
			}

			return animalData;
		}
			
		/// <summary>
		/// The face is not turned Happy while the animal is Sleeping. Every owned-area attach
		/// counts as usage.
		/// </summary>
		protected override void OnItemAttachedToOwnedArea (ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemAttachedToOwnedArea (area, item);

			if (!visual.GetAnimalFaceType().Equals(AnimalFaceType.Sleeping)) {
				visual.SetFace (AnimalFaceType.Happy, 1f);
			}
			//Also track the usage when it is put on the head
			TrackUsage ();
		}

		/// <summary>
		/// A Sleep area raises OnAnimalSleep and slows dragging to speed 1 without the touch
		/// offset. It then rotates the animal to the area's sleep direction and hides its attach
		/// areas, so nothing can be put on a sleeping animal.
		/// </summary>
		public override void OnItemTriggeredArea (ActionArea area)
		{
			base.OnItemTriggeredArea (area);

			limpManager.SetPose (area.AnimalPose);

			if (area.AnimalPose == AnimalLimpManager.AnimalPose.Sleep) {
				if (OnAnimalSleep != null) {
					OnAnimalSleep ();
				}

				drag.Settings.keepInitialTouchScreenOffset = false;
				drag.Settings.moveSpeed = 1;

				limpManager.onAnimalRotateToNormalHandler += OnAnimalRotateToNormal;
				limpManager.RotateToSleep (area.SleepDirection);
				visual.SetFace (AnimalFaceType.Sleeping, 0f);

				ToggleAttachAreas (false);
			}
		}

		/// <summary>
		/// One-shot handler: it restores the touch offset and speed 3, then unsubscribes itself
		/// until the next sleep.
		/// </summary>
		void OnAnimalRotateToNormal(){
			drag.Settings.keepInitialTouchScreenOffset = true;
			drag.Settings.moveSpeed = 3;
			limpManager.onAnimalRotateToNormalHandler -= OnAnimalRotateToNormal;
		}

		//用于go home 展示小动物站岗哨睡觉
		IEnumerator wakeUpInvoke;
		/// <summary>
		/// Does nothing while the animal lies in the Sleep pose. Sleeping cancels any pending
		/// wake-up and schedules a new one, so calling (true, 3) twice one second apart wakes the
		/// animal 3 seconds after the second call.
		/// </summary>
		public void ToogleAnimalStandSleep(bool isSleep,float wakeUpTime){
			if (limpManager.CurrentPose == AnimalLimpManager.AnimalPose.Sleep) {
				return;
			}

			if (isSleep) {
				InvokeHelper.CancelInvoke (wakeUpInvoke);

				visual.SetFace (AnimalFaceType.Sleeping, 1f);
				limpManager.PlayAnimalSleepParticle (AnimalLimpManager.AnimalSleepDirection.Stand);

				wakeUpInvoke = InvokeHelper.Invoke (() => {
					ToogleAnimalStandSleep(false,0);
				}, wakeUpTime);
			} else {
				visual.SetFace (AnimalFaceType.Happy, 1f);
				limpManager.StopParticle ();
			}
		}

		/// <summary>
		/// Owned areas become Active or InActiveAndHiding. The clothes and glasses areas are then
		/// set again by the secret-animal rule.
		/// </summary>
		public void ToggleAttachAreas(bool enabled){

			ObjectState newState = enabled ? ObjectState.Active : ObjectState.InActiveAndHiding;

			for (int i = 0; i < ownedAreas.Count; i++) {
				ownedAreas [i].ToggleArea (newState);
			}

			DisableSecretAnimalAvoidAreas ();
		}

		/// <summary>
		/// Picking up an animal stands it upright, makes it happy and clears its dock position
		/// before the drag count is raised.
		/// </summary>
		protected override void HandleOnDragStartSpecificActions ()
		{
			base.HandleOnDragStartSpecificActions ();

			limpManager.RotateToNormal ();
			visual.SetFace (AnimalFaceType.Happy, 1f);

            lastDockPosition = int.MaxValue;

            draggedAnimalCount++;
            if(OnAnimalDragToggled != null) {
                OnAnimalDragToggled((draggedAnimalCount > 0));
            }
		}

		protected override void HandleOnDragEndSpecificActions()
		{
			base.HandleOnDragEndSpecificActions ();

            // Clamped at zero so an unmatched drag end cannot make the count negative. For
            // example, 0 becomes -1 and is set back to 0, and false is broadcast.
            draggedAnimalCount--;
            draggedAnimalCount = draggedAnimalCount >= 0 ? draggedAnimalCount : 0;
            if (OnAnimalDragToggled != null) {
                OnAnimalDragToggled((draggedAnimalCount > 0));
            }
        }

        /// <summary>
        /// One count shared by all Animal instances.
        /// </summary>
        static int draggedAnimalCount = 0;
		/// <summary>
		/// OnAttachToDock fires only for AnimalDockArea. Any other area just becomes currentArea
		/// and adds usage.
		/// </summary>
		public override void OnAttachedToArea (ActionArea area)
		{
			base.OnAttachedToArea (area);

			if (area is AnimalDockArea) {
				if (OnAttachToDock != null) {
					OnAttachToDock ();
				}
			}

			currentArea = area;
			//Track the usage
			TrackUsage ();
		}

		/// <summary>
		/// Leaving a Sleep area re-enables the areas hidden on sleep. The wake event is checked
		/// before the pose is reset, because the check reads the current pose.
		/// </summary>
		public override void OnDetachedFromArea (ActionArea area)
		{
			base.OnDetachedFromArea (area);

			if (area.AnimalPose == AnimalLimpManager.AnimalPose.Sleep) {
				//enable all areas for sleeping animals
				ToggleAttachAreas (true);
			}

			if (limpManager.CurrentPose == AnimalLimpManager.AnimalPose.Sleep) {
				if(OnAnimalWeekUp!=null){
					OnAnimalWeekUp();
				}
			}

			limpManager.SetPose (AnimalLimpManager.AnimalPose.Normal);

			if(area is AnimalDockArea){
				if (OnDettachFromDock != null) {
					OnDettachFromDock ();
				}
			}
			currentArea = null;
		}

		/// <summary>
		/// Only the local Y of the fall point changes; X and Z are kept.
		/// </summary>
		public void SetFallOnFloorPositionY(float Y){
			FallOnFloorPoint.localPosition = FallOnFloorPoint.localPosition.CopyChangeY (Y);
		}

		public void ResetFallOnFloorPosition(){
			FallOnFloorPoint.position = fallOnFloorPointPosition;
		}

		/// <summary>
		/// Usage counts only in play mode, and never while TownLoader reports loading.
		/// </summary>
		public void TrackUsage(){
			
			if (Application.isPlaying && !TownLoader.IsLoading ()) {
				CurrentUsage += 1;
			}
		}

		/// <summary>
		/// Wrapped animals ignore mud changes.
		/// </summary>
		public void LetItemMud ()
		{
			if (IsWrapped ()) {
				return;
			}
			visual.LetItemMud ();
		}

		public void CleanItemMud ()
		{
			if (IsWrapped ()) {
				return;
			}
			visual.CleanItemMud ();
		}
			
		/// <summary>
		/// Stores the current IsHidden under this animal's type, adding the entry the first time;
		/// animals that are not secret are skipped.
		/// </summary>
		void TryUpdateSecretAnimalState(){
			if (isSecretAnimal) {
				var type = this.AnimalVisual.GetAnimalType ();

				if (!SecretAnimalDictionary.ContainsKey (type)) {
					SecretAnimalDictionary.Add (type, IsHidden);
				} else {
					SecretAnimalDictionary [type] = IsHidden;
				}
			}
		}

		/// <summary>
		/// A secret animal always keeps its clothes and glasses areas hidden. Any other animal sets
		/// them to the object's currentState.
		/// </summary>
		void DisableSecretAnimalAvoidAreas(){
			if (isSecretAnimal) {
				ClothesArea.ToggleArea (ObjectState.InActiveAndHiding);
				GlassesArea.ToggleArea (ObjectState.InActiveAndHiding);
			} else {
				ClothesArea.ToggleArea (currentState);
				GlassesArea.ToggleArea (currentState);
			}
		}

		/// <summary>
		/// The secret rule is applied after every base toggle, so it has the final say over those
		/// two areas.
		/// </summary>
		public override void ToggleObject (ObjectState state, bool withChildren = true)
		{
			base.ToggleObject (state, withChildren);

			DisableSecretAnimalAvoidAreas ();
		}

		public void PlaySecretAnimalEffect(){
			foundSecretAnimalParticle.Play ();
		}
	}	
}
