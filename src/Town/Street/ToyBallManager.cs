/*
 * A ScriptableObject table mapping each toy ball type to two SVG assets. A single shared instance
 * is loaded lazily from the "Managers/ToyBallManager" resource on first use.
 */
using DRATEREX.Town.Core;
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    [CreateAssetMenu]
    public class ToyBallManager : ScriptableObject
    {
        [System.Serializable]
        public struct ToyBallSVG
        {
            public ToyBallType toyBallType;
            public SVGAsset svg1;
            public SVGAsset svg2;
        }

        private static ToyBallManager instance;

        [SerializeField] private ToyBallSVG[] toyBallSVGs;

        public static ToyBallManager Instance
        {
            get
            {
                if (instance == null)
                    instance = ResourceManager.GetObject<ToyBallManager>("Managers/ToyBallManager");

                return instance;
            }
        }

        public static ToyBallSVG GetVisual(ToyBallType toyBallType)
        {
            // Linear search returning the first entry with the type; an unknown type gives a
            // default entry whose assets are null.
            for (int i = 0; i < Instance.toyBallSVGs.Length; i++)
            {
                if (Instance.toyBallSVGs[i].toyBallType == toyBallType)
                {
                    return Instance.toyBallSVGs[i];
                }
            }

            return new ToyBallSVG();
        }
    }
}
