/*
 * Rope head that, while dragged, keeps its target within maxDistance of the root and puts animals
 * or pets under it to sleep. On each drag update it raycasts at the head and acts only on the
 * first mouth area found of either kind. An animal not already in the sleep pose is sent to sleep,
 * and an unwrapped, awake pet is toggled to sleep.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ZenvoRix;
using UnityEngine;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterBreathMachineHead : FirstAidCenterRopeHead
    {
        protected IEnumerator petInvoke;

        protected override void TryToUpdateTargetPosition(Vector3 _targetPosition)
        {
            if(targetPosition != _targetPosition)
            {
                // A target farther than maxDistance from the root is rejected and the previous
                // target is kept. Only x and y count here, since converting to Vector2 drops z.
                if (Vector2.Distance(root.position, _targetPosition)> maxDistance)
                {
                    return;
                }

                targetPosition = _targetPosition;
            }
        }

        protected override void OnDragging(Transform targetItem)
        {
            base.OnDragging(targetItem);

            List<ActionArea> mouthFaceAreas;

            if (SortedRaycaster.RaycastForwardUnsorted(transform.position, -1, out mouthFaceAreas))
            {
                foreach(var mouthFaceArea in mouthFaceAreas)
                {
                    if(mouthFaceArea is ActionAreaAnimalMouth)
                    {
                        TriggerAnimalFace(mouthFaceArea as ActionAreaAnimalMouth);
                        // Breaking at the first match means at most one face is affected per drag
                        // update.
                        break;
                    }else if(mouthFaceArea is ActionAreaPetMouth)
                    {
                        TriggerPetsFace((mouthFaceArea as ActionAreaPetMouth).ParentPet);
                        break;
                    }
                }
            }
        }

        protected virtual void TriggerAnimalFace(ActionAreaAnimalMouth mouthArea)
        {
            if(mouthArea.ParentAnimal.AnimalLimpManager.CurrentPose != AnimalLimpManager.AnimalPose.Sleep)
            {
                mouthArea.ParentAnimal.ToogleAnimalStandSleep(true, 2f);
            }
        }

        protected virtual void TriggerPetsFace(ItemPet pet)
        {
            if(!pet.IsWrapped() && !pet.PetVisual.IsSleeping)
            {
                if (pet.PetVisual.IsSleeping)
                {
                    InvokeHelper.CancelInvoke(petInvoke);
                    petInvoke = InvokeHelper.Invoke(() =>
                    {
                        RevertPetsFace(pet);
                    }, 0.5f);
                }
                else
                {
                    pet.ToggleSleep(true, true);
                }
            }
        }

        /// <summary>
        /// Wakes the pet only if it is still sleeping when the call runs.
        /// </summary>
        protected virtual void RevertPetsFace(ItemPet pet)
        {
            if (pet.PetVisual.IsSleeping)
            {
                pet.ToggleSleep(false, true);
            }
        }

        protected override void ToggleDragEffect(bool isEnable)
        {
            // The null check lets a head without a drag effect skip this step; the base version is
            // not called.
            if(dragEffect != null)
            {
                if (isEnable)
                {
                    dragEffect.Play();
                }
                else
                {
                    dragEffect.Stop();
                }
            }
        }
    }
}
