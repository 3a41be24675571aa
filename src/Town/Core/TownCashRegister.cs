/*
 * A toy cash register with a scanner, a coin drawer and a price display. Items hovering over the
 * scan area are scanned and add a random price to a running total. An item placed in the scan area
 * can also be slid to a target point. Coins hovering over the coin area open the drawer. Tapping
 * the drawer toggles it. When the drawer closes, any coins in it are hidden, handed back to the
 * scene manager, and the total is reset. Countdowns ticked in Update debounce repeated scans and
 * decide when the drawer closes after hovering stops.
 */
using DG.Tweening;
using SVGImporter;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class TownCashRegister : MonoBehaviour, IInitializeable
    {
        [Header("Display")]
        [SerializeField]
        private Display display;

        [Header("Area settings")]
        [SerializeField]
        private ActionAreaAttach coinArea;
        [SerializeField]
        private ActionAreaAttach scanArea;
        [SerializeField]
        private DPTapChecker drawerTapCollider;

        [Header("Effect settings")]
        [SerializeField]
        private EffectController disappearEffect;
        [SerializeField]
        private EffectController scanEffect;

        [SerializeField]
        private Transform drawer;
        [SerializeField]
        private Transform itemMoveTarget;
        [SerializeField]
        private float drawerOpenOffset;

        /// <summary>
        /// A null value means no countdown is running. A set value counts down in seconds in
        /// Update.
        /// </summary>
        private float? closeDrawerCountdown = null;
        private float? scanCountdown = null;
        private float currentPrice = 0f;
        /// <summary>
        /// The drawer's local Y position when closed, recorded in Initialize. The open position is
        /// this value plus drawerOpenOffset.
        /// </summary>
        private float drawerClosedY;
        private bool drawerOpenned = false;

        public void Initialize()
        {
            if (!Application.isPlaying)
                return;

            if (coinArea != null)
            {
                coinArea.OnItemIsHovering += OnItemHoveringCoinArea;
                coinArea.OnItemAttached += OnItemTriggerCoinArea;
            }

            if (scanArea != null)
            {
                scanArea.OnItemIsHovering += OnItemHoveringScanArea;
                scanArea.OnItemInPosition += OnItemPositionInScanArea;
            }

            // Resets the total to zero and draws it, so the display starts at 0.00.
            ResetPrice();

            if (drawer != null)
            {
                drawerClosedY = drawer.localPosition.y;
            }

            if(drawerTapCollider != null)
            {
                drawerTapCollider.OnTap += OnTap;
            }
        }

        public void TriggerScanFuncion(ItemDraggable item)
        {
            Scan();
            AddPrice(GetPrice(item));
        }

        private void OnTap(TapInfo info)
        {
            if(!drawerOpenned)
            {
                ToggleDrawer(true);
            }
            else
            {
                ToggleDrawer(false, TryRecycleCoinsInDrawer);
            }
        }

        /// <summary>
        /// Opens the drawer only when no close countdown is running. Every hover event sets the
        /// countdown back to 0.5 s, so the drawer stays open while a coin hovers and closes half a
        /// second after the hovering stops.
        /// </summary>
        private void OnItemHoveringCoinArea(ActionAreaAttach area, ItemDraggable item)
        {
            if(!closeDrawerCountdown.HasValue)
            {
                ToggleDrawer(true);
            }
            closeDrawerCountdown = 0.5f;
        }

        /// <summary>
        /// A coin dropped in gives a slightly longer 0.7 s before the drawer closes and recycles
        /// its coins.
        /// </summary>
        private void OnItemTriggerCoinArea(ActionAreaAttach area, ItemDraggable item)
        {
            closeDrawerCountdown = 0.7f;
        }

        /// <summary>
        /// Scans only when no debounce is running. Each hover resets the window to 0.25 s, so an
        /// item held over the scanner adds its price once. It can scan again only after 0.25 s
        /// without hovering.
        /// </summary>
        private void OnItemHoveringScanArea(ActionAreaAttach area, ItemDraggable item)
        {
            if(!scanCountdown.HasValue)
            {
                TriggerScanFuncion(item);
            }
            scanCountdown = 0.25f;
        }

        private void OnItemPositionInScanArea(ActionAreaAttach area, ItemDraggable item)
        {
            if(itemMoveTarget != null)
            {
                MoveItem(item);
            }
            TriggerScanFuncion(item);
        }

        /// <summary>
        /// Each countdown goes down by the frame time while above zero. On the first frame at or
        /// below zero it clears to null. For the drawer, that frame also closes the drawer and
        /// recycles its coins.
        /// </summary>
        private void Update()
        {
            if (closeDrawerCountdown.HasValue)
            {
                if (closeDrawerCountdown.Value > 0f)
                {
                    closeDrawerCountdown = closeDrawerCountdown - Time.deltaTime;
                }
                else
                {
                    closeDrawerCountdown = null;
                    ToggleDrawer(false, TryRecycleCoinsInDrawer);
                }
            }

            if (scanCountdown.HasValue)
            {
                if (scanCountdown.Value > 0f)
                {
                    scanCountdown = scanCountdown - Time.deltaTime;
                }
                else
                {
                    scanCountdown = null;
                }
            }
        }

        /// <summary>
        /// Without a drawer transform, the callback runs at once. Any running drawer tween is
        /// killed without completing, so its pending callback is dropped.
        /// </summary>
        private void ToggleDrawer(bool open, Action callback = null)
        {
            drawerOpenned = open;
            if (drawer == null)
            {
                if(callback != null)
                {
                    callback();
                }
                return;
            }

            drawer.DOKill(false);

            float targetY = !open ? drawerClosedY : drawerClosedY + drawerOpenOffset;
            //The tween time is base on a drawerOpen value.
            float tweenTime = Mathf.Abs((drawer.localPosition.y - targetY) / drawerOpenOffset) / 2f;
            drawer.DOLocalMoveY(targetY, tweenTime).OnComplete(() =>
            {
                if (callback != null)
                    callback();
            });

            string soundID = !open ? "General_CashRegister_Close" : "General_CashRegister_Open";
            LocalSceneManager.Instance.SoundPlayer.Play(soundID, transform);
        }

        /// <summary>
        /// Runs as the drawer finishes closing. Only when coins are present does it reset the
        /// total, play the effect, and put each coin back to Active but hidden. It then detaches
        /// each coin from the coin area and reports it to the scene manager as an orphan.
        /// </summary>
        private void TryRecycleCoinsInDrawer()
        {
            if(coinArea.PossessedObjects.Count > 0)
            {
                ResetPrice();

                if(disappearEffect != null)
                {
                    disappearEffect.Play(0f);
                }

                foreach(SaveableObject obj in coinArea.PossessedObjects)
                {
                    ItemDraggable item = obj as ItemDraggable;
                    item.ToggleObject(ObjectState.Active, true);
                    item.gameObject.SetActive(false);
                    coinArea.InterruptAction(item);

                    LocalSceneManager.Instance.NotifyOrphanItem(item, false);
                }
            }
        }

        /// <summary>
        /// Won't restart the effect or sound while a scan effect is still playing.
        /// </summary>
        private void Scan()
        {
            if(scanEffect != null && !scanEffect.isPlaying())
            {
                scanEffect.Play(0f);
                LocalSceneManager.Instance.SoundPlayer.Play("General_Scanner", transform);
            }
        }

        /// <summary>
        /// Slides the item to itemMoveTarget over 1 s, then removes it from the scan area and calls
        /// TryToAttach with null arguments. Subscribing to the drag start lets a drag by the player
        /// cancel the slide.
        /// </summary>
        private void MoveItem(ItemDraggable item)
        {            
            Transform itemTransform = item.transform;
            itemTransform.DOMove(itemMoveTarget.position, 1f).OnComplete(() =>
            {
                scanArea.InterruptAction(item);
                item.TryToAttach(null, null, true);
            });

            item.OnItemDragStart += HandleOnItemDragStart;
        }

        /// <summary>
        /// Runs once per slide. It unsubscribes itself and stops the move tween without completing
        /// it, so the attach step never happens.
        /// </summary>
        private void HandleOnItemDragStart(ItemDraggable item)
        {
            item.OnItemDragStart -= HandleOnItemDragStart;

            item.transform.DOKill(false);
        }

        /// <summary>
        /// Removes drag handlers from items still held by the scan area.
        /// </summary>
        private void OnDestroy()
        {
            if(scanArea != null)
            {
                foreach (SaveableObject obj in scanArea.PossessedObjects)
                {
                    ItemDraggable item = obj as ItemDraggable;
                    item.OnItemDragStart -= HandleOnItemDragStart;
                }
            }
        }

        private void ResetPrice()
        {
            currentPrice = 0f;
            AddPrice(0f);
        }

        private void AddPrice(float price)
        {
            currentPrice += price;

            display.Show(currentPrice);
        }

        /// <summary>
        /// The item is not used. Random.Range with ints returns 10 to 999, so the price is 0.10 to
        /// 9.99.
        /// </summary>
        private float GetPrice(ItemDraggable item)
        {
            return UnityEngine.Random.Range(10, 1000) / 100f;
        }

        [System.Serializable]
        class Display
        {
            [Header("Number assets")]
            [Tooltip("Number assets form 0 to 9.")]
            [SerializeField]
            private SVGAsset[] numberAssets;

            [Header("Render settings")]
            [Tooltip("Number render form left to right.")]
            [SerializeField]
            private SVGRenderer[] numberRenders;

            [SerializeField]
            private SVGRenderer dot;

            /// <summary>
            /// Worked out once, on the first Show with a dot.
            /// </summary>
            private Vector3? dotOffset = null;

            public void Show(float number)
            {
                if(!dotOffset.HasValue && dot != null)
                {
                    dotOffset = GetDotOffset();
                }
                // Clamps to the largest whole number the slots can hold, for example 9999 with
                // four renderers. The value is formatted with two decimals and a '.' in every
                // culture.
                number = Mathf.Clamp(number, 0f, Mathf.Pow(10, numberRenders.Length) - 1f);
                string numberString = number.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                char[] chars = numberString.ToCharArray();

                List<int> numbers = new List<int>();
                int charIndex = 0;
                int dotIndex = -1;
                // Collects up to one digit per renderer from the left, so extra decimals are cut
                // off. With four renderers, 123.45 shows 1234 with a dot after slot 2, and 1234.56
                // never reaches the dot, so it shows 1234 with no dot. With no dot renderer,
                // reading stops at '.', and only the whole part is shown.
                while(numbers.Count < numberRenders.Length && charIndex < chars.Length)
                {
                    char c = chars[charIndex];
                    if(c == '.')
                    {
                        if (dot != null)
                        {
                            if (chars.Length - 1 > numberRenders.Length)
                            {
                                dotIndex = charIndex - 1;
                            }
                            else
                            {
                                // Counts from the right past the digits after the dot. With four
                                // renderers, "12.50" gives 4-(5-2-1)-1 = 1, so the dot follows
                                // slot 1 and the digits 1,2,5,0 fill slots 0 to 3.
                                dotIndex = numberRenders.Length - (chars.Length - charIndex - 1) - 1;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        int digit = int.Parse(c.ToString());
                        numbers.Add(digit);
                    }
                    charIndex++;
                }

                charIndex = numbers.Count - 1;
                // Fills slots from the right with the collected digits, using each digit to index
                // numberAssets. Slots left over on the left are blanked.
                for (int i = numberRenders.Length - 1; i >= 0; i--)
                {
                    SVGAsset asset = charIndex >= 0 ? numberAssets[numbers[charIndex--]] : null;
                    numberRenders[i].vectorGraphics = asset;
                }

                if (dot != null)
                {
                    // The dot is hidden when it would fall after the last slot or no dot was read.
                    if (dotIndex >= 0 && dotIndex < numberRenders.Length - 1)
                    {
                        dot.enabled = true;
                        dot.transform.position = numberRenders[dotIndex].transform.position + dotOffset.Value;
                    }
                    else
                    {
                        dot.enabled = false;
                    }
                }
            }

            /// <summary>
            /// X and Z place the dot just past the first digit's extents, plus 1.4 times the dot's
            /// own. Y keeps the dot's authored height relative to the first digit.
            /// </summary>
            private Vector3 GetDotOffset()
            {
                Vector3 offset = new Vector3();
                Bounds numberBounds = numberRenders[0].meshRenderer.bounds;
                Bounds dotBounds = dot.meshRenderer.bounds;
                offset = numberBounds.extents + dotBounds.extents * 1.4f;
                offset.y = -numberRenders[0].transform.position.y + dot.transform.position.y ;
                return offset;
            }
        }
    }
}
