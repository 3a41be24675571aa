/*
 * Builds and edits a tree of HierarchyData nodes that describes which saveable objects sit inside
 * which action areas. SaveHierarchy walks live objects depth-first, collects their SaveData into a
 * list and maps each child node to the index of the area that holds it. The other methods search
 * this tree by dataId, gather reachable save data, replace a node, or delete duplicates or a given
 * item. Because they cannot edit a node in place inside a dictionary key, the editing methods
 * rebuild a child dictionary by removing each key and adding back the returned subtree under its
 * original area index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
public static class HierarchyHelper
{
    /// <summary>
    /// This flag is shared across the recursive calls of RemoveDuplicateItemFromHierarchy. Only a
    /// call with resetFoundItem true clears it.
    /// </summary>
    private static bool foundFirstItem;

    public static HierarchyData SaveHierarchy(SaveableObject root, ref List<SaveData> saveableData)
    {
        // A static object adds data only when it is marked for saving, and a dynamic object always
        // adds data. Any other SaveableObject adds no data but still gets a node.
        if (root is SaveableObjectStatic)
        {
            SaveableObjectStatic objStatic = (SaveableObjectStatic)root;
            if (objStatic.MarkedForSaving())
            {
                saveableData.Add(objStatic.GetSaveData());
            }
        }
        else if (root is SaveableObjectDynamic)
        {
            SaveableObjectDynamic objDynamic = (SaveableObjectDynamic)root;
            saveableData.Add(objDynamic.GetSaveData());
        }

        // Each object's data is added before the data of its children, so the list is in
        // pre-order.
        HierarchyData rootHierarchy = root.GetHierarchyData();

        List<ActionAreaAttach> actionAreas = root.GetSaveableAreas();

        if (actionAreas != null)
        {
            // children is only created when the object has saveable areas, so it can be null for
            // leaves.
            rootHierarchy.children = new Dictionary<HierarchyData, int>();

            for (int j = 0; j < actionAreas.Count; j++)
            {
                for (int k = 0; k < actionAreas[j].PossessedObjects.Count; k++)
                {
                    HierarchyData newHierarchy = SaveHierarchy(actionAreas[j].PossessedObjects[k], ref saveableData);
                    // The value j is the index of the action area that holds the child.
                    rootHierarchy.children.Add(newHierarchy, j);
                }
            }
        }

        return rootHierarchy;
    }

    public static void GetSaveDataFromHierarchy(HierarchyData hierarchy, Dictionary<string, SaveData> dataCollection, ref Dictionary<string, SaveData> hierarchyData)
    {
        if (hierarchy == null || dataCollection == null || hierarchyData == null)
            return;

        SaveData animDataToAdd = null;

        // The node is looked up by dataId, but the found data is stored under its UniqueId.
        if (dataCollection.TryGetValue(hierarchy.dataId, out animDataToAdd))
        {
            // The first entry for a UniqueId is added. A later one replaces it unless it is
            // AnimalSaveData, in which case the earlier entry is kept.
            if (!hierarchyData.ContainsKey(animDataToAdd.UniqueId))
                hierarchyData.Add(animDataToAdd.UniqueId, animDataToAdd);
            else if (!(animDataToAdd is AnimalSaveData))
                hierarchyData[animDataToAdd.UniqueId] = animDataToAdd;
        }
        if (hierarchy.children != null)
        foreach (HierarchyData currentKey in hierarchy.children.Keys)
        {
            GetSaveDataFromHierarchy(currentKey, dataCollection, ref hierarchyData);

        }
    }

    /// <summary>
    /// Searches depth-first in pre-order and returns the first node whose dataId matches, or null
    /// if none does.
    /// </summary>
    public static HierarchyData GetHierarchyFromId(HierarchyData rootHierarchy, string itemId)
    {
        if (rootHierarchy == null)
            return null;

        if (rootHierarchy.dataId == itemId)
            return rootHierarchy;

        if (rootHierarchy.children != null)
        foreach (HierarchyData currentKey in rootHierarchy.children.Keys)
        {
            HierarchyData retreivedHierarchy = GetHierarchyFromId(currentKey, itemId);

            if (retreivedHierarchy != null)
                return retreivedHierarchy;
        }

        return null;
    }

    public static HierarchyData UpdateItemFromHierarchy(HierarchyData hierarchy, string itemToUpdateID, HierarchyData newItemHierarchy)
    {
        if (hierarchy != null)
        {
            if (hierarchy.dataId == itemToUpdateID)
            {
                // The replacement is returned to the caller, which adds it back to the parent's
                // dictionary. When the root itself matches, the caller must use the return value.
                hierarchy = newItemHierarchy;
                return hierarchy;
            }
            else if (hierarchy.children != null)
            {
                // The keys are copied because the dictionary is changed inside the loop.
                List<HierarchyData> currentKeyCollection = new List<HierarchyData>(hierarchy.children.Keys);

                foreach (HierarchyData currentKey in currentKeyCollection)
                {
                    int actionAreaId = hierarchy.children[currentKey];
                    hierarchy.children.Remove(currentKey);
                    // The returned subtree keeps the action area index of the key it replaces.
                    hierarchy.children.Add(UpdateItemFromHierarchy(currentKey, itemToUpdateID, newItemHierarchy), actionAreaId);
                }
            }
        }

        return hierarchy;
    }


    /// <summary>
    /// A duplicate is found by scanning the direct children at each level. The first match anywhere
    /// in the walk sets foundFirstItem, and every later match among the children of one node is
    /// deleted. For example, if two children both have id x, the one enumerated second is removed.
    /// </summary>
    public static HierarchyData RemoveDuplicateItemFromHierarchy(HierarchyData hierarchy, string itemToRemoveID, bool resetFoundItem = true)
    {
        List<HierarchyData> childrenToDelete = new List<HierarchyData>();
        if (resetFoundItem)
        {
            foundFirstItem = false;
        }

        if (hierarchy != null && hierarchy.children != null)
        {

            foreach (HierarchyData currentKey in hierarchy.children.Keys)
            {
                if (currentKey.dataId == itemToRemoveID)
                {
                    if (foundFirstItem)
                    {
                        childrenToDelete.Add(currentKey);
                    }
                    else
                    {
                        foundFirstItem = true;
                    }
                }
            }

            // When something is deleted at this level, the walk does not descend into these
            // children.
            if (childrenToDelete.Count > 0)
            {
                foreach (HierarchyData child in childrenToDelete)
                {
                    hierarchy.children.Remove(child);
                    Debug.LogError("Deleting hierarchy of duplicate child with id " + itemToRemoveID +", note that this should not happen but is done to prevent breaking the game in case of duplicate objects in savedata.");
                }
            }
            else
            {
                List<HierarchyData> currentKeyCollection = new List<HierarchyData>(hierarchy.children.Keys);

                foreach (HierarchyData currentKey in currentKeyCollection)
                {
                    int actionAreaId = hierarchy.children[currentKey];
                    hierarchy.children.Remove(currentKey);
                    hierarchy.children.Add(RemoveDuplicateItemFromHierarchy(currentKey, itemToRemoveID, false), actionAreaId);
                }
            }

        }

        return hierarchy;
    }


    /// <summary>
    /// Deletes the first direct child whose dataId matches, at the first level where one is found,
    /// and removes its data entry. With removeChildren false, its children move up into this node.
    /// With removeChildren true, the whole subtree and all its data are dropped.
    /// </summary>
    public static HierarchyData RemoveItemFromHierarchy(HierarchyData hierarchy, string itemToRemoveID, ref Dictionary<string, SaveData> hierarchyItemData, bool removeChildren = false)
    {
        List<HierarchyData> childrenKeys = null;
        HierarchyData hierarchyToRemove = null;

        if (hierarchy != null && hierarchy.children != null)
        {
            foreach (HierarchyData currentKey in hierarchy.children.Keys)
            {
                if (currentKey.dataId == itemToRemoveID)
                {
                    if (!removeChildren)
                        childrenKeys = currentKey.children != null ? new List<HierarchyData>(currentKey.children.Keys) : new List<HierarchyData>();

                    hierarchyToRemove = currentKey;
                    break;
                }
            }

            if (hierarchyToRemove != null)
            {
                hierarchy.children.Remove(hierarchyToRemove);
                hierarchyItemData.Remove(hierarchyToRemove.dataId);

                if (!removeChildren)
                {
                    // Children that move up are always placed under action area 0, whatever area
                    // they held before.
                    foreach (HierarchyData currentKey in childrenKeys)
                        hierarchy.children.Add(currentKey, 0);
                }
                else
                {
                    RemoveChildItemData(hierarchyToRemove, ref hierarchyItemData);
                }

            }
            else
            {
                // When no direct child matches, the method recurses into every child and rebuilds
                // the dictionary with the results.
                List<HierarchyData> currentKeyCollection = new List<HierarchyData>(hierarchy.children.Keys);

                foreach (HierarchyData currentKey in currentKeyCollection)
                {
                    int actionAreaId = hierarchy.children[currentKey];
                    hierarchy.children.Remove(currentKey);
                    hierarchy.children.Add(RemoveItemFromHierarchy(currentKey, itemToRemoveID, ref hierarchyItemData, removeChildren), actionAreaId);
                }
            }
        }

        return hierarchy;
    }

    /// <summary>
    /// Removes the data entry of this node first and then, recursively, the entries of all its
    /// descendants.
    /// </summary>
    private static void RemoveChildItemData(HierarchyData hierarchy, ref Dictionary<string, SaveData> hierarchyItemData)
    {
        hierarchyItemData.Remove(hierarchy.dataId);

        if (hierarchy.children != null)
        foreach (HierarchyData currentKey in hierarchy.children.Keys)
        {
            RemoveChildItemData(currentKey, ref hierarchyItemData);
        }
    }
}
}
