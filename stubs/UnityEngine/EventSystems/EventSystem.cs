// Stand-in for the Unity engine: EventSystem. Finds the UI graphics under a pointer (a rectangle test of the
// raycast-target Graphics under screen-space Canvases that have an enabled GraphicRaycaster), answers
// IsPointerOverGameObject, keeps the selection, and each frame turns the mouse/finger into pointer
// down/up/click/drag events on the UI objects under it, as the engine's standalone input module does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        private PointerEventData m_Pointer;
        public int pixelDragThreshold = 10;

        public static EventSystem current
        {
            get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; }
            set
            {
                systems.Remove(value);
                if (value != null) systems.Insert(0, value);
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!systems.Contains(this)) systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // Unity logs an error when a selection is set while another is still being set; this
            // stub returns silently.
            if (m_SelectionGuard || selected == m_CurrentSelected) return;
            m_SelectionGuard = true;
            try
            {
                Send<IDeselectHandler>(m_CurrentSelected, h => h.OnDeselect(pointer));
                m_CurrentSelected = selected;
                Send<ISelectHandler>(m_CurrentSelected, h => h.OnSelect(pointer));
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        /// <summary>Whether the mouse (or the first finger) is over a UI raycast target.</summary>
        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        /// <summary>Whether the given pointer (-1 the mouse, 0.. a finger id) is over a UI raycast target.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 position;
            if (!PointerPosition(pointerId, out position)) return false;
            // Unity's standalone input module answers from the pointer's last recorded event data,
            // while this stub casts anew at the current position.
            return RaycastTop(position) != null;
        }

        private static bool PointerPosition(int pointerId, out Vector2 position)
        {
            if (pointerId < 0)
            {
                Vector3 m = Input.mousePosition;
                position = new Vector2(m.x, m.y);
                return true;
            }
            foreach (Touch t in Input.touches)
            {
                if (t.fingerId == pointerId)
                {
                    position = t.position;
                    return true;
                }
            }
            position = Vector2.zero;
            return false;
        }

        /// <summary>The topmost UI raycast target at a screen point, or null.</summary>
        public GameObject RaycastTop(Vector2 screenPosition)
        {
            RaycastResult hit = UIRaycast.All(screenPosition).FirstOrDefault();
            return hit.gameObject;
        }

        /// <summary>
        /// Unity's EventSystem.Update drives its input modules; this stub reads only the left mouse
        /// button, ignores touches and sends no pointer enter, exit, drop or scroll events.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this) return;
            Vector3 m = Input.mousePosition;
            Vector2 pos = new Vector2(m.x, m.y);
            if (Input.GetMouseButtonDown(0))
            {
                m_Pointer = NewPointer(pos);
                Press(m_Pointer);
            }
            else if (m_Pointer != null && Input.GetMouseButton(0))
            {
                Move(m_Pointer, pos);
            }
            else if (m_Pointer != null && !Input.GetMouseButton(0))
            {
                Move(m_Pointer, pos);
                Release(m_Pointer);
                m_Pointer = null;
            }
        }

        private PointerEventData NewPointer(Vector2 position)
        {
            return new PointerEventData(this) { pointerId = -1, position = position, pressPosition = position, button = PointerEventData.InputButton.Left };
        }

        private void Press(PointerEventData data)
        {
            RaycastResult hit = UIRaycast.All(data.position).FirstOrDefault();
            data.pointerPressRaycast = hit;
            data.pointerCurrentRaycast = hit;
            data.eligibleForClick = true;
            data.clickTime = Time.unscaledTime;
            GameObject target = hit.gameObject;
            data.rawPointerPress = target;
            if (target == null)
            {
                // Unity's standalone module also clears the selection when the pressed object's
                // select handler differs from the current selection; this stub clears it only when
                // nothing is hit.
                SetSelectedGameObject(null, data);
                return;
            }
            GameObject down = Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            data.pointerPress = down ?? Handler<IPointerClickHandler>(target);
            data.pointerDrag = Handler<IDragHandler>(target);
        }

        private void Move(PointerEventData data, Vector2 position)
        {
            data.delta = position - data.position;
            data.position = position;
            if (data.pointerDrag == null) return;
            if (!data.dragging && (position - data.pressPosition).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold)
            {
                Send<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                data.dragging = true;
                if (data.pointerPress != data.pointerDrag) data.eligibleForClick = false;
            }
            if (data.dragging) Send<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
        }

        private GameObject Release(PointerEventData data)
        {
            RaycastResult hit = UIRaycast.All(data.position).FirstOrDefault();
            data.pointerCurrentRaycast = hit;
            GameObject clicked = null;
            if (data.pointerPress != null)
            {
                Send<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                GameObject clickHandler = hit.gameObject == null ? null : Handler<IPointerClickHandler>(hit.gameObject);
                if (data.eligibleForClick && clickHandler != null && clickHandler == Handler<IPointerClickHandler>(data.pointerPress))
                {
                    // Unity counts repeated presses on the same object within a short interval
                    // into clickCount, while this stub sets it to 1 on every click.
                    data.clickCount = 1;
                    clicked = Send<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data));
                }
            }
            if (data.dragging && data.pointerDrag != null) Send<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            data.dragging = false;
            data.pointerPress = null;
            data.pointerDrag = null;
            data.eligibleForClick = false;
            return clicked;
        }

        /// <summary>The nearest object from the given one up its parents that has a handler of the kind.</summary>
        private static GameObject Handler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponents<Component>().Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) return t.gameObject;
            }
            return null;
        }

        /// <summary>Calls the handlers of the kind on the nearest object up the parents that has one; returns that object.</summary>
        private static GameObject Send<T>(GameObject go, System.Action<T> call) where T : class, IEventSystemHandler
        {
            GameObject target = Handler<T>(go);
            if (target == null) return null;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    try
                    {
                        call(handler);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            return target;
        }
    }
}
