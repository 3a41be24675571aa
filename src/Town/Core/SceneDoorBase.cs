/*
 * Turns a scene portal into a door that the player opens and closes by tapping, and walks through
 * by tapping its entrance while it is open. Initialize wires three raycast receivers to touch
 * handlers and adds a runtime helper to each, which switches all of that receiver's colliders
 * together. Only the receivers that fit the current state respond. Each toggle updates the
 * subclass visual, the receivers, the extra colliders, the sound and the OnDoorToggle event, in
 * that order. The helpers exist only after Initialize has run in play mode with all three
 * receivers assigned.
 */
using System.Diagnostics;
using UnityEngine;
using ZenvoRix;
using EasyEditor;

namespace DRATEREX.Town.Core {
    public abstract class SceneDoorBase : ScenePortal {
        public event DoorHandler OnDoorToggle;
        public delegate void DoorHandler(bool open);

        /// <summary>
        /// Serialized start state. Initialize applies it without sound, and each tap on the door
        /// flips it.
        /// </summary>
        [SerializeField] protected bool isOpen;

        [Inspector(group = "Door sounds")]
        [SerializeField] private string soundOpening;
        [SerializeField] private string soundClosing;

        [Inspector(group = "Door receivers")]
        [SerializeField] private DPRaycastReceiver receiverDoorOpen;
        [SerializeField] private DPRaycastReceiver receiverDoorClosed;
        [SerializeField] private DPRaycastReceiver receiverEntrance;

        [Inspector(group = "Extra colliders to disable when closed")]
        [SerializeField] private Collider2D[] extraColliders;

        private SceneDoorReceiverHelper helperDoorOpen;
        private SceneDoorReceiverHelper helperDoorClosed;
        private SceneDoorReceiverHelper helperEntrance;

        /// <summary>
        /// Handle of the door sound now playing, so the next toggle can stop it first. It stays -1
        /// until a sound has been played.
        /// </summary>
        private int soundID = -1;

        /// <summary>
        /// Subclasses clear this while the door animates, and the touch handlers ignore taps until
        /// it is set again.
        /// </summary>
        protected bool canInteract = true;

        public override void Initialize() {
            base.Initialize();

            // In edit mode the method stops after the base setup, so no handlers or helper
            // components are added outside play mode.
            if (!Application.isPlaying) return;
            
            if (receiverEntrance == null || receiverDoorOpen == null || receiverDoorClosed == null) {
                UnityEngine.Debug.LogError(name + " is missing door receiver!");
                return;
            }
            
            // Both door receivers share one handler, so a tap on whichever one is enabled flips
            // the state.
            InitializeHelper(receiverDoorOpen, HandleDoorOnTouch, out helperDoorOpen);
            InitializeHelper(receiverDoorClosed, HandleDoorOnTouch, out helperDoorClosed);
            InitializeHelper(receiverEntrance, HandleEntranceOnTouch, out helperEntrance);

            // Applies the serialized state silently, so the receivers and colliders match it from
            // the start.
            ToggleDoor(isOpen, false);
            InitializeDoorArea();
        }

        /// <summary>
        /// False disables every receiver and extra collider whatever the state; true restores the
        /// set that matches isOpen.
        /// </summary>
        public void ToggleFunction(bool on) {
            if (on) {
                ToggleHelpers(isOpen);
                ToggleExtraColliders(isOpen);
            } else {
                helperDoorOpen.DisableReceiver();
                helperDoorClosed.DisableReceiver();
                helperEntrance.DisableReceiver();
                ToggleExtraColliders(false);
            }
        }
        
        protected void ToggleEntranceFunction(bool on) {
            if (on) {
                helperEntrance.EnableReceiver();
            } else {
                helperEntrance.DisableReceiver();
            }
        }
        
        protected virtual void InitializeDoorArea() {
            // Only ActionAreaDoorPortal entries among the inherited owned areas are hooked.
            // Dropping an item into one switches scene with that item.
            for (int i = 0; i < ownedAreas.Count; i++)
                if (ownedAreas[i] is ActionAreaDoorPortal)
                    (ownedAreas[i] as ActionAreaAttach).OnItemInPosition += OnAnimalPositioned;
        }

        private void OnAnimalPositioned(ActionAreaAttach area, ItemDraggable item) {
            SwitchScene(item, area);
        }

        private void InitializeHelper(DPRaycastReceiver receiver, DPRaycastReceiver.TouchHandler OnTouchHandler, out SceneDoorReceiverHelper helper) {
            helper = null;
            if (receiver != null) {
                // Removing the handler before adding it keeps a single subscription if Initialize
                // runs more than once.
                receiver.OnTouchAndRelease -= OnTouchHandler;
                receiver.OnTouchAndRelease += OnTouchHandler;
                // helper stays null when the receiver is missing. The helper collects the receiver
                // object's colliders right after it is added.
                helper = receiver.gameObject.AddComponent<SceneDoorReceiverHelper>();
                helper.Initialize();
            }
        }

        private void HandleDoorOnTouch(DPRaycastHit touch) {
            if (canInteract) ToggleDoor();
        }

        private void HandleEntranceOnTouch(DPRaycastHit touch) {
            // Entering needs an open door and no running animation. The portal switches with
            // default portal data and no area.
            if (canInteract && isOpen)
                base.SwitchScene(default(ActionAreaDoorPortal.PortalData), null);
        }

        protected virtual void ToggleDoor() {
            // The stored state is flipped first, so the overload below and the event both see the
            // new value.
            isOpen = !isOpen;

            ToggleDoor(isOpen, true);
        }

        protected void ToggleDoor(bool on, bool playSound = true) {
            ToggleDoorVisual(on);
            ToggleHelpers(on);
            ToggleExtraColliders(on);

            if (playSound) PlayDoorSound(on);

            if (OnDoorToggle != null) OnDoorToggle(on);
        }

        protected abstract void ToggleDoorVisual(bool on);

        /// <summary>
        /// Open enables the open-door and entrance receivers and disables the closed-door one.
        /// Closed leaves only the closed-door receiver on, so the entrance cannot be tapped.
        /// </summary>
        protected void ToggleHelpers(bool isOpen) {
            if (isOpen) {
                helperDoorOpen.EnableReceiver();
                helperDoorClosed.DisableReceiver();
                helperEntrance.EnableReceiver();
            } else {
                helperDoorOpen.DisableReceiver();
                helperDoorClosed.EnableReceiver();
                helperEntrance.DisableReceiver();
            }
        }

        private void PlayDoorSound(bool isOpen) {
            if (LocalSceneManager.Instance.SoundPlayer == null) return;
            
            // Stopping the previous sound first keeps a quick open-then-close from playing both
            // clips at once.
            LocalSceneManager.Instance.SoundPlayer.Stop(soundID);
            soundID = LocalSceneManager.Instance.SoundPlayer.Play(isOpen ? soundOpening : soundClosing, transform);
        }

        /// <summary>
        /// Null slots are skipped. The colliders are on while the door is open and off while it is
        /// closed.
        /// </summary>
        private void ToggleExtraColliders(bool on) {
            for (int i = 0; i < extraColliders.Length; i++) {
                if (extraColliders[i] == null) continue;
                extraColliders[i].enabled = on;
            }
        }

        private class SceneDoorReceiverHelper : MonoBehaviour, IInitializeable {
            // NOTE: seems like some doors are not always found in the helper list, so was upgraded to find all
            private System.Collections.Generic.List<Collider2D> receiverColliders;
            
            public void Initialize() {
                // Colliders are collected once, here; any added to the object later are not
                // switched.
                receiverColliders = new System.Collections.Generic.List<Collider2D>(GetComponents<Collider2D>());
            }

            public void EnableReceiver() {
                ToggleReceiver(true);
            }

            public void DisableReceiver() {
                ToggleReceiver(false);
            }

            private void ToggleReceiver(bool isEnabled) {
                for (int i = 0; i < receiverColliders.Count; i++) receiverColliders[i].enabled = isEnabled;
            }
        }
    }
}
