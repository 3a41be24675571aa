/*
 * Builds a pet's look from the PetSVGs its type maps to and drives its facial and sleep behaviour.
 * Initialize or a type change calls SetBodyParts, which assigns body SVGs, head heights and attach
 * offsets, then calls SetFace. SetFace either schedules a return to Normal after a given time or
 * schedules a blink in 2–4 seconds. The blink shows the Sleeping face for 0.2 seconds, whose
 * return to Normal schedules the next blink, so the loop runs on its own. Sleeping lowers the
 * head, plays the particle and cancels that face timer. Mud and eating swap the mask or the face
 * on top of this.
 */
using System.Collections;
using DRATEREX.Town.Core;
using ZenvoRix;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Mall
{

    [System.Serializable]
    public class PetVisualSettings
    {
        /// <summary>
        /// Colours and pattern default to None until set.
        /// </summary>
        public PetColor Color1 = PetColor.None;
        public PetColor Color2 = PetColor.None;
        public PetPattern Pattern = PetPattern.None;
    }

    public class PetVisual : MonoBehaviour
    {
        [SerializeField, Header("Visual setting")]
        private ItemPetType petType;
        [SerializeField]
        private ItemPetFaceType faceType = ItemPetFaceType.Normal;

        [SerializeField, Header("Model reference")]
        private SVGRenderer head = null;
        [SerializeField, Tooltip("Special svg for chicken, unicorn and dragon")]
        private SVGRenderer extraHead = null;
        [SerializeField]
        private SVGRenderer body = null;
        [SerializeField, Tooltip("Special svg for unicorn and dragon")]
        private SVGRenderer extraBody = null;
        [SerializeField]
        private SVGRenderer face = null;
        [SerializeField]
        private SVGRenderer mudMask = null;
        [SerializeField]
        private Transform hatAttachPointTransform = null;
        [SerializeField]
        private Transform glassAttachPointTransform = null;
        [SerializeField]
        private Transform neckAttachPointTransform = null;
        [SerializeField]
        private Transform mouthAttachPointTransform = null;
        [SerializeField]
        private Transform poopAttachPointTransform = null;
        [SerializeField]
        private Transform headTransform = null;
        [SerializeField]
        private EffectController sleepParticle = null;
        [SerializeField]
        private ActionAreaPetNecklace necklace = null;

        /// <summary>
        /// Default head Y positions when the pet's PetSVGs sets no override.
        /// </summary>
        private static float awakeHeadPos = 1f;
        private static float sleepHeadPos = 0.2f;

        /// <summary>
        /// Pending face change, either the revert to Normal or the next blink; each SetFace
        /// replaces it.
        /// </summary>
        private IEnumerator faceInvoke;
        /// <summary>
        /// Pending return to the Sleeping face, set by StopSleepAnimation while the pet is asleep.
        /// </summary>
        private IEnumerator sleepInvoke;
        private bool isSleeping;
        public bool IsSleeping { get { return isSleeping; } }
        public bool HaveMud { get; private set; }

        private Coroutine eatSequence;
        private float? overrideHeadHeight;
        private float? overrideHeadSleepHeight;
        private int? additionalNecklaceSortingOffset;
        /// <summary>
        /// Cleared by ToggleParticle; it also keeps PlaySleepAnimation from starting the sleep
        /// particle.
        /// </summary>
        private bool canShowParticle = true;

        private void OnValidate()
        {
            // In the editor, parts are refreshed only when the manager asset can be loaded.
            if (PetVisualManager.Instance != null)
            {
                SetBodyParts();
            }
        }

        public void Initialize()
        {
            SetBodyParts();
            SetFace(ItemPetFaceType.Normal);
        }

        public void SetAnimalType(ItemPetType newType)
        {
            petType = newType;
            SetBodyParts();
        }

        public ItemPetType GetPetType()
        {
            return petType;
        }

        public ItemPetFaceType GetPetFaceType()
        {
            return faceType;
        }



        public void SetFace(ItemPetFaceType newFaceType, float time = 0f)
        {
            PetSVGs assets = PetVisualManager.GetSVG(petType);
            faceType = newFaceType;
            face.vectorGraphics = assets.GetFace(faceType);

            if (Application.isPlaying)
            {
                // Cancelling first leaves at most one scheduled face change.
                this.StopIEnumerator(faceInvoke);
                if (time > 0f)
                {
                    faceInvoke = this.Invoke(() => { SetFace(ItemPetFaceType.Normal, 0); }, time);
                }
                else
                {
                    faceInvoke = this.Invoke(() => { Blink(); }, Random.Range(2f, 4f));
                }

                // Only the Sleeping face on a sleeping pet lowers the head; a Sleeping face used
                // for a blink, or any other face, raises the head and stops the particle.
                if (newFaceType == ItemPetFaceType.Sleeping && isSleeping)
                {
                    PlaySleepAnimation();
                }
                else
                {
                    StopSleepAnimation();
                }
            }

        }

        public void ToggleSleep(bool sleep)
        {
            isSleeping = sleep;

            if (sleepInvoke != null)
            {
                this.StopIEnumerator(sleepInvoke);
            }
            // Going to sleep shows the Sleeping face, which runs PlaySleepAnimation; waking shows
            // Normal, which restores the head.
            SetFace(sleep ? ItemPetFaceType.Sleeping : ItemPetFaceType.Normal);
            if (HaveMud)
            {
                // Reapplies the mud so the mask matches the new posture (SleepMud or Mud).
                LetItemMud();
            }
        }

        public void ToggleParticle(bool on)
        {
            canShowParticle = on;
            // The particle plays only when allowed and the pet is asleep; every other case stops
            // it.
            if (on && isSleeping)
            {
                sleepParticle.Play();
            }
            else
            {
                sleepParticle.Stop();
            }
        }

        public void PlayEatAnimation()
        {
            // Restarting stops an earlier eat sequence so that two do not alternate faces at once.
            StopEatAnimation();
            eatSequence = StartCoroutine(EatFacialSequence());
        }

        public void ToggleHatVisual(bool on)
        {
            // Deactivating the attach point also hides any hat parented under it.
            hatAttachPointTransform.gameObject.SetActive(on);
        }

        public void SetPetVisualSettings(PetVisualSettings settings)
        {
            HatchablePetAsset asset = null;
            // On failure nothing changes; on success the hatchable head and body patterns replace
            // the type's parts and the extra parts are cleared.
            bool success = PetVisualManager.GetHatchablePetAsset(petType, settings.Color1, settings.Pattern, settings.Color1, out asset);

            if (success)
            {
                head.vectorGraphics = asset.HeadPattern;
                body.vectorGraphics = asset.BodyPattern;
                extraHead.vectorGraphics = null;
                extraBody.vectorGraphics = null;
            }
        }

        public void LetItemMud()
        {
            PetSVGs assets = PetVisualManager.GetSVG(petType);
            mudMask.vectorGraphics = assets.GetBodyPart(isSleeping?ItemPetBodyPart.SleepMud:ItemPetBodyPart.Mud);
            HaveMud = true;
        }

        public void CleanItemMud()
        {
            mudMask.vectorGraphics = null;
            HaveMud = false;
        }

        private void StopEatAnimation()
        {
            if(eatSequence!=null)
            StopCoroutine(eatSequence);
        }

        private void PlaySleepAnimation()
        {
            Vector3 localPosition = headTransform.localPosition;
            // Uses the asset's sleep height when set, else 0.2.
            localPosition.y = (!overrideHeadSleepHeight.HasValue) ? sleepHeadPos : overrideHeadSleepHeight.Value;
            headTransform.localPosition = localPosition;

            if (canShowParticle)
            {
                sleepParticle.Play(0.5f);
            }
            StopEatAnimation();
            // Cancelling the face timer stops the blink loop while asleep.
            this.StopIEnumerator(faceInvoke);
        }

        private void StopSleepAnimation()
        {
            Vector3 localPosition = headTransform.localPosition;
            // Uses the asset's awake height when set, else 1.
            localPosition.y = (!overrideHeadHeight.HasValue) ? awakeHeadPos : overrideHeadHeight.Value;
            headTransform.localPosition = localPosition;
            sleepParticle.Stop();

            if (sleepInvoke != null)
            {
                this.StopIEnumerator(sleepInvoke);
            }

            // While the pet is still asleep but shows another face, such as Happy from eating, it
            // goes back to Sleeping 1.5 s later. That is scheduled only while sleepInvoke is still
            // null.
            if (isSleeping && sleepInvoke == null)
            {
                sleepInvoke = this.Invoke(() => { SetFace(ItemPetFaceType.Sleeping); }, 1.5f);
            }
        }
        private void Blink()
        {
            // Blinks only from the Normal face, so other timed faces are not cut off.
            if (faceType == ItemPetFaceType.Normal)
            {
                SetFace(ItemPetFaceType.Sleeping, 0.2f);
            }
        }

        private void SetBodyParts()
        {
            PetSVGs assets = PetVisualManager.GetSVG(petType);
            
            overrideHeadHeight = assets.OverrideHeadHeight;
            overrideHeadSleepHeight = assets.OverrideHeadSleepHeight;

            // Parenting the neck point to the head makes a necklace follow the head when it drops
            // for sleep.
            if (assets.NecklaceAttachToHead)
            {
                neckAttachPointTransform.parent = headTransform;
            }
            else
            {
                neckAttachPointTransform.parent = transform;
            }

            head.vectorGraphics = assets.GetBodyPart(ItemPetBodyPart.Head);
            extraHead.vectorGraphics = assets.GetBodyPart(ItemPetBodyPart.ExtraHead);
            body.vectorGraphics = assets.GetBodyPart(ItemPetBodyPart.Body);
            extraBody.vectorGraphics = assets.GetBodyPart(ItemPetBodyPart.ExtraBody);

            // Attach-point offsets are applied only in play mode, so editor validation changes the
            // SVGs alone.
            if (Application.isPlaying)
            {
                hatAttachPointTransform.localPosition = hatAttachPointTransform.localPosition.CopyChangeY(assets.HatOffset);
                glassAttachPointTransform.localPosition = glassAttachPointTransform.localPosition.CopyChangeY(assets.GlassesOffset);
                neckAttachPointTransform.localPosition = neckAttachPointTransform.localPosition.CopyChangeY(assets.NeckOffset);
                mouthAttachPointTransform.localPosition = mouthAttachPointTransform.localPosition.CopyChangeY(assets.MouthOffset);
                poopAttachPointTransform.localPosition = assets.PoopHoleOffset;
            }

            // Reapplies the current face with the new type's art and restarts its timer.
            SetFace(faceType, 0f);
        }

        private IEnumerator EatFacialSequence()
        {
            // Five cycles of Happy 0.1 s and Normal 0.1 s, about one second in all.
            for(int i = 0; i < 5; i++)
            {
                SetFace(ItemPetFaceType.Happy, 0.1f);
                yield return new WaitForSeconds(0.1f);
                SetFace(ItemPetFaceType.Normal, 0.1f);
                yield return new WaitForSeconds(0.1f);
            }
            yield return null;
        }
    }
}
