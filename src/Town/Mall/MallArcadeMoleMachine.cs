/*
 * Whack-a-mole arcade machine driven by the pair curState and nextState. While idle, each mole is
 * started after a random 1 to 3 second delay and is rescheduled whenever it reports rest. A coin
 * sets WaitingForRest with Running next and resets the moles. Once every mole is idle, StartGame
 * runs a countdown while hits raise the score. When time runs out the moles are stopped. Once all
 * of them rest, GameOver prints tickets by score, re-enables the coin slot and resumes idle motion
 * after 3 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using SVGImporter;
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallArcadeMoleMachine : SaveableObjectStatic
    {
        [SerializeField] private MallArcadeTimer timer;
        [SerializeField] private ArcadeCoinAttachArea coinArea;
        [SerializeField] private MallArcadeTicketOutputer ticketOutputer;
        [SerializeField] private List<MallArcadeMoleMachineItemMole> moleList;
        /// <summary>
        /// Maps each mole GameObject's instance ID to its pending idle start call, so all of them
        /// can be cancelled when a coin arrives.
        /// </summary>
        [SerializeField] private Dictionary<int, IEnumerator> moleInvokeDic;

        private int score;
        private IEnumerator idleInvoke;
        private MallArcadeMachineState curState;
        private MallArcadeMachineState nextState;

        public bool IsRuning { 
            get 
            { 
                return curState == MallArcadeMachineState.Running;
            } 
        }

        public MallArcadeMachineState MachineState { 
            get
            {
                return curState;
            } 
        }

        public override void Initialize()
        {
            base.Initialize();
            curState = MallArcadeMachineState.Idle;
            nextState = MallArcadeMachineState.Idle;
            if (Application.isPlaying)
            {
                LocalSceneManager.Instance.OnSceneInitialized -= OnSceneInited;
                LocalSceneManager.Instance.OnSceneInitialized += OnSceneInited;
            }
        }

        /// <summary>
        /// Coin events, the handle map and idle motion are set up only once the scene-initialized
        /// event fires.
        /// </summary>
        private void OnSceneInited()
        {
            coinArea.OnCoinInside += OnCoinInside;
            moleInvokeDic = new Dictionary<int, IEnumerator>();
            foreach (MallArcadeMoleMachineItemMole _itemMole in moleList)
            {
                moleInvokeDic[_itemMole.gameObject.GetInstanceID()] = null;
            }
            StartIdleMoving();
        }

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            if (item is ItemMoleMachineHammer)
            {
                (item as ItemMoleMachineHammer).switchPoint = transform.position;
            }
        }

        public void OnCoinInside()
        {
            // A coin counts only while the machine is idle; during a round or while waiting for
            // moles to rest it is ignored.
            if (curState == MallArcadeMachineState.Idle && nextState != MallArcadeMachineState.Running)
            {
                curState = MallArcadeMachineState.WaitingForRest;
                nextState = MallArcadeMachineState.Running;
                StopIdleMoving();
                foreach (MallArcadeMoleMachineItemMole _itemMole in moleList)
                {
                    _itemMole.Reset();
                }
            }
        }

        public void OnMoleBeHit()
        {
            score++;
        }

        public void OnTimeOver()
        {
            curState = MallArcadeMachineState.WaitingForRest;
            nextState = MallArcadeMachineState.Idle;
            foreach (MallArcadeMoleMachineItemMole _itemMole in moleList)
            {
               _itemMole.StopMoving();
            }
        }

        public void OnMoleRested(MallArcadeMoleMachineItemMole itemMole)
        {
            // A game start or game over happens only when every mole reports Idle. The mole passed
            // in only decides which mole gets its next idle start.
            bool _isAllMoleRested = true;
            foreach (MallArcadeMoleMachineItemMole _itemMole in moleList)
            {
                if (_itemMole.CurrentState != ItemMoleState.Idle)
                {
                    _isAllMoleRested = false;
                }
            }

            if (_isAllMoleRested)
            {
                // A queued start is checked before the current state, so it wins as soon as all
                // moles are idle.
                if (nextState == MallArcadeMachineState.Running)
                {
                    StartGame();
                }
                else if (curState == MallArcadeMachineState.WaitingForRest && nextState == MallArcadeMachineState.Idle)
                {
                    GameOver();
                }
                else if (curState == MallArcadeMachineState.Idle && nextState == MallArcadeMachineState.Idle)
                {
                    PlayIdleAnimation(itemMole);
                }
            } 
            else if (curState == MallArcadeMachineState.Idle && nextState == MallArcadeMachineState.Idle)
            {
                PlayIdleAnimation(itemMole);
            }
        }

        private void StartGame()
        {
            curState = MallArcadeMachineState.Running;
            nextState = MallArcadeMachineState.WaitingForRest;
            score = 0;
            foreach (MallArcadeMoleMachineItemMole _itemMole in moleList)
            {
                _itemMole.StartMoving();
            }
            // Each round uses a countdown of 20, and the score is reset to 0 just before it
            // starts.
            timer.SetCutdownTime(20);
            timer.StartCutDown();

            LocalSceneManager.Instance.SoundPlayer.Play("WhackAMole_Activate", transform);
        }

        private void GameOver()
        {
            curState = MallArcadeMachineState.Idle;
            nextState = MallArcadeMachineState.Idle;
            int _ticketPoint;
            // Score to ticket points: 0 to 5 hits give 1, 6 to 10 give 2, and more than 10 give 3.
            // For example, 8 hits print with 2.
            if (score <= 5)
            {
                _ticketPoint = 1;
            } 
            else if (score <= 10)
            {
                _ticketPoint = 2;
            } 
            else
            {
                _ticketPoint = 3;
            }
            ticketOutputer.PrintTicket(_ticketPoint);
            // Idle motion resumes after 3 seconds, and the handle is kept so a coin inserted
            // sooner can cancel it.
            idleInvoke = InvokeHelper.Invoke(StartIdleMoving, 3);
            coinArea.SetAreaEnable(true);
        }

        private void StartIdleMoving()
        {
            foreach (MallArcadeMoleMachineItemMole _itemMole in moleList)
            {
                PlayIdleAnimation(_itemMole);
            }
        }

        private void StopIdleMoving()
        {
            // Cancels the delayed idle restart and every mole's pending start, so no idle start
            // fires once a coin has been accepted.
            InvokeHelper.CancelInvoke(idleInvoke);
            foreach (KeyValuePair<int, IEnumerator> _pair in moleInvokeDic)
            {
                InvokeHelper.CancelInvoke(_pair.Value);
            }
        }

        private void PlayIdleAnimation(MallArcadeMoleMachineItemMole itemMole)
        {
            // Overwrites the mole's stored handle, so only its latest pending start can be
            // cancelled.
            moleInvokeDic[itemMole.gameObject.GetInstanceID()] = InvokeHelper.Invoke(itemMole.StartMoving, UnityEngine.Random.Range(1f, 3f));
        }
    }
}
