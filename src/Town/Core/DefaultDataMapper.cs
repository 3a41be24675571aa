using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Builds a <see cref="DataMap"/> from a scene's default hierarchy, so an orphan item can be
    /// put back where the default data places it.
    /// </summary>
    public static class DefaultDataMapper
    {
        /// <summary>
        /// Walks the hierarchy from the scene root. A missing hierarchy gives an empty map.
        /// </summary>
        public static DataMap GetDataMapFromHierarchy(HierarchyData sceneHierarchy)
        {
            DataMap map = new DataMap();
            if (sceneHierarchy != null)
            {
                AddChildren(map, sceneHierarchy, new List<DataMap.DataMapNode>());
            }
            return map;
        }

        /// <summary>
        /// Every child's path is the parent's path plus a node for the parent with the index of the
        /// area the child is in.
        /// </summary>
        private static void AddChildren(DataMap map, HierarchyData parent, List<DataMap.DataMapNode> parentPath)
        {
            if (parent.children == null)
            {
                return;
            }

            foreach (KeyValuePair<HierarchyData, int> child in parent.children)
            {
                if (child.Key == null)
                {
                    continue;
                }

                List<DataMap.DataMapNode> childPath = new List<DataMap.DataMapNode>(parentPath);
                childPath.Add(new DataMap.DataMapNode(parent.dataId, child.Value));
                map.Add(child.Key.dataId, childPath);
                AddChildren(map, child.Key, childPath);
            }
        }
    }
}
