/*
 * Asset holding one pet type's art and attach offsets, which PetVisualManager looks up by type and
 * PetVisual reads. It stores face SVGs by face type, body part and mud SVGs, a poop SVG, and
 * offsets for the hat, glasses, neck, mouth and poop hole. Head-height overrides read as null when
 * left at 0.
 */
using System.Collections.Generic;
using SVGImporter;
using UnityEngine;
namespace DRATEREX.Town.Mall
{
    [CreateAssetMenu]
    public class PetSVGs : ScriptableObject
    {
        public ItemPetType PetType { get { return petType; } }

        [SerializeField]
        private ItemPetType petType;

        [System.Serializable]
        public class PetFace
        {
            public ItemPetFaceType type;
            public SVGAsset SVG;
        }
        [SerializeField]
        private List<PetFace> face;
        /// <summary>
        /// Find returns null when no entry has this face type, and reading SVG from it then throws,
        /// so every face type that is requested must be listed.
        /// </summary>
        public SVGAsset GetFace(ItemPetFaceType faceType)
        {
            return face.Find(f => f.type == faceType).SVG;
        }

        [SerializeField, Space(10)]
        private SVGAsset head = null;
        [SerializeField]
        private SVGAsset extraHead = null;
        [SerializeField]
        private SVGAsset body = null;
        [SerializeField]
        private SVGAsset extraBody = null;
        [SerializeField]
        private SVGAsset poop = null;
        [SerializeField]
        private SVGAsset mud = null;
        [SerializeField]
        private SVGAsset sleepMud = null;
        public SVGAsset GetPoop()
        {
            return poop;
        }
        /// <summary>
        /// Returns null for parts with no case here, such as poop, which has its own getter.
        /// </summary>
        public SVGAsset GetBodyPart(ItemPetBodyPart partType)
        {
            SVGAsset svg = null;
            switch (partType)
            {
                case ItemPetBodyPart.Body:
                    svg = body;
                    break;
                case ItemPetBodyPart.Head:
                    svg = head;
                    break;
                case ItemPetBodyPart.ExtraHead:
                    svg = extraHead;
                    break;
                case ItemPetBodyPart.ExtraBody:
                    svg = extraBody;
                    break;
                case ItemPetBodyPart.Mud:
                    svg = mud;
                    break;
                case ItemPetBodyPart.SleepMud:
                    svg = sleepMud;
                    break;
            }
            return svg;
        }

        /// <summary>
        /// The hat, glasses, neck and mouth offsets are single Y values, which PetVisual writes
        /// into the attach points' local Y; the poop hole offset replaces the whole position.
        /// </summary>
        [SerializeField]
        private float hatOffset = 0f;
        [SerializeField]
        private float glassesOffset = 0f;
        [SerializeField]
        private float neckOffset = 0f;
        [SerializeField]
        private float mouthOffset = 0f;
        [SerializeField]
        private Vector3 poopHoleOffset = Vector3.zero;
        [SerializeField, Tooltip("won't work if set to 0")]
        private float overrideHeadHeight = 0f;
        [SerializeField, Tooltip("won't work if set to 0")]
        private float overrideHeadSleepHeight = 0f;
        [SerializeField]
        private bool necklaceAttachToHead = false;
        [SerializeField]
        private Vector3 treatPosition = Vector3.zero;

        public float HatOffset { get { return hatOffset; } }
        public float GlassesOffset { get { return glassesOffset; } }
        public float NeckOffset { get { return neckOffset; } }
        public float MouthOffset { get { return mouthOffset; } }
        public Vector3 PoopHoleOffset { get { return poopHoleOffset; } }
        /// <summary>
        /// 0 means "no override": 0 gives null and PetVisual uses its default height of 1; 0.8
        /// gives 0.8.
        /// </summary>
        public float? OverrideHeadHeight { get { return (overrideHeadHeight == 0) ? (float?)null : overrideHeadHeight; } }
        /// <summary>
        /// Same rule for the sleeping head; null makes PetVisual fall back to its default of 0.2.
        /// </summary>
        public float? OverrideHeadSleepHeight { get { return (overrideHeadSleepHeight == 0) ? (float?)null : overrideHeadSleepHeight; } }
        public bool NecklaceAttachToHead { get { return necklaceAttachToHead; } }
        public Vector3 TreatPosition { get { return treatPosition; } }
    }
}
