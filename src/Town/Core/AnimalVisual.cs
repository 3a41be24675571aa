/*
 * Draws a character by assigning SVG assets to its part renderers. Body parts, face and
 * attach-point heights come from the AnimalSVGs for animalType, hair comes from AnimalHairData,
 * and clothing comes from AnimalCostume. Each public setter stores its value and reruns the
 * matching Set*Parts step. SetFace also drives a blink loop. A Normal face schedules Blink 2 to 4
 * seconds later, Blink shows Sleeping for 0.2 seconds, and the revert to Normal schedules the next
 * blink. Secret animals refuse non-default hair. A fake costume keeps the real one as a backup, so
 * the getter still reports the real costume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Core {
	public class AnimalVisual : MonoBehaviour {
		/// <summary>
		/// Raised at the end of every SetFace, including the Sleeping and Normal changes caused by
		/// blinking.
		/// </summary>
		public Action<AnimalFaceType> OnFaceTypeChanged;
 
		[SerializeField]
		private AnimalType animalType = AnimalType.ZenleTix;
		[SerializeField]
		private AnimalHairType hairType;
		[SerializeField]
		private AnimalHairColorType hairColorType;
		[SerializeField]
		private AnimalCostumeType costumeType;
		[SerializeField]
		private AnimalFaceType faceType;

		[SerializeField]
		private SVGImporter.SVGRenderer head;
		[SerializeField]
		private SVGImporter.SVGRenderer frontHair;
		[SerializeField]
		private SVGImporter.SVGRenderer backHair;
		[SerializeField]
		private SVGImporter.SVGRenderer leftHand;
		[SerializeField]
		private SVGImporter.SVGRenderer rightHand;
		[SerializeField]
		private SVGImporter.SVGRenderer leftLeg;
		[SerializeField]
		private SVGImporter.SVGRenderer rightLeg;
		[SerializeField]
		private SVGImporter.SVGRenderer body;
		[SerializeField]
		private SVGImporter.SVGRenderer face;
		[SerializeField]
		private SVGImporter.SVGRenderer leftHandCloth;
		[SerializeField]
		private SVGImporter.SVGRenderer rightHandCloth;
		[SerializeField]
		private SVGImporter.SVGRenderer leftLegCloth;
		[SerializeField]
		private SVGImporter.SVGRenderer rightLegCloth;
		[SerializeField]
		private SVGImporter.SVGRenderer bodyCloth;
		[SerializeField]
		private SVGImporter.SVGRenderer faceMask;
		[SerializeField]
		private SVGImporter.SVGRenderer mudMask;

		[SerializeField]
		private AnimalLimpManager limpManager;
		[SerializeField]
		private Transform glassAttachPointTransform;
		[SerializeField]
		private Transform hatAttachPointTransform;
		[SerializeField]
		private Transform mouthAttachPointTransform;

		[SerializeField]
		private EffectController mud;

		public Vector3 HatPosition {
			get { return this.hatAttachPointTransform.position; }
		}

		/// <summary>
		/// Handle of the pending delayed face change. Each SetFace cancels it first, so at most one
		/// revert or blink is pending.
		/// </summary>
		private IEnumerator faceInvoke;
		private bool usingFakeCostume;
		/// <summary>
		/// Real costume remembered while a fake one is shown; GetAnimalCostumeType returns it while
		/// usingFakeCostume is set.
		/// </summary>
		private AnimalCostumeType costumeBackup;
		private bool isHidden;
		private bool isSecretAnimal;

		public bool HaveMud { get; private set; }

		private void OnValidate() {
			// Also runs in the editor so inspector changes show on the prefab; an enum value no
			// longer defined falls back to ZenleTix.
			if (!Application.isPlaying && AnimalPartsManager.Instance != null) {
				var animals = new List<AnimalType>(Enum.GetValues(typeof(AnimalType)) as AnimalType[]);
				if (!animals.Contains(this.animalType)) {
					this.animalType = AnimalType.ZenleTix;
				}

				this.SetBodyParts();
				this.SetHairParts();
				this.SetHairPartsColor(true);
				this.SetCostumeParts();
			}
		}

		/// <summary>
		/// Order matters: SetHairParts sets the hat attach height from the hair data and overwrites
		/// the value SetBodyParts wrote. The face is then reset to Normal, which starts the blink
		/// loop.
		/// </summary>
		public void Initialize() {
			this.SetBodyParts();
			this.SetHairParts();
			this.SetHairPartsColor(true);
			this.SetCostumeParts();
			this.SetFace(AnimalFaceType.Normal);
		}

		public void SetIsHidden(bool isHidden) {
			this.isHidden = isHidden;
		}

		public void SetIsSecretAnimal(bool isSecretAnimal) {
			this.isSecretAnimal = isSecretAnimal;
		}

		/// <summary>
		/// Costume parts are not refreshed here, because SetCostumeParts reads only costumeType.
		/// </summary>
		public void SetAnimalType(AnimalType newType) {
			this.animalType = newType;
			this.SetBodyParts();
			this.SetHairParts();
			this.SetHairPartsColor(true);
		}

		public AnimalType GetAnimalType() {
			return this.animalType;
		}

		public void SetCostumeType(AnimalCostumeType newCostumeType, bool fake = false) {
			// Example: with real costume A, SetCostumeType(B, true) stores A as backup and shows
			// B. A second fake call keeps A, because the getter already returns the backup.
			// SetCostumeType(A) later clears the fake state.
			this.costumeBackup = fake ? this.GetAnimalCostumeType() : newCostumeType;
			this.usingFakeCostume = fake;
			this.costumeType = newCostumeType;
			this.SetCostumeParts();
		}

		public void SetHairColor(AnimalHairColorType color, bool instant = false) {
			// Secret animals only accept the Default colour; other requests are ignored silently.
			if ( this.isSecretAnimal && color != AnimalHairColorType.Default ) {
				return;
			}

			this.hairColorType = color;
			this.SetHairPartsColor(instant);
		}

		public AnimalHairColorType GetHairColor() {
			return this.hairColorType;
		}

		public void SetHairType(AnimalHairType hairType) {
			if ( this.isSecretAnimal && hairType != AnimalHairType.Default ) {
				return;
			}

			this.hairType = hairType;
			this.SetHairParts();
		}

		public AnimalHairType GetHairType() {
			return this.hairType;
		}

		public AnimalCostumeType GetAnimalCostumeType() {
			return this.usingFakeCostume ? this.costumeBackup : this.costumeType;
		}

		public AnimalFaceType GetAnimalFaceType() {
			return this.faceType;
		}

		public bool IsChild {
			get { return AnimalPartsManager.GetSVG(this.animalType).IsChild; }
		}

		public bool IsAnimal {
			// Types whose enum name contains "human", in any case, count as non-animals.
			get { return !this.animalType.ToString().ToLower().Contains("human"); }
		}

		public void SetFace(AnimalFaceType newFaceType, float time = 0f) {
			AnimalSVGs svg = AnimalPartsManager.GetSVG(this.animalType);
			this.faceType = newFaceType;
			// The face graphic depends on the animal type, so the asset is looked up on every
			// call.
			this.face.vectorGraphics = svg.GetFace(this.faceType);

			if (Application.isPlaying) {
				InvokeHelper.CancelInvoke(this.faceInvoke);
				if (time > 0f) {
					// After time seconds the face reverts to Normal, and that call schedules the
					// next blink.
					this.faceInvoke = InvokeHelper.Invoke(() => {
						this.SetFace( AnimalFaceType.Normal );
					}, time);
				} else {
					// A zero time schedules a blink check 2 to 4 seconds later.
					this.faceInvoke = this.Invoke(() => {
						this.Blink();
					}, UnityEngine.Random.Range(2f, 4f));
				}

			}

			if( OnFaceTypeChanged != null ) {
				OnFaceTypeChanged( faceType );
			}
		}

		public bool IsVisible() {
			// Starts as true when the face renderer exists, using Unity's object-to-bool
			// conversion. When a body renderer is set, the result is instead whether that Renderer
			// is currently seen by any camera.
			bool visible = this.face;
			if( body != null ) {
				Renderer renderer = body.GetComponent<Renderer>();
				visible = renderer.isVisible;
			}

			return visible;
		}

		/// <summary>
		/// Returns true only when the colour actually changed. Hidden characters and characters
		/// without a face mask never change.
		/// </summary>
		public bool TrySetFaceMaskColor( Color color ) {
			bool changed = false;
			if( isHidden == false && faceMask != null && faceMask.color != color ) {
				faceMask.color = color;
				changed = true;
			}

			return changed;
		}

		public void ToggleMudEffect(bool on) {
			if( mud != null ) {
				// Hidden characters always have their mud effect stopped, even when on is
				// requested.
				if( on && isHidden == false) {
					mud.Play();
				} else {
					mud.Stop();
				}
			}
		}

		public void LetItemMud() {
			AnimalSVGs svg = AnimalPartsManager.GetSVG(this.animalType);
			this.mudMask.vectorGraphics = svg.GetBodyPart(AnimalPartType.Mud);
			this.HaveMud = true;
		}

		public void CleanItemMud() {
			this.mudMask.vectorGraphics = null;
			this.HaveMud = false;
		}

		/// <summary>
		/// Blinks only from the Normal face. If another face is showing, nothing is scheduled, so
		/// blinking pauses until SetFace is called again.
		/// </summary>
		private void Blink() {
			if (this.faceType == AnimalFaceType.Normal) {
				this.SetFace(AnimalFaceType.Sleeping, 0.2f);
			}
		}

		private void SetBodyParts() {
			AnimalSVGs svg = AnimalPartsManager.GetSVG(this.animalType);
			this.head.vectorGraphics = svg.GetBodyPart(AnimalPartType.Head);
			this.body.vectorGraphics = svg.GetBodyPart(AnimalPartType.Body);
			this.leftHand.vectorGraphics = svg.GetBodyPart(AnimalPartType.Arm);
			this.rightHand.vectorGraphics = svg.GetBodyPart(AnimalPartType.Arm);
			this.leftLeg.vectorGraphics = svg.GetBodyPart(AnimalPartType.Leg);
			this.rightLeg.vectorGraphics = svg.GetBodyPart(AnimalPartType.Leg);

			if (Application.isPlaying) {
				// Attach points move only in play mode, so OnValidate in the editor leaves the
				// prefab's transforms untouched.
				this.glassAttachPointTransform.localPosition = this.glassAttachPointTransform.localPosition.CopyChangeY(svg.GlassesOffset);
				this.hatAttachPointTransform.localPosition = this.hatAttachPointTransform.localPosition.CopyChangeY(svg.HatOffset);
				this.mouthAttachPointTransform.localPosition = this.mouthAttachPointTransform.localPosition.CopyChangeY(svg.MouthOffset);
			}

			this.limpManager.SetSize(svg.IsChild);
			// Reapplies the current face, since the face SVG depends on the animal type just
			// applied.
			this.SetFace(this.faceType);
		}

		private void SetHairParts() {
			// Default hair means this animal's own default hair from its AnimalSVGs.
			AnimalHairType hairType = this.hairType != AnimalHairType.Default ? this.hairType : AnimalPartsManager.GetSVG(this.animalType).DefaultHairType;
			AnimalHairData data = AnimalPartsManager.Instance.GetHairData(hairType);
			// With no hair data, the current hair graphics are left as they are.
			if (data == null) {
				return;
			}

			if (this.backHair == null) {
				Debug.LogError(this.animalType + " backHair is null");
				return;
			}

			this.backHair.vectorGraphics = data.BackHairSVG;
			this.frontHair.vectorGraphics = data.FrontHairSVG;
			this.frontHair.transform.localPosition = this.frontHair.transform.localPosition.CopyChangeY(data.GetFrontHairHeight(this.animalType));

			if (Application.isPlaying) {
				// Final hat height is the animal's hat offset plus the hair's extra height, so
				// bulky hair lifts the hat.
				this.hatAttachPointTransform.localPosition = this.hatAttachPointTransform.localPosition.CopyChangeY(AnimalPartsManager.GetSVG(this.animalType).HatOffset + data.GetHatHeight(this.animalType));
			}
		}

		private void SetHairPartsColor(bool instant) {
			Color color;
			if (this.hairColorType == AnimalHairColorType.Default) {
				AnimalHairType hairType = this.hairType != AnimalHairType.Default ? this.hairType : AnimalPartsManager.GetSVG(this.animalType).DefaultHairType;
				AnimalHairData data = AnimalPartsManager.Instance.GetHairData(hairType);
				color = AnimalPartsManager.GetHairColor(data.DefaultColor);
			} else {
				color = AnimalPartsManager.GetHairColor(this.hairColorType);
			}

			// Non-instant calls move only 5% toward the target per call. For example, a channel
			// going from 0 to 1 reaches 0.05, then 0.0975, so callers must repeat the call to
			// fade. Instant calls replace the colour outright.
			float lerpValue = !instant ? 0.05f : 1f;

			if (this.frontHair != null) {
				this.frontHair.color = Color.Lerp(this.frontHair.color, color, lerpValue);
			}

			if (this.backHair != null) {
				this.backHair.color = Color.Lerp(this.backHair.color, color, lerpValue);
			}
		}

		private void SetCostumeParts() {
			AnimalCostume costume = AnimalPartsManager.GetCostume(this.costumeType);
			this.bodyCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Body);
			this.leftHandCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Arm);
			this.rightHandCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Arm);
			this.leftLegCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Leg);
			this.rightLegCloth.vectorGraphics = costume.GetBodyPart(AnimalPartType.Leg);
		}

	}
}
