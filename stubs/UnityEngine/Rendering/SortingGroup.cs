// Stand-in for the Unity engine: UnityEngine.Rendering.SortingGroup. Keeps its sorting layer and order.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        [SerializeField] private int m_SortingLayerID;
        [SerializeField] private int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = value; }
        }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(m_SortingLayerID) ?? "Default"; }
            set { m_SortingLayerID = SortingLayer.NameToID(value); }
        }
    }
}
