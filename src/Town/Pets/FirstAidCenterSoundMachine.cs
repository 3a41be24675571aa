using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// First aid center sound machine. Will control the behaviour of the sound machine.
    /// </summary>
	public class FirstAidCenterSoundMachine : FirstAidCenterBreathingMachine
    {

    }

    /// <summary>
    /// First aid center sound machine head. Will control the head of sound machine when the player touch it.
    /// </summary>
    public class FirstAidCenterSoundMachineHead : FirstAidCenterBreathMachineHead
    {

        /// <summary>
        /// Trigger all of the animal in mouth area.
        /// </summary>
        /// <param name="mouthArea">Mouth area.</param>
        protected override void TriggerAnimalFace(ActionAreaAnimalMouth mouthArea)
        {
            // Animals in the mouth area have their face toggled on with a 0.5 value. The base
            // breathing-machine behaviour is replaced.
            mouthArea.ToggleAnimalFace(true, 0.5f);
        }

        /// <summary>
        /// Trigger the pet. If the pet is awake and not wrapped, play a sound unless its face is happy, and keep it awake.
        /// </summary>
        /// <param name="pet">Pet.</param>
        protected override void TriggerPetsFace(ItemPet pet)
        {
            // Wrapped pets and sleeping pets are skipped entirely.
            if (!pet.IsWrapped() && !pet.PetVisual.IsSleeping)
            {
                // Only a pet whose face is not already happy plays a sound.
                if (pet.PetVisual.GetPetFaceType() != ItemPetFaceType.Happy)
                    pet.PlaySound();
                
                // The pet is kept awake. Both flags are false.
                pet.ToggleSleep(false, false);
            }

        }
    }

}
