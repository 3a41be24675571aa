/*
 * Runs a CT scanner. Placing an item on standArea turns the screen on, starts the animal or pet
 * animation, the looping scan line and the running sound, and records a FilmType from the item's
 * kind. Detaching the item turns all of this off. Touching while the stand is occupied prints: the
 * first object this area holds gets that film type, slides from printStartPoint to printEndPoint
 * in one second, and is then released. If no film is held, a fail effect and a red notice show for
 * one second. Items positioned in this area stay hidden until they are printed.
 */
using System;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using DRATEREX.Town.Mall;
using ZenvoRix;
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterCTMachinePrinter : ActionAreaAttach
    {
        [SerializeField]
        ActionAreaAttachSlot standArea = null;
        [SerializeField]
        GameObject screenON = null;
        [SerializeField]
        GameObject buttonOn = null;
        [SerializeField]
        Transform line = null;
        [SerializeField]
        Transform lineStartPoint = null;
        [SerializeField]
        Transform lineEndPoint = null;
        [SerializeField]
        Transform printStartPoint = null;
        [SerializeField]
        Transform printEndPoint = null;
        [SerializeField]
        StreetSVGAnimator animalAnimator = null;
        [SerializeField]
        StreetSVGAnimator petAnimator = null;
        [SerializeField]
        EffectController failEffect = null;
        [SerializeField]
        GameObject redNotice = null;

        /// <summary>
        /// This sequence exists only while the screen is on and is cleared when it turns off.
        /// </summary>
        Sequence lineSequence = null;
        /// <summary>
        /// While this tween is active, further print touches are ignored.
        /// </summary>
        Tweener printTween = null;

        /// <summary>
        /// Set when an item enters the stand and not reset when it leaves, so a later print uses
        /// the last value.
        /// </summary>
        FilmType filmType;

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (lineSequence != null)
            {
                lineSequence.Kill();
            }
            if (printTween != null)
            {
                printTween.Kill();
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Removing each handler before adding it keeps repeated Initialize calls from
                // subscribing twice.
                standArea.OnItemInPosition -= OnItemInStandArea;
                standArea.OnItemInPosition += OnItemInStandArea;
                standArea.OnItemDetached -= OnItemLeave;
                standArea.OnItemDetached += OnItemLeave;
            }
        }

        public void OnTouch()
        {
            // Touches with an empty stand do nothing.
            if (standArea.IsSlotTaken())
            {
                PrintFilm();
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            // Films held by the machine are hidden until PrintFilm moves them out.
            itemDraggable.ToggleObject(ObjectState.InActiveAndHiding, true);
        }

        void OnItemInStandArea(ActionAreaAttach area, ItemDraggable item)
        {
            // A wrapped item leaves the screen off and keeps the previous film type.
            if (item.IsWrapped())
            {
                return;
            }
            if (item is Animal)
            {
                ToggleScreen(true, true);
                filmType = FilmType.Animal;
            }
            else if (item is ItemWildAnimal || item is ItemPet)
            {
                ToggleScreen(true, false);
                filmType = FilmType.Pet;
                // Pet is the default for this branch. Butterflies, other unlisted wild animals and
                // pets matching no name below keep it.
                if (item is ItemWildAnimal)
                {
                    var wildAnimal = (ItemWildAnimal)item;
                    switch (wildAnimal.WildAnimalType)
                    {
                        case WildAnimalTypes.Butterfly1:
                        case WildAnimalTypes.Butterfly2:
                            break;
                        case WildAnimalTypes.Cockatoo:
                        case WildAnimalTypes.Woodpecker:
                        case WildAnimalTypes.Owl:
                            filmType = FilmType.Bird;
                            break;
                        default:
                            break;
                    }
                }
                else if (item is ItemPet)
                {
                    var pet = (ItemPet)item;
                    // The lowercased pet type name is tested in order, and the first match wins. A
                    // name containing both "bird" and "dragon" gets Bird.
                    string name = pet.PetVisual.GetPetType().ToString().ToLower();
                    if (name.Contains("bird"))
                    {
                        filmType = FilmType.Bird;
                    }
                    else if (name.Contains("chicken"))
                    {
                        filmType = FilmType.Chicken;
                    }
                    else if (name.Contains("toto") || name.Contains("unicorn"))
                    {
                        filmType = FilmType.Unicorn;
                    }
                    else if (name.Contains("dragon"))
                    {
                        filmType = FilmType.Dragon;
                    }
                    else if (name.Contains("snake"))
                    {
                        filmType = FilmType.Snake;
                    }
                    else if (name.Contains("crab"))
                    {
                        filmType = FilmType.Crab;
                    }
                }
            }
        }

        void OnItemLeave(ActionAreaAttach area, ItemDraggable item)
        {
            // Any detach turns the screen off and clears the fail notice.
            ToggleScreen(false, false);
        }

        void ToggleScreen(bool isOn, bool isAnimal)
        {
            if (isOn)
            {
                if (isAnimal)
                {
                    animalAnimator.Restart();
                }
                else
                {
                    petAnimator.Restart();
                }
                // Only the animator chosen for the item stays visible.
                animalAnimator.gameObject.SetActive(isAnimal);
                petAnimator.gameObject.SetActive(!isAnimal);
                // The line is set to the start height so each scan begins there.
                line.position = line.position.CopyChangeY(lineStartPoint.position.y);
                // Each loop waits 0.2 s, moves the line down for 1.5 s, waits 0.2 s and moves it
                // back for 1.5 s, about 3.4 s per loop, repeating without end.
                lineSequence = DOTween.Sequence();
                lineSequence.Append(line.DOLocalMoveY(lineEndPoint.localPosition.y, 1.5f).SetEase(Ease.Linear).SetDelay(0.2f));
                lineSequence.Append(line.DOLocalMoveY(lineStartPoint.localPosition.y, 1.5f).SetEase(Ease.Linear).SetDelay(0.2f));
                lineSequence.SetLoops(-1);
            }
            else
            {
                lineSequence.Kill();
                lineSequence = null;
                HidePrintFailNotice();
            }
            screenON.SetActive(isOn);
            if (isOn)
            {
                LocalSceneManager.Instance.SoundPlayer.Play("FirstAidCenter_CTMachine_Running_Loop", transform);
            }
            else
            {
                // The running loop is stopped by name before the off sound plays.
                LocalSceneManager.Instance.SoundPlayer.Stop("FirstAidCenter_CTMachine_Running_Loop");
                LocalSceneManager.Instance.SoundPlayer.Play("FirstAidCenter_CTMachine_Off", transform);
            }
        }

        void PrintFilm()
        {
            if (printTween != null && printTween.IsActive())
            {
                return;
            }
            if (possessedObjects.Count > 0)
            {
                // The first object this area holds is expected to be a FirstAidCenterCTFilm.
                var film = possessedObjects[0] as FirstAidCenterCTFilm;
                film.SetType(filmType);
                film.ToggleObject(ObjectState.InActive, true);
                // The film is placed at the print start height and then moves linearly to the end
                // height over one second.
                film.transform.position = film.transform.position.CopyChangeY(printStartPoint.position.y);
                printTween = film.transform.DOMoveY(printEndPoint.position.y, 1).SetEase(Ease.Linear).OnComplete(() => OnPrintFinished(film));
                buttonOn.SetActive(true);
                LocalSceneManager.Instance.SoundPlayer.Play("FirstAidCenter_CTMachine_On", transform);
            }
            else if (!failEffect.isPlaying())
            {
                failEffect.Play(0);
                redNotice.SetActive(true);
                InvokeHelper.Invoke(HidePrintFailNotice, 1f);
            }
        }

        void HidePrintFailNotice()
        {
            failEffect.Stop();
            redNotice.SetActive(false);
        }

        void OnPrintFinished(ItemDraggable item)
        {
            // The film is detached from the machine first and then made active and visible, so it
            // can be picked up. The button light turns off.
            InterruptAction(item);
            item.TryToAttach(null);
            item.ToggleObject(ObjectState.Active, true);
            buttonOn.SetActive(false);
        }
    }
}
