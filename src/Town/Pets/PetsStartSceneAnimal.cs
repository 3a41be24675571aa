/*
 * Start-scene animal that swaps its normal face renderer for the happy one when ShowHappyFace is
 * called, and plays the happy animation only if one is assigned.
 */
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetsStartSceneAnimal : MonoBehaviour
    {
        [SerializeField]
        private SVGRenderer normalFace;
        [SerializeField]
        private SVGRenderer happyFace;
        [SerializeField]
        private Animation happyAnimation;

        public void ShowHappyFace()
        {
            normalFace.enabled = false;
            happyFace.enabled = true;

            if(happyAnimation != null)
            {
                happyAnimation.Play();
            }
        }
    }
}
