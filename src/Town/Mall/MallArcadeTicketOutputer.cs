/*
 * Dispenses tickets one at a time from a pool area into this slot; each new ticket is linked to
 * the stack already held, and the stack slides down by one ticket height. PrintTicket(int) locks
 * dragging and sets a count. The private PrintTicket prints one ticket and sets itself as that
 * tween's completion callback, so the chain runs until the count or the pool runs out, and then
 * PrintOver unlocks dragging of the first held ticket. OnInited restores the stack's offset when
 * the scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using ZenvoRix;
using DG.Tweening;
using SVGImporter;
using UnityEngine.SceneManagement;
using Random=UnityEngine.Random;
using DRATEREX.Town.Core;
using System.Linq;

namespace DRATEREX.Town.Mall{
    public class MallArcadeTicketOutputer : ActionAreaAttachSlot{
        [SerializeField] Transform ticketMoveStartPoint = null;
        [SerializeField] Transform ticketMoveEndPoint = null;
        [SerializeField] ActionAreaAttach poolArea = null;

        [SerializeField] int maxLinkedTickets = 3;

        int amount = 0;
        Tweener moveTween = null;
        bool isInited = false;

        public override void Initialize(){
            base.Initialize();

            // With the slot's collider off, tickets arrive in this class through
            // ForceTriggerAction in PrintTicket.
            areaCollider.enabled = false;
            sortAbsoluteInside = true;

            LocalSceneManager.Instance.OnSceneInitialized -= OnInited;
            LocalSceneManager.Instance.OnSceneInitialized += OnInited;
        }

        void OnInited(){
            isInited = true;

            if(IsSlotTaken()){
                MallArcadeTicketItem ticket = possessedObjects[0] as MallArcadeTicketItem;

                if(ticket == null){return;}

                // Shifts the held ticket down by one Height for each linked ticket beyond the
                // first, matching the slide that each print applies: 3 tickets with Height 0.5
                // move it down by 1.0.
                float targetY = ticket.transform.localPosition.y - (ticket.GetTicketAmount() - 1) * ticket.Height;
                ticket.transform.localPosition = ticket.transform.localPosition.CopyChangeY(targetY);
            }
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable){
            base.OnItemPositioned(itemDraggable);

            if(itemDraggable is MallArcadeTicketItem){
                MallArcadeTicketItem ticket = itemDraggable as MallArcadeTicketItem;

                ticket.ParentHolder = transform;
                ticket.ToggleAreaEnable(false);
            }
        }

        public void PrintTicket(int _amount){
            ToggleTickets(false);

            amount = _amount;
            PrintTicket();
        }

        void PrintTicket(){
            if(amount > 0){
                if(poolArea.PossessedObjects.Count <= 0){
                    PrintOver();
                    return;
                }

                if(PossessedObjects.Count > 0){
                    MallArcadeTicketItem ticket = PossessedObjects[0] as MallArcadeTicketItem;

                    // A stack that already holds maxLinkedTickets is made draggable and unlinked
                    // before the next ticket is printed.
                    if(ticket.GetTicketAmount() >= maxLinkedTickets){
                        ticket.ToogleDragEnable(true);
                        ticket.BreakLink();
                    }
                }

                amount--;

                MallArcadeTicketItem pickedTicket = poolArea.PossessedObjects[0] as MallArcadeTicketItem;

                pickedTicket.transform.position = ticketMoveStartPoint.position;
                pickedTicket.transform.rotation = ticketMoveStartPoint.rotation;

                pickedTicket.gameObject.SetActive(true);

                poolArea.InterruptAction(pickedTicket);

                pickedTicket.ToggleFoldState(false);
                pickedTicket.ToggleAreaEnable(false);

                if(PossessedObjects.Count > 0){
                    MallArcadeTicketItem lastTicket = possessedObjects[possessedObjects.Count - 1] as MallArcadeTicketItem;

                    lastTicket.LinkTicket(pickedTicket);

                    // With a ticket already held, the new one is linked to the last held ticket,
                    // which slides down by one Height over 0.5 s.
                    moveTween = lastTicket.transform.DOLocalMoveY(lastTicket.transform.localPosition.y - lastTicket.Height, 0.5f);
                }else{
                    ForceTriggerAction(pickedTicket);
                    // The first ticket is placed into the slot, put back at the start point, and
                    // then slid to the end point over 0.5 s.
                    pickedTicket.transform.position = ticketMoveStartPoint.position;

                    moveTween = pickedTicket.transform.DOMove(ticketMoveEndPoint.position, 0.5f);
                }

                // Whichever tween runs, its completion calls PrintTicket again, so five tickets
                // take five 0.5 s moves before PrintOver.
                moveTween.OnComplete(PrintTicket);

                LocalSceneManager.Instance.SoundPlayer.Play("Arcade_GameTicket_Give", transform);
            }else{
                PrintOver();
            }
        }

        void PrintOver(){
            ToggleTickets(true);
        }

        void ToggleTickets(bool isEnable){
            if(PossessedObjects.Count > 0 && PossessedObjects[0] is MallArcadeTicketItem){
                (PossessedObjects[0] as MallArcadeTicketItem).ToogleDragEnable(isEnable);
            }
        }
    }
}
