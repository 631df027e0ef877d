// Stand-in for Unity's UnityEngine.EventSystems (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }
    }

    /// <summary>
    /// The first enabled event system is current, as in Unity. Pointer events come from the host
    /// (EngineHost.Click), not from a raycast, so no pointer is ever over a UI object.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        static EventSystem()
        {
            EngineHost.Resetting += systems.Clear;
        }

        public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }

        private void OnEnable()
        {
            systems.Add(this);
        }

        private void OnDisable()
        {
            systems.Remove(this);
        }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }

        // Overlay canvases have no press camera.
        public Camera pressEventCamera { get { return null; } }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IInitializePotentialDragHandler
    {
        void OnInitializePotentialDrag(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
