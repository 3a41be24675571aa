/*
 * Node of a saved object tree: an id, plus child nodes mapped to their child index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class HierarchyData
    {
        public string dataId;
        /// <summary>
        /// Neither constructor creates this, so it is null until assigned. Keys compare by
        /// reference.
        /// </summary>
        public Dictionary<HierarchyData, int> children; // object and its childIndex

        public HierarchyData() { }

        public HierarchyData(SaveableObject saveableObject, string overrideID = null)
        {
            dataId = !string.IsNullOrEmpty(overrideID) ? overrideID : saveableObject.UniqueDataID;
        }


    }
}
