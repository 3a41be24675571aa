using System;

namespace DRATEREX.CrossPromotion3.Core.Data
{
    /// <summary>
    /// One promoted app of the icon panel, as the backend sends it.
    /// </summary>
    [Serializable]
    public class CP3IconData
    {
        public string bundleID;
        public string title;
        public string image;
        public string url;

        /// <summary>
        /// One of the <see cref="CP3IconFeatureType"/> names.
        /// </summary>
        public string featureType;
    }
}
