// Stand-in for Unity's UnityEngine.EventSystems pointer events (BaseEventData, PointerEventData,
// RaycastResult and the pointer handler interfaces), written for this project's build.
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = true;
        }

        public int pointerId { get; set; }

        /// <summary>Where the pointer is, in screen pixels.</summary>
        public Vector2 position { get; set; }

        /// <summary>How far the pointer moved since the last event.</summary>
        public Vector2 delta { get; set; }

        /// <summary>Whether releasing the pointer still counts as a click.</summary>
        public bool eligibleForClick { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;

        /// <summary>The hit graphic's drawing order in its canvas: higher is drawn later, on top.</summary>
        public int depth;
    }
}
