/*
 * Runs a popcorn machine. The lever starts a coroutine that, every 0.5 s, moves one item from a
 * pool area into a container at a random spot, with particles and looping sounds, and switches the
 * lever back off after four items or once the pool is empty. A background transform steps between
 * preset positions by positionIndex, which the coroutine lowers and PopCornArea raises when an
 * action on one of its items is interrupted. The door can only be toggled while the machine is
 * stopped, and the lever and door each ignore input during a short busy window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using ZenvoRix;
using DG.Tweening;
using SVGImporter;
using UnityEngine.SceneManagement;
using Random=UnityEngine.Random;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using System.Linq;


namespace DRATEREX.Town.Mall{
    public class PopCornArea : ActionAreaAttach
    {
        [SerializeField] PopCornMachine machine = null;

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);

            // Each interruption in this area steps the machine's background one position up.
            machine.OnPickupAPopCorn();
        }
    }
    public class PopCornMachine : MonoBehaviour{
        [Header("Lever")]
        [SerializeField] StreetSVGAnimator leverAnimation = null;
        [SerializeField] StreetSVGAnimator leverFailAnimation = null;

        [Header("Door")]
        [SerializeField] StreetSVGAnimator doorAnimation = null;
        [SerializeField] Collider2D openCollider = null;
        [SerializeField] Collider2D closedCollider = null;

        [Header("Other")]
        [SerializeField] Collider2D dropArea = null;
        [SerializeField] ActionAreaAttach popcornContainer = null;
        [SerializeField] ActionAreaAttach PopCornPool = null;
        [SerializeField] Transform popCornBG = null;
        [SerializeField] Vector3[] popCornPositions = null;

        [SerializeField] SimpleParticlePlayer popcornParticle = null;

        bool leverState = false;
        bool doorState = false;

        bool LeverBusy = false;
        bool doorBusy = false;

        Coroutine SpawnPopcornCoroutine = null;

        int popCornPerCyle = 4;


        List<GameObject> activePrefab = new List<GameObject>();

        string machineSound = "Theater_PopcornMachine";
        string popSound = "Theater_PopcornPop";

        /* -!- MACHINE FUNCTIONS -!- */
        public int positionIndex = 3;

        void ToggleMachine(bool state){
            if(state){
                SpawnPopcornCoroutine = (StartCoroutine(SpawnPopCornCycles()));
            }else{
                // toggleLever has already flipped leverState to false, so this stops the
                // particles.
                SetParticleState(leverState);

                StopCoroutine(SpawnPopcornCoroutine);
                SpawnPopcornCoroutine = null;

                LocalSceneManager.Instance.SoundPlayer.Stop(machineSound, -1f);
                LocalSceneManager.Instance.SoundPlayer.Stop(popSound, -1f);
            }
        }

        void SetPopCornBGPosition(int index){
            // Nothing moves while the pool is empty; otherwise the index is clamped to 0–3, so
            // popCornPositions needs at least four entries, and index 5 uses entry 3.
            if(PopCornPool.PossessedObjects.Count < 1)return;
            positionIndex = Mathf.Clamp(index, 0, 3);

            popCornBG.localPosition = popCornPositions[positionIndex];
        }

        public void OnPickupAPopCorn()
        {
            
            SetPopCornBGPosition(positionIndex + 1);
        }

        IEnumerator SpawnPopCornCycles(){
            int currentProduction = 0;

            // Particles and sounds start only if the pool had items when the lever went on.
            if(PopCornPool.PossessedObjects.Count > 0){
                SetParticleState(true);

                LocalSceneManager.Instance.SoundPlayer.Play(machineSound, transform);
                LocalSceneManager.Instance.SoundPlayer.Play(popSound, transform);
            }

            while(true){
                yield return new WaitForSeconds(0.5f);

                // While fewer than popCornPerCyle items have been made and the pool is not empty,
                // the first pooled item goes to the container at a random drop position, and the
                // background steps down one.
                if(currentProduction < popCornPerCyle && PopCornPool.PossessedObjects.Count > 0){
                    SaveableObject item = PopCornPool.PossessedObjects[0];

                    activePrefab.Add(item.gameObject);

                    PopCornPool.InterruptAction((ItemDraggable)item);
                    popcornContainer.TriggerAction((ItemDraggable)item, false, GeneratePopCornV2Position());

                    SetPopCornBGPosition(positionIndex - 1);

                    currentProduction++;

                    // After the fourth item the count restarts and the lever is switched off,
                    // which stops this coroutine through ToggleMachine unless the lever is still
                    // in its busy window.
                    if(currentProduction >= popCornPerCyle){
                        currentProduction = 0;

                        if(leverState){
                            toggleLever();
                        }
                    }
                }else if(leverState){
                    toggleLever();
                }

                SetPopCornBGPosition(positionIndex);

                // Every tick, whether or not an item was made, lowers positionIndex by one within
                // 0–4 after repositioning, so 3 becomes 2.
                positionIndex = Mathf.Clamp(positionIndex - 1, 0, 4);
            }
        }


        //// -!- UI FUNCTIONS -!-
        public void toggleLever(){
            if(LeverBusy){return;}

            LeverBusy = true;

            leverState = !leverState;

            // The state flips before ToggleMachine, so the coroutine starts and stops even when
            // the pool is empty; only the choice of animation depends on the pool.
            ToggleMachine(leverState);

            if(PopCornPool.PossessedObjects.Count > 0){
                leverAnimation.gameObject.SetActive(true);
                leverFailAnimation.gameObject.SetActive(false);

                leverAnimation.Play();
            }else{
                leverAnimation.gameObject.SetActive(false);
                leverFailAnimation.gameObject.SetActive(true);

                leverFailAnimation.Restart();
            }

            // Further lever input is ignored for 0.5 s; the method is named as a string, so
            // renaming DelayLeverReset breaks this call.
            Invoke("DelayLeverReset", 0.5f);
        }

        void DelayLeverReset(){
            LeverBusy = false;
        }

        public void InvertLeverDirection(){
            leverAnimation.direction = !leverAnimation.direction;
        }
        public void InvertFailLeverDirection(){
            leverFailAnimation.direction = !leverFailAnimation.direction;
        }

        public void ToggleDoor(){
            // The door stays put while the machine coroutine exists, i.e. while the lever is on,
            // and for 1 s after each toggle.
            if(doorBusy || SpawnPopcornCoroutine != null){return;}
            doorBusy = true;

            doorState = !doorState;

            openCollider.enabled = !doorState;
            closedCollider.enabled = doorState;
            doorAnimation.Play();

            Invoke("DelayDoorReset", 1f);
        }

        void DelayDoorReset(){
            doorBusy = false;
        } 

        public void InvertDoorDirection(){
            doorAnimation.direction = !doorAnimation.direction;
        }

        void SetParticleState(bool state){
            if(!popcornParticle){return;}

            if(state){
                popcornParticle.Play();
            }else{
                popcornParticle.Stop();
            }
        }

        Vector3 GeneratePopCornV2Position(){
            Vector2 minV2 = dropArea.bounds.min;
            Vector2 maxV2 = dropArea.bounds.max;
            // Picks a point inside the drop area's bounds widened by 1 on each side in x and by
            // 0.1 in y; bounds from (0,0) to (2,1) give x in -1..3 and y in -0.1..1.1, with z set
            // to 0 by the Vector2 conversion.
            return new Vector2(UnityEngine.Random.Range(minV2.x - 1, maxV2.x + 1), UnityEngine.Random.Range(minV2.y - 0.1f, maxV2.y + 0.1f));
        }
    }
}
