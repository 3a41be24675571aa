// Stand-in for the Unity engine: LayerMask and the project's layer names (a project setting).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names = new string[32];

        [SerializeField] private int m_Mask;

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "Area";
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.m_Mask = intVal;
            return m;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (names[i] == layerName) return i;
            }
            return -1;
        }

        /// <summary>
        /// Given a null array, this throws NullReferenceException at the foreach, while Unity
        /// checks first and throws ArgumentNullException.
        /// </summary>
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
