using System.Collections.Generic;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// For each saved object of a scene's default data, the path from the scene root down to the
    /// area the object sits in by default: one node per ancestor, giving the ancestor's id and the
    /// index of its area that holds the next step. The first node is the scene root.
    /// </summary>
    public class DataMap
    {
        /// <summary>
        /// One step of a path: an object and the index of its saveable area that leads on.
        /// </summary>
        public class DataMapNode
        {
            public string objectId;
            public int objectAreaId;

            public DataMapNode(string objectId, int objectAreaId)
            {
                this.objectId = objectId;
                this.objectAreaId = objectAreaId;
            }
        }

        private readonly Dictionary<string, List<DataMapNode>> paths = new Dictionary<string, List<DataMapNode>>();

        /// <summary>
        /// Stores the path of an object, replacing an earlier one.
        /// </summary>
        public void Add(string uid, List<DataMapNode> path)
        {
            if (string.IsNullOrEmpty(uid))
            {
                return;
            }
            paths[uid] = path;
        }

        /// <summary>
        /// The path of the object, or null when the object is not in the default data.
        /// </summary>
        public List<DataMapNode> Get(string uid)
        {
            List<DataMapNode> path;
            if (uid != null && paths.TryGetValue(uid, out path))
            {
                return path;
            }
            return null;
        }
    }
}
