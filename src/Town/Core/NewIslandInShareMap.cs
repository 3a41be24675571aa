/*
 * Hides or grows in the extra island parts on the share map, depending on
 * LinkerGameGlobalManager.ShowAtlantisAndDesert. Awake asks the manager to refresh that state when
 * it is false, and Start then checks the flag again. If it is still false, every part is
 * deactivated. Otherwise, on the first opening of the share map, each part grows from zero scale.
 * Each finished tween stores the first-open flag as false.
 */
#region Using Declarations
using System;
using UnityEngine;
using DG.Tweening;
#endregion

namespace DRATEREX.Town.Core
{
    public class NewIslandInShareMap : MonoBehaviour
    {
        #region Variables
        [SerializeField]
        private IslandPart[] islandParts = null;
        #endregion

        #region Unity
        private void Awake()
        {
            // Awake runs before Start, so the refresh happens before Start reads the flag.
            if (!LinkerGameGlobalManager.ShowAtlantisAndDesert)
            {
                LinkerGameGlobalManager.Instance.UpdateHolidayAtlantisAndDesertState();
            }
        }

        private void Start()
        {
            if (!LinkerGameGlobalManager.ShowAtlantisAndDesert)
            {
                for (int i = 0; i < islandParts.Length; i++)
                {
                    for (int j = 0; j < islandParts[i].part.Length; j++)
                    {
                        islandParts[i].part[j].gameObject.SetActive(false);
                    }
                }
                return;
            }

            if (TownPlayerPrefsHelper.Instance.firstlyOpenShareMap)
            {
                for (int i = 0; i < islandParts.Length; i++)
                {
                    for (int j = 0; j < islandParts[i].part.Length; j++)
                    {
                        islandParts[i].part[j].transform.localScale = Vector3.zero;
                        // Each part waits 2 seconds and then scales to full size over 1 second.
                        // Every part's tween calls OnComplete, so the flag is saved once per part.
                        islandParts[i].part[j].transform.DOScale(Vector3.one, 1f).SetDelay(2f).OnComplete(OnComplete);
                    }
                }
            }
        }
        #endregion

        private void OnComplete()
        {
            TownPlayerPrefsHelper.Instance.SaveFirstlyOpenShareMap(false);
        }

        #region Misc
        [Serializable]
        public class IslandPart
        {
            public Transform[] part;
        }
        #endregion
    }
}
