// Stand-in for the Unity engine: CanvasGroup, alpha and raycast blocking for a UI subtree.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
