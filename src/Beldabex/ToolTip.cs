namespace Beldabex
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>A simple abstraction of some functionality shared by all tooltips in the game.
    /// 		starting the display of a tooltip arbitrarily (like on hover, long take, right click etc)
    /// </summary>
    /// <remarks>Direct subclass of UnityEngine's MonoBehaviour.</remarks>
    public abstract class ToolTip : MonoBehaviour
    {
        public enum Position
        {
            Undefined = -1,
            TopLeft = 0,
            TopMiddle = 1,
            TopRight = 2,
            RightMiddle = 3,
            BottomRight = 4,
            BottomMiddle = 5,
            BottomLeft = 6,
            LeftMiddle = 7
        }

        protected const string k_tooltipLayer = "tooltip_layer";
        protected const string k_root = "Prefabs/Beldabex/UserInterface/Generic/";

        protected Vector3[] m_archorDir = new Vector3[8];
        [SerializeField] protected float m_maxTimeDelta = 1.0f;
        protected bool m_isInScreenSpace = true;
        [SerializeField] protected Position m_defaultPos = Position.TopMiddle;
        protected Position m_currentPos = Position.Undefined;
        protected Position m_previousPos = Position.Undefined;
        private float m_lastPositionSetAt;
        protected RectTransform m_parent;
        protected IEnumerator m_coroutine;
        private List<TooltipRequest> m_requests = new List<TooltipRequest>();

        public virtual void Awake()
        {
            m_archorDir[0] = -Vector3.right + Vector3.up;
            m_archorDir[1] = Vector3.up;
            m_archorDir[2] = Vector3.up + Vector3.right;
            m_archorDir[3] = Vector3.right;
            m_archorDir[4] = Vector3.right + -Vector3.up;
            m_archorDir[5] = -Vector3.up;
            m_archorDir[6] = -Vector3.up + -Vector3.right;
            m_archorDir[7] = -Vector3.right;
        }

        protected virtual void Start()
        {
            m_lastPositionSetAt = Time.time;
        }

        protected virtual void LateUpdate()
        {
            if (m_parent == null)
            {
                this.Hide();
            }
            else
            {
                this.SetScreenPos();
            }
        }

        public ToolTipData Data { get; protected set; }

        public void AddTooltipRequest(TooltipRequest request)
        {
            m_requests.Add(request);
        }

        public virtual void Configure(RectTransform parent = null, ToolTipData data = null, bool screenSpace = true)
        {
            if (parent != null)
            {
                this.SetParent(parent);
            }

            if (data != null)
            {
                Data = data;
                this.SetData(Data);
            }

            m_isInScreenSpace = screenSpace;
        }

        public void SetParent(RectTransform parent)
        {
            m_parent = parent;
        }

        public abstract void SetData(ToolTipData data);

        public abstract void Clear();

        public virtual void Show()
        {
#if UNITY_EDITOR
            Debug.LogFormat("ShowTip: Tooltip : '{0}'", gameObject.name);
#endif

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }

        public virtual void Hide()
        {
#if UNITY_EDITOR
            Debug.LogFormat("HideTip: Tooltip : '{0}'", gameObject.name);
#endif
            
            m_currentPos = m_defaultPos;

            gameObject.SetActive(false);
            m_parent = null;

            if (m_requests != null && m_requests.Count > 0)
            {
                TooltipRequest request = m_requests[0];
                m_requests.Remove(m_requests[0]);

                request.Invoke(this);
            }
        }

        protected virtual void SetScreenPos()
        {
            Rect newRect = new Rect();
            Vector2 newPos = new Vector2();

            m_previousPos = Position.Undefined;
            m_currentPos = m_defaultPos;

            bool isTTValidPosition = true;

            for (int i = 0; i < 2; i++)
            {
                this.CalcScreenPos(ref newRect, ref newPos);
                isTTValidPosition = this.CompareCollisions(newRect, newPos);
                m_previousPos = m_currentPos;

                if (isTTValidPosition)
                {
                    break;
                }
            }

            this.CalcScreenPos(ref newRect, ref newPos);
            this.transform.position = newPos;
        }

        private void CalcScreenPos(ref Rect newRect, ref Vector2 newPos)
        {
            Vector2 parentPos = m_parent.position;
            if (!m_isInScreenSpace)
            {
                parentPos = Camera.main.WorldToScreenPoint(parentPos);
            }

            CanvasScaler cs = transform.root.GetComponent<CanvasScaler>();
            Vector2 refRes = cs != null ? cs.referenceResolution : Vector2.one;
            Vector2 modifier;
            modifier.x = Screen.width / refRes.x;
            modifier.y = Screen.height / refRes.y;
            RectTransform rect = this.GetComponent<RectTransform>();
            Vector2 subjectPos = (rect.rect.size * 0.5f);
            subjectPos.x = subjectPos.x * modifier.x;
            subjectPos.y = subjectPos.y * modifier.y;

            Vector2 parentSize = (m_parent.rect.size * 0.5f);
            parentSize.x = parentSize.x * modifier.x;
            parentSize.y = parentSize.y * modifier.y;
            Vector2 newDir = Vector3.zero;
            Vector2 dir = m_archorDir[(int)m_currentPos];
            newDir.x = subjectPos.x * dir.x;
            newDir.x += parentSize.x * dir.x;
            newDir.y = subjectPos.y * dir.y;
            newDir.y += parentSize.y * dir.y;
            Vector2 touchPoint = (dir * BeldabexResources.TooltipConfig.TouchRadius);
            touchPoint.x = touchPoint.x * modifier.x;
            touchPoint.y = touchPoint.y * modifier.y;
            newRect = rect.rect;
            newPos = parentPos + newDir + touchPoint;
            newRect.position = newPos;
        }

        private bool CompareCollisions(Rect newRect, Vector2 newPos)
        {
            Position horizontalOrigin = HorizontalBoundsCheck(newRect, newPos);
            Position verticalOrigin = VerticalBoundsCheck(newRect, newPos);

            if (horizontalOrigin == Position.LeftMiddle)
            {
                if (verticalOrigin == Position.TopMiddle)
                {
                    m_currentPos = Position.TopLeft;
                }
                else if (verticalOrigin == Position.BottomMiddle)
                {
                    m_currentPos = Position.BottomLeft;
                }
                else
                {
                    m_currentPos = horizontalOrigin;
                }

                if (m_previousPos == Position.Undefined)
                {
                    return false;
                }
            }
            else if (horizontalOrigin == Position.RightMiddle)
            {
                if (verticalOrigin == Position.TopMiddle)
                {
                    m_currentPos = Position.TopRight;
                }
                else if (verticalOrigin == Position.BottomMiddle)
                {
                    m_currentPos = Position.BottomRight;
                }
                else
                {
                    m_currentPos = horizontalOrigin;
                }

                if (m_previousPos == Position.Undefined)
                {
                    return false;
                }
            }
            else if (verticalOrigin != Position.Undefined)
            {
                m_currentPos = verticalOrigin;

                if (m_previousPos == Position.Undefined)
                {
                    return false;
                }
            }
            else
            {
                return true;
            }

            if (m_previousPos != Position.Undefined)
            {
#if UNITY_EDITOR
                Debug.LogWarningFormat("********** PREV {0}, CURR {1}", m_previousPos, m_currentPos);
#endif

                switch (m_previousPos)
                {
                    case Position.LeftMiddle:
                        if (m_currentPos == Position.BottomMiddle)
                        {
                            m_currentPos = Position.BottomLeft;
                        }
                        else if (m_currentPos == Position.TopMiddle)
                        {
                            m_currentPos = Position.TopLeft;
                        }

                        break;
                    case Position.RightMiddle:
                        if (m_currentPos == Position.BottomMiddle)
                        {
                            m_currentPos = Position.BottomRight;
                        }
                        else if (m_currentPos == Position.TopMiddle)
                        {
                            m_currentPos = Position.TopRight;
                        }

                        break;
                    case Position.TopMiddle:
                        if (m_currentPos == Position.LeftMiddle)
                        {
                            m_currentPos = Position.TopLeft;
                        }
                        else if (m_currentPos == Position.RightMiddle)
                        {
                            m_currentPos = Position.TopRight;
                        }

                        break;
                    case Position.BottomMiddle:
                        if (m_currentPos == Position.LeftMiddle)
                        {
                            m_currentPos = Position.BottomLeft;
                        }
                        else if (m_currentPos == Position.RightMiddle)
                        {
                            m_currentPos = Position.BottomRight;
                        }

                        break;
                }
            }

            return true;
        }

        private Position HorizontalBoundsCheck(Rect newRect, Vector2 newPos)
        {
            CanvasScaler cs = transform.root.GetComponent<CanvasScaler>();
            Vector2 refRes = cs != null ? cs.referenceResolution : Vector2.one;
            float xModifier = Screen.width / refRes.x;

            if (newPos.x - newRect.width * 0.5f * xModifier < 0)
            {
                return Position.RightMiddle;
            }

            if (newPos.x + newRect.width * 0.5f * xModifier > Screen.width)
            {
                return Position.LeftMiddle;
            }

            return Position.Undefined;
        }

        private Position VerticalBoundsCheck(Rect newRect, Vector2 newPos)
        {
            CanvasScaler cs = transform.root.GetComponent<CanvasScaler>();
            Vector2 refRes = cs != null ? cs.referenceResolution : Vector2.one;
            float yModifier = Screen.height / refRes.y;

            if (newPos.y - newRect.height * 0.5f * yModifier < 0)
            {
                return Position.TopMiddle;
            }

            if (newPos.y + newRect.height * 0.5f * yModifier > Screen.height)
            {
                return Position.BottomMiddle;
            }

            return Position.Undefined;
        }
    }

    public class ToolTipData
    {
        public string m_title;
        public string m_description;
        public string m_time;
        public ToolTipItemData[] m_itemData;
    }

    public class ToolTipItemData
    {
        public string m_title;
        public int m_amount;
        public int m_targetAmount;
        public string tag;
        public string id;
    }
}
