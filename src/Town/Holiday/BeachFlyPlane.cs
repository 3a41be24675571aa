/*
 * Drives a plane an animal can be attached to: when the attach area reports an item in position
 * the plane tweens to a fly position, shrinks to half size, becomes draggable and bobs in a sine
 * wave each frame; when the item detaches it tweens back at full scale and stops being draggable.
 * While an animal rides, its hand slots are emptied and disabled and its happy face is set, and on
 * detach both are restored. The rider is added as a dynamic camera target while the plane is
 * dragged and removed on drag end or detach.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using ZenvoRix;
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;

namespace DRATEREX.Town.Holiday
{
public class BeachFlyPlane : SaveableObjectStatic
{
    [SerializeField]
    private StreetStreet1CarAttachArea animalAttachArea;
    [SerializeField]
    private Transform originalPosition;
    [SerializeField]
    private Transform flyPosition;
    [SerializeField]
    private Transform thePlane;

    /// <summary>
    /// Wave constants used by Update: time scale, wavelength along x and vertical amplitude, in
    /// seconds and world units.
    /// </summary>
    private const float WAVE_CYCLE = 0.3f;
    private const float WAVE_LENGTH = 0.2f;
    private const float WAVE_HEIGHT = 0.1f;

    private Transform myTransform;
    private bool isFly;
    private DPDrag2D currentDrag;
    private ItemDraggable currentAttachItem;
    private Collider2D currentDragCollider;

    Vector3 offsetVector = Vector3.zero;

    public override void Initialize()
    {
        base.Initialize();

        animalAttachArea.OnItemAttached += OnItemAttached;
        animalAttachArea.OnItemInPosition += OnItemInPosition;
        animalAttachArea.OnItemDetached += OnItemDetached;

        // All motion is applied to the plane child, not to this component's own transform.
        myTransform = thePlane;

        currentDragCollider = thePlane.GetComponent<Collider2D>();
        // Dragging starts off; SetDragState(true) only runs once the fly tween has finished.
        currentDragCollider.enabled = false;
        currentDrag = thePlane.GetComponent<DPDrag2D>();
        currentDrag.OnDragStart += OnDragStart;
        currentDrag.OnDragEnd += OnDragEnd;
        SetDragState(false);

        currentAttachItem = null;
        if (gameObject.activeSelf)
        {
            // After 0.3 / 3 = 0.1 seconds the attach area is checked, so a plane that already
            // holds an animal resumes flying and that animal's hand slots are emptied.
            StartCoroutine(DelayCheckFlyPlane(WAVE_CYCLE / 3f));
        }
    }

    private void Update()
    {
        if (isFly)
        {
            // The offset is sin(x / 0.2 - t / 0.3) * 0.1, so at most 0.1 units; MoveTowards moves
            // at most Time.smoothDeltaTime units toward position + offset each frame, giving a
            // small bob whose phase shifts with the plane's x.
            offsetVector.y = Mathf.Sin(-(Time.time) / WAVE_CYCLE + myTransform.position.x / WAVE_LENGTH) * WAVE_HEIGHT;
            myTransform.position = Vector3.MoveTowards(myTransform.position, myTransform.position + offsetVector, Time.smoothDeltaTime);
        }
    }

    protected void OnDestroy()
    {
        currentDrag.OnDragStart -= OnDragStart;
        currentDrag.OnDragEnd -= OnDragEnd;
    }

    public override void Reset()
    {
        base.Reset();

        // Stops any sound still running on owned areas of the StreetStreet1CarAttachArea type.
        for (int i = 0; i < ownedAreas.Count; i++)
        {
            var item = (ownedAreas[i] as StreetStreet1CarAttachArea);
            if (item != null)
            {
                item.TryStopSound();
            }
        }
    }

    public override void ToggleObject(ObjectState state, bool withChildren = true)
    {
        base.ToggleObject(state, withChildren);
    }

    private void OnDragStart(DPDrag drag)
    {
        if (currentAttachItem)
            LocalSceneManager.Instance.CameraController.AddDynamicTarget(currentAttachItem);
    }

    private void OnDragEnd(DPDrag drag)
    {
        if (currentAttachItem)
            LocalSceneManager.Instance.CameraController.RemoveDynamicTarget(currentAttachItem);
    }

    private void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
    {
        if (flyPosition == null)
        {
            // Falls back to a sibling named FlyAttachPosition when none is assigned.
            flyPosition = myTransform.parent.Find("FlyAttachPosition");
        }

        // Running tweens are killed without completing so a return tween from an earlier detach
        // stops before the fly tween starts.
        myTransform.DOKill(false);
        myTransform.DOMove(flyPosition.position, 0.9f);
        // Dragging and the wave motion only start when the 1 second scale tween completes, after
        // the 0.9 second move has already ended.
        myTransform.DOScale(0.5f, 1f).OnComplete(() =>
        {
            SetDragState(true);
            isFly = true;
        });

        ReleaseAnimalHandItem(item);

        currentAttachItem = item;

        SetAnimalFaceState(item, true);
    }

    private void OnItemAttached(ActionAreaAttach area, ItemDraggable item)
    {
        myTransform.DOKill(false);
    }

    private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
    {
        if(originalPosition == null)
        {
            originalPosition = myTransform.parent.Find("StopAttachPosition");
        }

        // The distance is used as the tween duration, so the plane returns at one unit per second;
        // 3 units away gives a 3 second return.
        float moveTime = Vector2.Distance(originalPosition.position, transform.position);
        if (gameObject.activeSelf)
        {
            StartCoroutine(DelayStartBack(moveTime));
        }

        SetAnimalFaceState(item, false);

        SetDragState(false);

        RestoreAnimalHand(item);

        LocalSceneManager.Instance.CameraController.RemoveDynamicTarget(item);

        currentAttachItem = null;
    }

    private IEnumerator DelayStartBack(float moveTime)
    {
        // isFly is recomputed one frame later from the attach area's contents before the return
        // tween starts.
        yield return null;

        isFly = animalAttachArea.PossessedObjects.Count > 0;
        myTransform.DOKill(false);
        myTransform.DOMove(originalPosition.position, moveTime).OnComplete(() =>
        {
            ObjectSorter.SortInArea(this, thePlane.position);
        });
        myTransform.DOScale(1f, moveTime);
    }

    private IEnumerator DelayCheckFlyPlane(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        isFly = animalAttachArea.PossessedObjects.Count > 0;

        if (isFly)
        {
            ReleaseAnimalHandItem(animalAttachArea.PossessedObjects[0]);
        }
    }

    private void SetAnimalFaceState(ItemDraggable item, bool bHappy)
    {
        var itemHuman = item as Animal;
        if (itemHuman != null)
        {
            // Passes 0 when happy and 0.5 otherwise as the second SetFace argument.
            float minSize = bHappy ? 0f : 0.5f;

            itemHuman.AnimalVisual.SetFace(AnimalFaceType.Happy, minSize);
        }
    }

    private void ReleaseAnimalHandItem(SaveableObject item)
    {
        var itemHuman = item as Animal;
        if (itemHuman != null)
        {
            var handArea = itemHuman.RightHandArea;
            TryToReleaseHandItem(handArea);
            handArea = itemHuman.LeftHandArea;
            TryToReleaseHandItem(handArea);
        }
    }

    private void RestoreAnimalHand(SaveableObject item)
    {
        var itemHuman = item as Animal;
        if (itemHuman != null)
        {
            var handArea = itemHuman.RightHandArea;
            RestoreHand(handArea);
            handArea = itemHuman.LeftHandArea;
            RestoreHand(handArea);
        }
    }

    private void TryToReleaseHandItem(ActionAreaAnimalHandSlot handSlot)
    {
        // Each RedirectCurrentItem call has to remove the item from PossessedObjects for this loop
        // to end; the slot is then disabled with its children.
        while (handSlot.PossessedObjects.Count > 0)
        {
            handSlot.RedirectCurrentItem(handSlot.PossessedObjects[0] as ItemDraggable);
        }

        handSlot.ToggleArea(ObjectState.InActive, true);
    }

    private void RestoreHand(ActionAreaAnimalHandSlot handSlot)
    {
        handSlot.ToggleArea(ObjectState.Active, true);
    }

    private void SetDragState(bool bCanDrag)
    {
        if (currentDrag != null)
        {
            // Turning drag off also stops a drag in progress, and the plane is re-sorted at its
            // position either way.
            currentDrag.Settings.autoStartStop = bCanDrag;
            currentDragCollider.enabled = bCanDrag;
            if (!bCanDrag && currentDrag.State == DPDrag.DragState.Dragging)
            {
                currentDrag.ForceStopDragging();
            }
     
            ObjectSorter.SortInArea(this, thePlane.position);
        }
    }


}

}
