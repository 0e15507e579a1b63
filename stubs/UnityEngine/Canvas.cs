// Stand-in for Unity's UnityEngine.Canvas, CanvasGroup, CanvasRenderer and RenderMode, written for
// this project's build. Nothing is drawn: a canvas keeps its render mode, sorting and camera, a
// canvas group its alpha and raycast/interaction switches, a canvas renderer its alpha.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private Camera m_Camera;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private float m_ScaleFactor = 1.0f;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        /// <summary>Whether a nested canvas sorts by its own sortingOrder instead of its parent's.</summary>
        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        /// <summary>The sorting order it is drawn with: its own when it is a root or overrides sorting, else its parent's.</summary>
        internal int SortingOrderDrawn
        {
            get
            {
                Canvas parent = ParentCanvas;
                return parent == null || m_OverrideSorting ? m_SortingOrder : parent.SortingOrderDrawn;
            }
        }

        /// <summary>Screen pixels per canvas unit (set by a CanvasScaler).</summary>
        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        }

        /// <summary>The nearest enabled canvas above this one, or null.</summary>
        private Canvas ParentCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public bool isRootCanvas
        {
            get { return ParentCanvas == null; }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas c = ParentCanvas; c != null; c = c.ParentCanvas)
                {
                    root = c;
                }
                return root;
            }
        }

        /// <summary>The area the canvas covers on screen: the whole screen.</summary>
        public Rect pixelRect
        {
            get { return new Rect(0, 0, Screen.width, Screen.height); }
        }

        /// <summary>Layout is applied as it is set, so there is nothing to bring up to date.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1.0f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        /// <summary>
        /// Whether the enabled groups on t and above it allow interaction (interactable) or
        /// raycasts (blocksRaycasts); a group with ignoreParentGroups ends the walk up.
        /// </summary>
        internal static bool Allows(Transform t, bool interaction)
        {
            for (; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                    {
                        continue;
                    }
                    if (!(interaction ? g.m_Interactable : g.m_BlocksRaycasts))
                    {
                        return false;
                    }
                    if (g.m_IgnoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }
    }

    public sealed class CanvasRenderer : Component
    {
        private float m_Alpha = 1.0f;

        public void SetAlpha(float alpha)
        {
            m_Alpha = alpha;
        }

        public float GetAlpha()
        {
            return m_Alpha;
        }
    }
}
