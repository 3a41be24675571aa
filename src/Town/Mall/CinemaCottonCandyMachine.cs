/*
 * Runs a touch-toggled machine and fills candy holders from a cotton pool. Each button touch flips
 * the on flag, toggles the particle effect and starts or stops the named machine sound. TurnOn or
 * TurnOff then drives the two animators, the candy area's collider and a sound attached to this
 * transform. While a holder item with one of two ids hovers in the candy area, the hover hook
 * either moves a pooled cotton object into the holder's free slot or grows the cotton it already
 * holds. Separately, two groups of board lights swap every half second.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using ZenvoRix;
using SVGImporter;

namespace DRATEREX.Town.Mall
{
    public class CinemaCottonCandyMachine : SaveableObjectStatic
    {
        [Header("Cotton candy")]
        [SerializeField] private DPRaycastReceiver button;
        [SerializeField] private StreetSVGAnimator animator;
        [SerializeField] private StreetSVGAnimator animatorRotor;
        [SerializeField] private ActionAreaAttach createCandyArea;
        [SerializeField] private Collider2D candyAreaCollider;
        [SerializeField] private StreeToggleParticle particle;
        [SerializeField] private ActionAreaAttach cottonPool;
        [Header("Board lights")]
        [SerializeField] private SVGRenderer[] boardLight1;
        [Header("Board lights")]
        [SerializeField] private SVGRenderer[] boardLight2;

        /// <summary>
        /// Starts false. Initialize calls TurnOff without flipping it, so the first touch turns the
        /// machine on.
        /// </summary>
        private bool on;
        /// <summary>
        /// Id of the sound attached to this transform while running, or null when none is playing.
        /// TurnOn uses it to avoid starting a second one.
        /// </summary>
        private int? soundId;
        private string machineSound = "Item_CottonCandyMachine";
        private int previousBoardIndex = -1;

        public override void Initialize()
        {
            base.Initialize();
            button.OnTouch += HandleOnTouch;
            // Puts the collider and animators into the stopped state that matches on == false. It
            // leaves the particle and the named sound untouched.
            TurnOff();
            StartBoardLightAnimation();
        }

        public void HandleOnTouch(DPRaycastHit touch)
        {
            ToggleMachine();
        }

        private void ToggleMachine()
        {
            on = !on;
            // Toggle takes no state, so the particle stays in step with on only because every flip
            // of on passes through here.
            particle.Toggle();
            if (on)
            {
                // The named machine sound is started and stopped by name here. The
                // transform-attached sound is tracked separately through soundId.
                LocalSceneManager.Instance.SoundPlayer.Play(machineSound);
                TurnOn();
            }
            else
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(machineSound, -1f);
                TurnOff();
            }
        }

        private void TurnOn()
        {
            // Activating the candy area and enabling its collider are paired here. TurnOff only
            // disables the collider.
            createCandyArea.ToggleArea(ObjectState.Active, true);
            candyAreaCollider.enabled = true;
            animator.Play();
            animatorRotor.Play();
            if (!soundId.HasValue)
            {
                soundId = LocalSceneManager.Instance.SoundPlayer.Play(string.Empty, transform);
            }
        }

        private void TurnOff()
        {
            candyAreaCollider.enabled = false;
            animator.Stop();
            animatorRotor.Stop();
            if (soundId.HasValue)
            {
                LocalSceneManager.Instance.SoundPlayer.Stop(soundId.Value, -1f);
                soundId = null;
            }
        }

        protected override void OnItemHoveringInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            // Only this machine's own candy area reacts. Other owned areas go straight to the base
            // handler at the end.
            if (area == createCandyArea)
            {
                // Only items with these two ids act as holders. Any other item reaches the base
                // handler unchanged.
                if (item.ItemId == 20604 || item.ItemId == 20605)
                {

                    var prefabSlot = item.gameObject.GetComponentInChildren<ActionAreaAttachSlot>();
                    if (!prefabSlot.IsSlotTaken())
                    {
                        print("possesed count: " + cottonPool.PossessedObjects.Count);
                        // With an empty pool nothing happens on this call, and a wrapped holder
                        // also gets nothing attached.
                        if (cottonPool.PossessedObjects.Count > 0)
                        {
                            if (item.IsWrapped())
                            {
                                return;
                            }
                            // Only the first pooled object is taken. InterruptAction releases it
                            // from the pool before TriggerAction hands it to the holder's slot.
                            // Its visual child is then set to zero scale at the slot origin so it
                            // can grow from nothing.
                            var cotton = (ItemDraggable)cottonPool.PossessedObjects[0];
                            cottonPool.InterruptAction(cotton);
                            prefabSlot.TriggerAction(cotton, false);
                            cotton.transform.GetChild(0).localScale = Vector3.zero;
                            cotton.transform.localPosition = Vector3.zero;
                        }
                    }
                    else
                    {
                        var candy = (ItemDraggable)prefabSlot.PossessedObjects[0];
                        // Growth happens once per hover call. Each call adds deltaTime on every
                        // axis, and a uniform scale s has magnitude s·√3, so growth stops near s ≈
                        // 0.577 and the next call snaps to one. At 60 fps each call adds about
                        // 0.0167, so this takes roughly 35 calls.
                        if (candy.transform.GetChild(0).localScale.magnitude < 1f)
                        {
                            candy.transform.GetChild(0).localScale += Vector3.one * Time.deltaTime;
                        }
                        else
                        {
                            candy.transform.GetChild(0).localScale = Vector3.one;
                        }
                    }
                }
            }
            // The base handler runs after the candy logic on every hover, whatever the area or
            // item.
            base.OnItemHoveringInOwnedArea(area, item);
        }

        private void StartBoardLightAnimation()
        {
            // The light animation starts only when both arrays exist and the first is non-empty,
            // since ToggleLights reads boardLight1[0]. boardLight2 may be empty.
            if (boardLight1 != null && boardLight2 != null && boardLight1.Length > 0)
            {
                // The first call comes after 0.5 s and then repeats every 0.5 s. The method is
                // found by its string name, so renaming ToggleLights stops the animation without a
                // compile error.
                InvokeRepeating("ToggleLights", 0.5f, 0.5f);
            }
        }

        private void ToggleLights()
        {
            // The first light's current state sets the phase. Group 1 is set to its inverse and
            // group 2 to the opposite of group 1, so the two groups alternate.
            var on = !boardLight1[0].enabled;
            for (var i = 0; i < boardLight1.Length; i++)
            {
                boardLight1[i].enabled = on;
            }
            for (var i = 0; i < boardLight2.Length; i++)
            {
                boardLight2[i].enabled = !on;
            }
        }
    }
}
