using System;
using System.Collections.Generic;

namespace DRATEREX.CrossPromotion3.Core.Data
{
    /// <summary>
    /// The backend's "crosspromotion3Data" section: the icons of the panel in order.
    /// </summary>
    [Serializable]
    public class CP3Data
    {
        public List<CP3IconData> icons = new List<CP3IconData>();
    }
}
