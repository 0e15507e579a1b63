// Stand-in for Unity's UnityEngine.UI layout (LayoutGroup, VerticalLayoutGroup, ContentSizeFitter,
// LayoutRebuilder) and CanvasScaler, written for this project's build. A group lays its children
// out again at the end of a frame after it is enabled or its children change, and whenever
// LayoutRebuilder.ForceRebuildLayoutImmediate asks. Sizes are plain: a Text needs the height of
// its lines, a vertical group the heights of its active children plus spacing, any other rectangle
// its own height; a fitter's minimum and preferred sizes are both that height.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        private bool m_Dirty = true;
        private int m_ChildCount = -1;
        private Vector2 m_Size;

        protected virtual void OnEnable()
        {
            m_Dirty = true;
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnRectTransformDimensionsChange()
        {
            m_Dirty = true;
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public abstract void CalculateLayoutInputVertical();

        public abstract void SetLayoutHorizontal();

        public abstract void SetLayoutVertical();

        private void LateUpdate()
        {
            Vector2 size = ((RectTransform)transform).rect.size;
            if (size != m_Size)
            {
                m_Size = size;
                OnRectTransformDimensionsChange();
            }
            if (m_Dirty || transform.childCount != m_ChildCount)
            {
                m_Dirty = false;
                m_ChildCount = transform.childCount;
                LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)transform);
            }
        }
    }

    /// <summary>Stacks the active children from the top down, each at the height it needs.</summary>
    public class VerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float m_Spacing;
        private float m_Height;

        internal float LayoutHeight
        {
            get
            {
                CalculateLayoutInputVertical();
                return m_Height;
            }
        }

        private IEnumerable<RectTransform> Children
        {
            get
            {
                foreach (Transform child in transform)
                {
                    RectTransform r = child as RectTransform;
                    if (r != null && child.gameObject.activeInHierarchy)
                    {
                        yield return r;
                    }
                }
            }
        }

        public override void CalculateLayoutInputVertical()
        {
            float h = 0.0f;
            int n = 0;
            foreach (RectTransform child in Children)
            {
                h += LayoutRebuilder.LayoutHeight(child);
                ++n;
            }
            m_Height = h + m_Spacing * Mathf.Max(0, n - 1);
        }

        public override void SetLayoutHorizontal()
        {
        }

        public override void SetLayoutVertical()
        {
            float top = ((RectTransform)transform).rect.yMax;
            foreach (RectTransform child in Children)
            {
                float h = LayoutRebuilder.LayoutHeight(child);
                child.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
                Vector3 p = child.localPosition;
                child.localPosition = new Vector3(p.x, top - h * (1.0f - child.pivot.y), p.z);
                top -= h + m_Spacing;
            }
        }
    }

    /// <summary>Sizes its rectangle to the height its content needs.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1
        }

        [SerializeField] private FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode verticalFit
        {
            get { return m_VerticalFit; }
            set { m_VerticalFit = value; }
        }

        internal void SetLayoutVertical()
        {
            if (m_VerticalFit != FitMode.Unconstrained && isActiveAndEnabled)
            {
                RectTransform r = (RectTransform)transform;
                r.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, LayoutRebuilder.LayoutHeight(r));
            }
        }

        private void LateUpdate()
        {
            SetLayoutVertical();
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>The height r needs in a layout.</summary>
        internal static float LayoutHeight(RectTransform r)
        {
            VerticalLayoutGroup group = r.GetComponent<VerticalLayoutGroup>();
            if (group != null && group.isActiveAndEnabled)
            {
                return group.LayoutHeight;
            }
            Text text = r.GetComponent<Text>();
            if (text != null && text.isActiveAndEnabled)
            {
                return text.PreferredHeight;
            }
            return r.rect.height;
        }

        /// <summary>Lays out the groups and fitters on rect and below it now: sizes from the bottom up, then positions from the top down.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            ContentSizeFitter[] fitters = layoutRoot.GetComponentsInChildren<ContentSizeFitter>(false);
            for (int i = fitters.Length - 1; i >= 0; --i)
            {
                fitters[i].SetLayoutVertical();
            }
            foreach (LayoutGroup group in layoutRoot.GetComponentsInChildren<LayoutGroup>(false))
            {
                if (group.isActiveAndEnabled)
                {
                    group.CalculateLayoutInputHorizontal();
                    group.SetLayoutHorizontal();
                    group.CalculateLayoutInputVertical();
                    group.SetLayoutVertical();
                }
            }
        }
    }

    /// <summary>Sets its canvas's scale factor from the screen size against the reference resolution, as "scale with screen size" does.</summary>
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] private float m_MatchWidthOrHeight;

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        protected virtual void OnEnable()
        {
            Handle();
        }

        protected virtual void Update()
        {
            Handle();
        }

        private void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas || m_ReferenceResolution.x <= 0 || m_ReferenceResolution.y <= 0)
            {
                return;
            }
            double w = Math.Log(Screen.width / m_ReferenceResolution.x, 2);
            double h = Math.Log(Screen.height / m_ReferenceResolution.y, 2);
            canvas.scaleFactor = (float)Math.Pow(2, w + (h - w) * Mathf.Clamp01(m_MatchWidthOrHeight));
        }
    }
}
