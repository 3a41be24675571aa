/*
 * Keeps, for one scene, the list of IDs already handed out and a list of door entries that map a
 * door's ID to the scene it leads to. GetUid draws new IDs until one is free. CleanUpUids drops
 * the IDs no longer in use along with their door entries. Door entries can be added only for IDs
 * already in the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core {
    [System.Serializable]
    public struct DoorAreaID{
        public string Name;
        public string UID;
        public int TargetSceneID;
        

        public DoorAreaID(string name, string uid, int sceneID) {
            this.Name = name;
            this.UID = uid;
            this.TargetSceneID = sceneID;
        
        }
    }

    public class SceneUidContainer : MonoBehaviour {
        [EasyEditor.ReadOnly, SerializeField] private int sceneId;
        [EasyEditor.ReadOnly, SerializeField] private List<string> uids;
        [EasyEditor.ReadOnly, SerializeField] private List<DoorAreaID> doorAreaIDs;


        public int SceneID { get { return sceneId; } set { sceneId = value; } }

        public string GetUid() {
            string uid = string.Empty;

            // Retries until the candidate is not already listed here; uniqueness holds only within
            // this container.
            do {
                uid = SaveDataHelper.CreateStaticID(UniqueIDGenerator.GenerateID());
            } while (HasUid(uid));

            uids.Add(uid);
            SaveEditorChanges();

            return uid;
        }

        public void ReturnUid(string uid) {
            uids.Remove(uid);
            SaveEditorChanges();
        }

        public bool HasUid(string uid) {
            return uids.Contains(uid);
        }

        public void CleanUpUids(List<string> uidsInUse) {
            // Walks backwards so RemoveAt does not shift the next unchecked entry. Door entries
            // with the removed ID go too.
            for (int i = uids.Count - 1; i >= 0; i--) {
                if (!uidsInUse.Contains(uids[i])) {
                    Debug.LogWarning("Removing uid from " + sceneId + " container. Uid: " + uids[i]);
                    TryCleanIdFromDoorList(uids[i]);
                    uids.RemoveAt(i);
                    SaveEditorChanges();
                }
            }
        }

        private void SaveEditorChanges() {
        }

        /// <summary>
        /// Try to remove any instance of the UID
        /// </summary>
        /// <param name="uid"></param>
        private void TryCleanIdFromDoorList(string uid)
        {
            for( int i = 0; i < doorAreaIDs.Count; i ++ )
            {
                if( doorAreaIDs[i].UID == uid)
                {
                    doorAreaIDs.RemoveAt(i);
                    // Steps back after a removal so the entry that moved into slot i is checked as
                    // well, which removes every match.
                    i--;
                }
            }
        }

        public void TryAddDoorFlag(string uid, int targetSceneID, string name){

            // Unknown IDs are only logged. Any earlier entry for the ID is removed first, so each
            // ID keeps a single door entry with the latest target.
            if (uids.Contains (uid)) {
                TryCleanIdFromDoorList (uid);
                DoorAreaID doorAreaID = new DoorAreaID (name, uid, targetSceneID);
                doorAreaIDs.Add (doorAreaID);
                SaveEditorChanges ();

                Debug.Log ("SceneUidContainer(" + gameObject.name + "): add uid " + uid + " into doorAreaIDs");
            } else {
                Debug.Log("SceneUidContainer(" + gameObject.name + "): does not contain uid " + uid);
            }

        }

        public bool TryGetDoorAreaUID(int targetSceneID, out string uid){
            
            uid = string.Empty;

            // The first entry with that target wins. The result is true only when a match with a
            // non-empty UID is found.
            for (int i = 0; i < doorAreaIDs.Count; i++) {
                DoorAreaID areaID = doorAreaIDs [i];

                if (areaID.TargetSceneID == targetSceneID) {
                    uid = doorAreaIDs [i].UID;
                    break;
                }
            }

            return uid != string.Empty;
        }

    }
}
