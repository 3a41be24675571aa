/*
 * Supplies the saveable object, save data and hierarchy data, and applies SaveData back.
 */
namespace DRATEREX.Town.Core
{
    public interface ISaveable
    {
        SaveableObject GetSaveableObject();
        SaveData GetSaveData();
        void ApplySaveData(SaveData data);
        HierarchyData GetHierarchyData();
    }
}
