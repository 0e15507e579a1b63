/*
 * Shows dialogue in a bubble that reveals its text gradually, sits at an offset from a source
 * transform and points a tail at it. Show sets width and position with tail updates held back,
 * then SetText rebuilds the layout and places the tail once. Each frame Update advances a
 * fractional character counter, skips whole rich-text tags and rewrites the text with the
 * unrevealed rest hidden. It raises OnTextComplete when the reveal reaches the end and
 * OnTapToContinue on a later key press. UpdateTail compares screen rectangles to pick an edge or
 * corner placement for the tail and its shadow copy.
 */
namespace Beldabex
{
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

	public class SpeechBubbleCtrl : MonoBehaviour
    {
		/// <summary>
		/// Characters revealed per second of unscaled time; Awake replaces it with the player's
		/// text_speed setting when one exists.
		/// </summary>
		public const float DEFAULT_TEXT_SPEED = 17;
        /// <summary>
        /// Rich-text tag placed at the reveal point; the characters after it are drawn fully
        /// transparent but still take up space, so revealing them does not reflow the text.
        /// </summary>
        private const string k_hideBegin = "<alpha=#00>";
        private const string k_hideEnd = "";
        /// <summary>
        /// Inserted just before the closing '&gt;' of each hidden sprite tag to give that sprite a
        /// transparent color.
        /// </summary>
        private const string k_hiddenSpriteAttribute = " color=#FFFFFF00";

		public Action OnTextComplete;
		/// <summary>
		/// Raised on a key press after the text is fully shown; the press that skips the reveal
		/// does not also raise it.
		/// </summary>
		public Action OnTapToContinue;
        private Canvas m_canvas;
        private AnimatedPanel m_animatedPanel;
        [SerializeField]
        private TMP_Text m_dialogueText;
        [SerializeField]
        private bool m_instantText;
        [SerializeField]
        private Animator m_tapToContinueAnimator;
        [SerializeField]
        private RectTransform m_tail;
        [SerializeField]
        private RectTransform m_tailEffects;
        private Shadow[] m_tailShadows;
        /// <summary>
        /// Shadow distances as found in Awake; UpdateTail always rotates from these, so repeated
        /// updates do not compound.
        /// </summary>
        private Dictionary<Shadow, Vector2> m_shadowEffectDistances;
        [SerializeField]
        private string m_showParameterName = "showing";
        [SerializeField]
        private float m_cornerSize = 60;
        [SerializeField]
        private float m_tailOverlap;
		private float m_textSpeed = DEFAULT_TEXT_SPEED;

        private string m_text = string.Empty;
        /// <summary>
        /// Characters of m_text revealed so far, markup included. It is fractional so slow speeds
        /// still advance each frame, and once it reaches m_text.Length, Update only waits for a
        /// tap.
        /// </summary>
        private float m_charCount;
        /// <summary>
        /// Last source given to SetPosition; SetText and SetWidth re-aim the tail at it.
        /// </summary>
        private Transform m_source;
        private Vector2 m_offset;
        private RectTransform m_bubbleRectTransform;
        private float m_defaultWidth;

        public void SetText(string text, bool tapToContinue)
        {
            SetText(text, tapToContinue, true);
        }

        private void SetText(string text, bool tapToContinue, bool updateTail)
        {
            // Gradual mode: the counter restarts at zero and the whole text is hidden behind the
            // alpha tag from its first character, with sprite tags hidden separately.
            if (!m_instantText && m_textSpeed > 0)
            {
                m_charCount = 0;
                m_text = text;
                m_dialogueText.text = k_hideBegin + m_text + k_hideEnd;
                m_dialogueText.text = hideSpritesAfter(m_dialogueText.text, 0);
            }
            else
            {
                // Instant mode, also used when the speed is zero or less: the counter starts at
                // full length, so Update never reveals or raises OnTextComplete and only waits for
                // a tap.
                m_charCount = text.Length;
                m_text = text;
                m_dialogueText.text = m_text;
            }
            // The tap prompt is reset to hidden; Update turns it on when the reveal ends, and its
            // object is active only if tapToContinue.
            m_tapToContinueAnimator.SetBool(m_showParameterName, false);
            m_tapToContinueAnimator.gameObject.SetActive(tapToContinue);

            if (updateTail)
            {
                // The layout is rebuilt now, so the bubble's rect already fits the new text when
                // UpdateTail measures it.
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_bubbleRectTransform);
                UpdateTail(m_source);
            }
        }

        public void SetWidth(float width)
        {
            SetWidth(width, true);
        }

        private void SetWidth(float width, bool updateTail)
        {
            // An unchanged width returns at once, skipping the rebuild and tail update too.
            if (width == m_bubbleRectTransform.sizeDelta.x)
            {
                return;
            }
            m_bubbleRectTransform.sizeDelta = new Vector2(width, m_bubbleRectTransform.sizeDelta.y);
            if (updateTail)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)m_bubbleRectTransform.parent);
                UpdateTail(m_source);
            }
        }

        public void SetPosition(Transform source, Vector2 offset)
        {
            SetPosition(source, offset, true);
        }

        private void SetPosition(Transform source, Vector2 offset, bool updateTail)
        {
            m_source = source;
            m_offset = offset;

            Vector3 sourcePosition = source.position;
            // The offset is in canvas units and is converted to world units. An overlay canvas
            // multiplies it by its scale factor, a world-space canvas by its local scale, and
            // other render modes use it as is. For example, offset (10, 20) with scale factor 2
            // moves the bubble by (20, 40) from the source.
            switch (m_canvas.renderMode)
            {
                case RenderMode.ScreenSpaceOverlay:
                    offset *= m_canvas.scaleFactor;
                    break;
                case RenderMode.WorldSpace:
                    offset.x *= m_canvas.transform.localScale.x;
                    offset.y *= m_canvas.transform.localScale.y;
                    break;
            }
            transform.position = sourcePosition + (Vector3)offset;
            if (updateTail)
            {
                UpdateTail(m_source);
            }
        }

        private void Awake()
        {
            m_canvas = GetComponentInParent<Canvas>();
            m_animatedPanel = GetComponent<AnimatedPanel>();

            // The bubble's rect is the first VerticalLayoutGroup under this object; widths and
            // tail placement are measured from it.
            m_bubbleRectTransform = GetComponentInChildren<VerticalLayoutGroup>().GetComponent<RectTransform>();
            m_defaultWidth = m_bubbleRectTransform.sizeDelta.x;

            m_tapToContinueAnimator.SetTrigger("hideNow");

            if (m_tailEffects != null)
            {
                m_tailShadows = m_tailEffects.GetComponentsInChildren<Shadow>();
                m_shadowEffectDistances = new Dictionary<Shadow, Vector2>();
                for (int index = 0; index < m_tailShadows.Length; index++)
                {
                    m_shadowEffectDistances.Add(m_tailShadows[index], m_tailShadows[index].effectDistance);
                }
            }
			m_textSpeed = BeldabexResources.PlayerConfigs.Settings.GetNumber("text_speed", DEFAULT_TEXT_SPEED);
        }

        public void Show(string text, bool tapToContinue, Transform source, Vector2 offset)
        {
            Show(text, tapToContinue, source, offset, 0);
        }

        public void Show(string text, bool tapToContinue, Transform source, Vector2 offset, float width)
        {
            gameObject.SetActive(true);
            if (m_animatedPanel != null)
            {
                m_animatedPanel.Show();
            }
            // A width of zero or less means the default width recorded in Awake.
            SetWidth(width > 0 ? width : m_defaultWidth, false);
            // Deferring the tail here means it is placed only after the new text has been laid
            // out.
            SetPosition(source, offset, false);
            SetText(text, tapToContinue);
        }

        public void Hide()
        {
            // With an AnimatedPanel the object stays active and the panel animates out; otherwise
            // it is deactivated at once.
            m_tapToContinueAnimator.SetBool(m_showParameterName, false);
            if (m_animatedPanel != null)
            {
                m_animatedPanel.Hide();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        private void Update()
        {
            if (m_charCount < m_text.Length)
            {
                // A key press during the reveal jumps to the end.
                if (Input.anyKeyDown)
                {
                    m_charCount = m_text.Length;
                }
                else
                {
                    // Example: at 17 characters per second and 0.1 s of unscaled time, the counter
                    // grows by 1.7. Unscaled time keeps the reveal running while Time.timeScale is
                    // zero.
                    m_charCount += Time.unscaledDeltaTime * m_textSpeed;
                }

                // Find mark up by filtering out mark up characters.
                int charPosition = Mathf.CeilToInt(m_charCount);
                string tagName = null;
                int markUpBegin = charPosition;
                int markUpEnd = charPosition;
                int addedChar = 0;
                // Rounding the counter up shows a character as soon as it passes a whole number.
                // While the reveal point is inside a tag, it jumps past the tag's '>' and, for
                // tags other than sprite, one more character, so a tag and the character after it
                // appear together; consecutive tags are skipped in turn. Example: in "a<b>c" at
                // position 2 the tag spans 1 to 3, addedChar becomes 2 then 3, and the position
                // moves to 5, showing everything.
                while (isWithinMarkUpTag(m_text, charPosition, out tagName, out markUpBegin, out markUpEnd))
                {
                    addedChar += markUpEnd + 1 - charPosition;
                    charPosition = markUpEnd + 1;
                    // A sprite stops the skip right after its '>', so it is revealed on its own.
                    if (tagName.Equals("sprite"))
                    {
                        break;
                    }
                    else
                    {
                        ++addedChar;
                        ++charPosition;
                    }
                }
                // Skipped markup is added to the counter, so the next frame continues after it
                // instead of landing in the tag again.
                m_charCount += addedChar;

                if (charPosition < m_text.Length)
                {
                    // The revealed prefix stays unchanged; sprite hiding starts past the inserted
                    // alpha tag.
                    string hiddenText = m_text.Substring(0, charPosition) + k_hideBegin +
                        m_text.Substring(charPosition) + k_hideEnd;
                    m_dialogueText.text = hideSpritesAfter(hiddenText, charPosition + k_hideBegin.Length);
                }
                else
                {
                    // The counter is pinned to the length so this branch runs only once per text.
                    m_dialogueText.text = m_text;
                    m_charCount = m_text.Length;
					if (OnTextComplete != null)
					{
						OnTextComplete();
					}
                    m_tapToContinueAnimator.SetBool(m_showParameterName, true);
                }
            }
			else if (Input.anyKeyDown && OnTapToContinue != null)
            {
                OnTapToContinue();
            }
        }

        /// <summary>
        /// Reports whether currentPosition lies in a tag, from its '&lt;' to its '&gt;' inclusive,
        /// and returns the tag name and the indexes of both ends. Positions out of range give
        /// false.
        /// </summary>
        private bool isWithinMarkUpTag(string text, int currentPosition, out string tagName, out int markUpBegin, out int markUpEnd)
        {
            tagName = null;
            markUpBegin = currentPosition;
            markUpEnd = currentPosition;

            if (currentPosition < 0)
            {
                return false;
            }

            if (currentPosition > text.Length - 1)
            {
                return false;
            }

            int tagNamePosition = currentPosition;
            // Scans backward for the opening '<'; a '>' before the start position means the
            // position comes after a closed tag. A '>' at the start position itself is not
            // checked, so the closing bracket still counts as inside.
            for (; tagNamePosition >= 0; tagNamePosition--)
            {
                if (tagNamePosition < currentPosition && text[tagNamePosition] == '>')
                {
                    return false;
                }
                else if (text[tagNamePosition] == '<')
                {
                    break;
                }
            }

            if (tagNamePosition < 0)
            {
                return false;
            }

            int tagNameEnd = currentPosition;
            // Starting on the '<', the forward scan begins one past it, so that '<' is not taken
            // for a second, unclosed tag.
            if (tagNamePosition == tagNameEnd)
            {
                tagNameEnd++;
            }
            // Scans forward to the closing '>'. The name runs from after '<' to the first space,
            // '=' or '>', so "<color=red>" gives "color". Another '<' before any '>' means the tag
            // is unclosed and gives false.
            for (; tagNameEnd < text.Length; tagNameEnd++)
            {
                if (text[tagNameEnd] == '<')
                {
                    tagName = null;
                    return false;
                }
                else if (tagName == null)
                {
                    if (text[tagNameEnd] == ' ' || text[tagNameEnd] == '=' || text[tagNameEnd] == '>')
                    {
                        tagName = text.Substring(tagNamePosition + 1, tagNameEnd - tagNamePosition - 1);
                    }
                }
                if (text[tagNameEnd] == '>')
                {
                    markUpBegin = tagNamePosition;
                    markUpEnd = tagNameEnd;
                    return true;
                }
            }
            tagName = null;
            return false;
        }

        /// <summary>
        /// Inserts the transparent color attribute into each sprite tag from startCharacter on,
        /// then resumes after the inserted text, so each tag is changed once.
        /// </summary>
        private string hideSpritesAfter(string text, int startCharacter)
        {
            for (int characterPosition = startCharacter; characterPosition < text.Length; characterPosition++)
            {
                int markUpBegin;
                int markUpEnd;
                string tagName;
                if (isWithinMarkUpTag(text, characterPosition, out tagName, out markUpBegin, out markUpEnd) &&
                    tagName.Equals("sprite"))
                {
                    text = text.Insert(markUpEnd, k_hiddenSpriteAttribute);
                    characterPosition = markUpEnd + k_hiddenSpriteAttribute.Length;
                }
            }
            return text;
        }

        /// <summary>
        /// A null source hides the tail and its effects.
        /// </summary>
        private void UpdateTail(Transform source)
        {
            if (source == null)
            {
                m_tail.gameObject.SetActive(false);
                if (m_tailEffects != null)
                {
                    m_tailEffects.gameObject.SetActive(false);
                }
                return;
            }

            // Position the tail.
            float cornerRadius = m_cornerSize + (m_tail != null ? m_tail.sizeDelta.y * 0.5f : 0);
            // The corner radius is the corner size plus half the tail height, scaled to pixels on
            // an overlay canvas. Example: corner size 60 and a tail 40 high give 80, or 160 at
            // scale factor 2.
            float adjustedCornerRadius = cornerRadius;

            Canvas canvas = (Canvas)m_bubbleRectTransform.GetComponentInParent<Canvas>().rootCanvas;
            if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                adjustedCornerRadius *= canvas.scaleFactor;
            }

            Rect outerBubbleRect = m_bubbleRectTransform.GetScreenRect(RectTransformExtension.OriginPosition.BottomLeft);

            Rect innerBubbleRect = new Rect(outerBubbleRect);
            // The inner rect is the outer one shrunk by that radius on every side around the same
            // center, never below zero size.
            innerBubbleRect.size = new Vector2(Mathf.Max(0, outerBubbleRect.size.x - adjustedCornerRadius * 2F), Mathf.Max(0, outerBubbleRect.size.y - adjustedCornerRadius * 2F));
            innerBubbleRect.center = outerBubbleRect.center;

            Vector2 sourceScreenPoint = Vector2.zero;
            if (source is RectTransform)
            {
                RectTransform rectTransformSource = (RectTransform)source;
                sourceScreenPoint = rectTransformSource.GetScreenPoint();
            }
            else
            {
                sourceScreenPoint = Camera.main.WorldToScreenPoint(source.position);
            }

            // An axis gets an offset only when the source lies outside the outer rect on that
            // axis, measured from the inner rect's edge. If both stay zero the source is over the
            // bubble, and the tail is hidden below.
            Vector2 sourceOffset = Vector2.zero;
            if (sourceScreenPoint.x > outerBubbleRect.xMax)
            {
                sourceOffset.x = sourceScreenPoint.x - innerBubbleRect.xMax;
            }
            else if (sourceScreenPoint.x < outerBubbleRect.xMin)
            {
                sourceOffset.x = sourceScreenPoint.x - innerBubbleRect.xMin;
            }

            if (sourceScreenPoint.y > outerBubbleRect.yMax)
            {
                sourceOffset.y = sourceScreenPoint.y - innerBubbleRect.yMax;
            }
            else if (sourceScreenPoint.y < outerBubbleRect.yMin)
            {
                sourceOffset.y = sourceScreenPoint.y - innerBubbleRect.yMin;
            }

			bool withEffectsFlip = false;
            m_tail.gameObject.SetActive(true);
            // Both axes nonzero give a corner with a diagonal tail; one nonzero axis gives a side.
            if (sourceOffset.x > 0)
            {
                // Right
                if (sourceOffset.y > 0)
                {
                    // Top
                    m_tail.transform.localRotation = Quaternion.Euler(0, 0, 45);
                    m_tail.transform.localPosition = new Vector3((m_bubbleRectTransform.sizeDelta.x - m_cornerSize - m_tailOverlap) * 0.5F,
                        (m_bubbleRectTransform.sizeDelta.y - m_cornerSize - m_tailOverlap) * 0.5F, m_tail.transform.localPosition.z);
                }
                else if (sourceOffset.y < 0)
                {
                    // Bottom
                    m_tail.transform.localRotation = Quaternion.Euler(0, 0, 315);
                    m_tail.transform.localPosition = new Vector3((m_bubbleRectTransform.sizeDelta.x - m_cornerSize - m_tailOverlap) * 0.5F,
                        -(m_bubbleRectTransform.sizeDelta.y - m_cornerSize - m_tailOverlap) * 0.5F, m_tail.transform.localPosition.z);
                }
                else
                {
                    // Middle
                    m_tail.transform.localRotation = Quaternion.identity;
                    // On a side, the tail follows the source: yt is its distance from the inner
                    // center as a fraction of the inner half-height, clamped to [-1, 1]. Example:
                    // center y 300, half-height 100 and source y 350 give 0.5, so on a 400-high
                    // bubble with radius 80 the tail sits at (200 - 80) times 0.5 = 60.
                    float yt = innerBubbleRect.size.y > 0F ? (sourceScreenPoint.y - innerBubbleRect.center.y) / (innerBubbleRect.size.y * 0.5F) : 0F;
                    m_tail.transform.localPosition = new Vector3(m_bubbleRectTransform.sizeDelta.x * 0.5F - m_tailOverlap,
                        (m_bubbleRectTransform.sizeDelta.y * 0.5F - cornerRadius) * Mathf.Clamp(yt, -1F, 1F), m_tail.transform.localPosition.z);
                }
            }
            else if (sourceOffset.x < 0)
            {
                // Left
                if (sourceOffset.y > 0)
                {
                    // Top
                    m_tail.transform.localRotation = Quaternion.Euler(0, 0, 135);
                    m_tail.transform.localPosition = new Vector3(-(m_bubbleRectTransform.sizeDelta.x - m_cornerSize - m_tailOverlap) * 0.5F,
                        (m_bubbleRectTransform.sizeDelta.y - m_cornerSize - m_tailOverlap) * 0.5F, m_tail.transform.localPosition.z);
                }
                else if (sourceOffset.y < 0)
                {
                    // Bottom
                    m_tail.transform.localRotation = Quaternion.Euler(0, 0, 225);
                    m_tail.transform.localPosition = new Vector3(-(m_bubbleRectTransform.sizeDelta.x - m_cornerSize - m_tailOverlap) * 0.5F,
                        -(m_bubbleRectTransform.sizeDelta.y - m_cornerSize - m_tailOverlap) * 0.5F, m_tail.transform.localPosition.z);
                }
                else
                {
                    // Middle
                    m_tail.transform.localRotation = Quaternion.Euler(0, 0, 180);
                    float yt = innerBubbleRect.size.y > 0F ? (sourceScreenPoint.y - innerBubbleRect.center.y) / (innerBubbleRect.size.y * 0.5F) : 0F;
                    m_tail.transform.localPosition = new Vector3(-(m_bubbleRectTransform.sizeDelta.x * 0.5F - m_tailOverlap),
                        (m_bubbleRectTransform.sizeDelta.y * 0.5F - cornerRadius) * Mathf.Clamp(yt, -1F, 1F), m_tail.transform.localPosition.z);
                }
				withEffectsFlip = true;
            }
            else if (sourceOffset.y > 0)
            {
                // Middle Top
                m_tail.transform.localRotation = Quaternion.Euler(0, 0, 90);
                float xt = (sourceScreenPoint.x - innerBubbleRect.center.x) / (innerBubbleRect.size.x * 0.5F);
                m_tail.transform.localPosition = new Vector3((m_bubbleRectTransform.sizeDelta.x * 0.5F - cornerRadius) * Mathf.Clamp(xt, -1F, 1F),
                    m_bubbleRectTransform.sizeDelta.y * 0.5F - m_tailOverlap, m_tail.transform.localPosition.z);

                // On the top edge the tail is mirrored when the source is left of center, on the
                // bottom edge when it is at or right of center; every left placement is mirrored.
                if (sourceScreenPoint.x < outerBubbleRect.center.x)
                {
					withEffectsFlip = true;
                }
            }
            else if (sourceOffset.y < 0)
            {
                // Middle Bottom
                m_tail.transform.localRotation = Quaternion.Euler(0, 0, 270);
                float xt = (sourceScreenPoint.x - innerBubbleRect.center.x) / (innerBubbleRect.size.x * 0.5F);
                m_tail.transform.localPosition = new Vector3((m_bubbleRectTransform.sizeDelta.x * 0.5F - cornerRadius) * Mathf.Clamp(xt, -1F, 1F),
                    -(m_bubbleRectTransform.sizeDelta.y * 0.5F - m_tailOverlap), m_tail.transform.localPosition.z);

                if (sourceScreenPoint.x >= outerBubbleRect.center.x)
                {
					withEffectsFlip = true;
                }
            }
            else
            {
                m_tail.gameObject.SetActive(false);
            }

            Vector3 scale = m_tail.transform.localScale;
			// Taking the absolute value first makes the mirror depend only on this call, not on
			// the last one.
			scale.y = Mathf.Abs(scale.y) * (withEffectsFlip ? -1 : 1);
            m_tail.transform.localScale = scale;

            if (m_tailEffects != null)
            {
                m_tailEffects.gameObject.SetActive(m_tail.gameObject.activeSelf);
                m_tailEffects.localPosition = m_tail.localPosition;
                m_tailEffects.localRotation = m_tail.localRotation;
                m_tailEffects.localScale = m_tail.localScale;
                for (int i = 0; i < m_tailShadows.Length; i++)
                {
                    // Each shadow starts from its cached distance, mirrored in y when the tail is,
                    // then rotated by the opposite of the tail's angle, with the sign reversed
                    // when mirrored. After the tail's own rotation and mirror, the shadow keeps
                    // its original direction relative to the parent.
                    Vector2 effectDistance = m_shadowEffectDistances[m_tailShadows[i]];

                    float x = effectDistance.x;
					float y = effectDistance.y * (withEffectsFlip ? -1 : 1);
                    float angle = -m_tailEffects.localEulerAngles.z * Mathf.Deg2Rad;
                    if (withEffectsFlip)
                    {
                        angle = -angle;
                    }
                    float cos = Mathf.Cos(angle);
                    float sin = Mathf.Sin(angle);
                    m_tailShadows[i].effectDistance = new Vector2(x * cos - y * sin, y * cos + x * sin);
                }
            }
        }
    }
}
