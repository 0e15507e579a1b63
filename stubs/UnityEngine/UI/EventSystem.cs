// Stand-in for Unity's UnityEngine.EventSystems.EventSystem, written for this project's build:
// the current event system, the selected object, and a raycast at a screen point over the
// graphics of the enabled canvases (what the canvases' GraphicRaycasters do).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private GameObject m_Selected;
        [SerializeField] private int m_DragThreshold = 10;

        public static EventSystem current { get; set; }

        /// <summary>How far, in pixels, a pointer moves before it counts as a drag.</summary>
        public int pixelDragThreshold
        {
            get { return m_DragThreshold; }
            set { m_DragThreshold = value; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_Selected = selected;
        }

        /// <summary>
        /// Every raycast-target graphic under eventData.position whose canvas groups let raycasts
        /// through, the topmost first: higher canvas sortingOrder (a nested canvas that overrides
        /// sorting uses its own), then later drawn.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<KeyValuePair<int, RaycastResult>> hits = new List<KeyValuePair<int, RaycastResult>>();
            foreach (Canvas canvas in FindObjectsOfType<Canvas>())
            {
                if (canvas.enabled && canvas.isRootCanvas)
                {
                    Camera cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
                    int depth = 0;
                    Collect(canvas.transform, canvas.sortingOrder, cam, eventData.position, ref depth, hits);
                }
            }
            raycastResults.AddRange(hits.OrderByDescending(h => h.Key).ThenByDescending(h => h.Value.depth).Select(h => h.Value));
        }

        private static void Collect(Transform t, int sortingOrder, Camera cam, Vector2 point, ref int depth, List<KeyValuePair<int, RaycastResult>> hits)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            Canvas nested = t.GetComponent<Canvas>();
            if (nested != null && nested.enabled && nested.overrideSorting)
            {
                sortingOrder = nested.sortingOrder;
            }
            foreach (Graphic g in t.GetComponents<Graphic>())
            {
                ++depth;
                if (g.enabled && g.raycastTarget && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, point, cam) && CanvasGroup.Allows(t, false))
                {
                    hits.Add(new KeyValuePair<int, RaycastResult>(sortingOrder, new RaycastResult { gameObject = g.gameObject, depth = depth }));
                }
            }
            for (int i = 0; i < t.childCount; ++i)
            {
                Collect(t.GetChild(i), sortingOrder, cam, point, ref depth, hits);
            }
        }

        protected virtual void OnEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }

        protected virtual void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
