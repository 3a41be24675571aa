/*
 * Counts seconds spent in the current scene once the scene is playable. If the game and scene
 * names map to an in-app purchase item that is not bought yet, counting waits for that item's
 * purchase event. Otherwise counting starts at once. The total accumulates in Update from frame
 * deltas.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class TownScenePlayTimeTracker : MonoBehaviour
    {
        bool tracking = false;
        float playTime = 0;
        string sceneName;
        IAPItemType iapItem = IAPItemType.None;


        void Start()
        {
            TryStartTracking();
        }

        void Update()
        {
            if (tracking)
            {
                playTime += Time.deltaTime;
            }
        }

		void OnDestroy()
		{
			// Removed unconditionally, including when ListenToIAPBoughtEvent never subscribed.
			IAPManager.Instance.OnItemPurchased -= OnItemPurchased;
        }

        string GetTimeString()
        {
            // Splits whole seconds into units: 90061 seconds yields "1d_1h_1m_1s".
            int time = (int)playTime;
            string second = (time % 60).ToString();
            time /= 60;
            string minute = (time % 60).ToString();
            time /= 60;
            string hour = (time % 24).ToString();
            string day = ((time / 24)).ToString();
            return day + "d_" + hour + "h_" + minute + "m_" + second + "s";
        }

        void TryStartTracking()
        {
			sceneName = LocationTypeHelper.GetCurrentSceneName();
            string gameName = LinkerGameGlobalManager.GameName.ToString();
            // The purchase item is looked up by the game name joined directly with the scene name;
            // scenes without a matching item are always tracked.
            if (IAPItem.TryGetIAPItemTypeByName(gameName + sceneName, out iapItem))
            {
				if (IAPManager.Instance.IsItemBought(iapItem))
                {
                    StartTracking();
                }
                else
                {
                    ListenToIAPBoughtEvent();
                }
            }
            else
            {
                StartTracking();
            }
        }

        void StartTracking()
        {
            tracking = true;
            playTime = 0;
        }


        void ListenToIAPBoughtEvent()
        {
			IAPManager.Instance.OnItemPurchased += OnItemPurchased;
        }

        void OnItemPurchased(IAPItemType type)
        {
            // Other purchases are ignored; clearing iapItem keeps a repeat event from resetting
            // playTime.
            if (iapItem == type)
            {
                iapItem = IAPItemType.None;
                StartTracking();
            }
        }
    }
}
