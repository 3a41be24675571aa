// Stand-in for the Unity engine: LineRenderer. Keeps its points; nothing is drawn.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        /// <summary>
        /// Starts with no points, whereas a new Unity LineRenderer starts with two.
        /// </summary>
        [SerializeField] private Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] next = new Vector3[Mathf.Max(0, value)];
                for (int i = 0; i < next.Length && i < m_Positions.Length; i++) next[i] = m_Positions[i];
                m_Positions = next;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }
    }
}
