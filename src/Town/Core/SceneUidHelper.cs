/*
 * Routes UID requests for a scene ID to the SceneUidContainer whose SceneID matches, and caches
 * each container it finds by scene ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class SceneUidHelper : MonoBehaviour {
        [SerializeField] private List<SceneUidContainer> uidContainers;

        private Dictionary<int, SceneUidContainer> uidContainersLookUp = new Dictionary<int, SceneUidContainer>();

        public string GetUid(int sceneId) {
            return GetUidContainer(sceneId).GetUid();
        }

        public void ReturnUid(int sceneId, string uid) {
            GetUidContainer(sceneId).ReturnUid(uid);
        }

        public bool IsUidValid(int sceneId, string uid) {
            return GetUidContainer(sceneId).HasUid(uid);
        }

        public void CleanUpUids(int sceneId, List<string> uidsInUse) {
            GetUidContainer(sceneId).CleanUpUids(uidsInUse);
        }

        private SceneUidContainer GetUidContainer(int sceneId) {
            SceneUidContainer container;
            // Misses are not cached, so an unknown scene ID rescans the list on each call and
            // returns null.
            if (!uidContainersLookUp.TryGetValue(sceneId, out container)) {
                container = uidContainers.Find(candidate => candidate.SceneID == sceneId);
                if (container != null) {
                    uidContainersLookUp.Add(sceneId, container);
                }
            }

            return container;
        }

        public void TryAddDoorFlag(string uid, int currentSceneID, int targetSceneID, string name = "")
        {
            // Records the door in the current scene's container as leading to the target scene.
            GetUidContainer (currentSceneID).TryAddDoorFlag (uid, targetSceneID, name);
        }


        public bool TryGetDoorAreaUID(int currentSceneID, int targetSceneID, out string uid){
            // The search runs from the other side: the target scene's container is asked for its
            // door that leads back to the current scene.
            return GetUidContainer(targetSceneID).TryGetDoorAreaUID(currentSceneID, out uid);
        }
    }

}
