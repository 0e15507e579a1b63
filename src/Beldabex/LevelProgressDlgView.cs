/*
 * Unity dialog view for level progress, loaded from a prefab through DialogManager. Its item grid
 * is filled by whatever data source is set on m_manager. It also holds an editable title.
 * OnRenamePressed swaps the label for an input field, ValidateInput filters each typed character,
 * and OnTitleEditComplete swaps the label back and raises DialogTitleChangedEvent. Once a title
 * has been edited, Close raises DialogCloseEvent with the title from before the first edit and the
 * latest title, then clears that state.
 */
using Alvotia;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class LevelProgressDlgView : StorageDetailView
    {
        #region Constants

        /// <summary>
        /// Prefix only; SetSubtitleLevel appends the level number.
        /// </summary>
        protected const string k_subTitle = "Items unlocked at next level: ";
        private const string m_dialogPrefabPath = "Prefabs/Beldabex/Dialogs/ProfileDlg";

        #endregion

        #region Variables

        /// <summary>
        /// Punctuation accepted besides letters, digits and single inner spaces.
        /// </summary>
        private const string ValidCharacters = "-'";
        /// <summary>
        /// Set by the first completed edit and cleared on Close. While it is set, m_prevTitle keeps
        /// the title from before the first edit.
        /// </summary>
        protected bool m_dirtyTitle = false;

        [SerializeField]
        private TextMeshProUGUI m_subTitle = null;
        [SerializeField]
        private TMP_Text m_titleTMP = null;
        [SerializeField]
        private TMP_InputField m_titleInputFieldTMP = null;
        [SerializeField]
        private Button m_titleInputButton = null;

        private string m_title = null;
        private string m_prevTitle = null;

        [Space(10)]
        public InfiniteScrollManager m_manager = null;
        [SerializeField]
        private RectTransform m_content = null;
        [SerializeField]
        private RectTransform m_viewPort = null;
        public RectTransform ViewPort { get { return m_viewPort; } protected set { m_viewPort = value; } }

        #endregion

        #region Delegates

        /// <summary>
        /// Both Title, expressed as: Prev Title, then Changed Title
        /// </summary>
        public delegate void TitleChanged(string prvTitle, string newTitle);
        public event TitleChanged DialogCloseEvent = null;
        public event TitleChanged DialogTitleChangedEvent = null;

        #endregion

        #region Mono

        /// <summary>
        /// Renaming is enabled only when the current player is the local one. The input field's
        /// end-edit and per-character validation hooks are registered here.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (m_titleInputButton != null)
            {
                m_titleInputButton.interactable = Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer.isLocal;
            }

            if (m_titleInputFieldTMP != null)
            {
                m_titleInputFieldTMP.onEndEdit.AddListener(OnTitleEditComplete);
                m_titleInputFieldTMP.onValidateInput += ValidateInput;
            }
        }
        protected override void Start()
        {
        }

        #endregion

        /// <summary>
        /// Pushes the prefab as a dialog. The "as" cast yields null if the pushed object is not a
        /// LevelProgressDlgView.
        /// </summary>
        public static LevelProgressDlgView Create()
        {
            LevelProgressDlgView ret = Alvotia.Singleton<DialogManager>.Instance.PushDialog(Resources.Load(m_dialogPrefabPath) as GameObject, "sneak_peek", false, "default_layer") as LevelProgressDlgView;
            return ret;
        }

        /// <summary>
        /// Null text is stored as an empty string in m_title, while the label receives the text
        /// unchanged.
        /// </summary>
        public void SetTitle(string text, bool clamp = false)
        {
            m_title = text != null ? text : string.Empty;
            if (m_titleTMP != null)
            {
                m_titleTMP.SetText(text);
            }
        }

        public void SetSubtitleLevel(int level)
        {
            if (m_subTitle != null)
            {
                m_subTitle.text = k_subTitle + level.ToString();
            }
        }

        /// <summary>
        /// The base close runs first. The dirty flag is then reset, so closing again does not
        /// repeat the notification.
        /// </summary>
        public override void Close(bool forceClose = false)
        {
            base.Close(forceClose);

            if (m_dirtyTitle && DialogCloseEvent != null)
            {
                DialogCloseEvent(m_prevTitle, m_title);
            }
            m_dirtyTitle = false;
        }

        /// <summary>
        /// Empties every slot of every InvItemView under the content rect.
        /// </summary>
        public void ClearView()
        {
            if (m_content != null)
            {
                InvItemView[] cells = m_content.GetComponentsInChildren<InvItemView>();
                foreach (InvItemView cell in cells)
                {
                    for (int i = 0; i < cell.CellCount; i++)
                    {
                        cell.ClearViewAtIndex(i);
                    }
                }
            }
        }

        /// <summary>
        /// With refreshIcons false, nothing is refreshed.
        /// </summary>
        public override void Refresh(bool refreshIcons = true)
        {
            if (refreshIcons)
            {
                m_manager.RefreshView();
            }
        }

        /// <summary>
        /// Returning '\0' drops the typed character. Spaces are refused at the start and next to
        /// another space. For example, with input "ab", a space at index 2 is accepted, but a
        /// second space at index 3 is refused because input[2] is a space. IsNumber also admits
        /// number characters that are not decimal digits, such as '½'.
        /// </summary>
        private char ValidateInput(string input, int charIndex, char addedChar)
        {
            if (Char.IsLetterOrDigit(addedChar))
            {
                return addedChar;
            }
            else if (Char.IsNumber(addedChar))
            {
                return addedChar;
            }
            else if (ValidCharacters.IndexOf(addedChar) >= 0)
            {
                return addedChar;
            }
            else if (addedChar == ' ')
            {
                if (charIndex == 0)
                {
                    // Disallow the user from typing a leading space.
                    return '\0';
                }

                if (charIndex > 0 && input[charIndex - 1] == ' ')
                {
                    // Disallow the user typing multiple whitespace characters.
                    return '\0';
                }

                if (charIndex < input.Length && input[charIndex] == ' ')
                {
                    // Disallow the user inserting a whitespace character right before another whitespace character.
                    return '\0';
                }

                return addedChar;
            }
            return '\0';
        }

        public void OnTitleEditComplete(string text)
        {
            if (m_titleInputFieldTMP != null)
            {
                m_titleInputFieldTMP.gameObject.SetActive(false);
            }

            if (m_titleTMP)
            {
                m_titleTMP.gameObject.SetActive(true);
            }

            // Only the first edit of a session records m_prevTitle.
            if (!m_dirtyTitle)
            {
                m_prevTitle = m_titleTMP.text;
            }
            if (DialogTitleChangedEvent != null)
            {
                // The label text still shows the title from before the edit, and it is passed as
                // the previous title.
                DialogTitleChangedEvent(m_titleTMP.text, text);
            }

            m_dirtyTitle = true;
            Player localPlayer = Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer;
            if (localPlayer != null)
            {
                localPlayer.ForceSave();
            }
        }

        /// <summary>
        /// Hides the label, then fills the input field with the stored title and focuses it.
        /// </summary>
        public void OnRenamePressed()
        {
            if (m_titleTMP != null)
            {
                m_titleTMP.gameObject.SetActive(false);
            }

            if (m_titleInputFieldTMP != null)
            {
                m_titleInputFieldTMP.gameObject.SetActive(true);
                m_titleInputFieldTMP.text = ((m_title != null) ? m_title : string.Empty);
                m_titleInputFieldTMP.Select();
            }
        }

        public virtual void OnConfirmPressed()
        {
            Confirm();
        }

        /// <summary>
        /// Scale is the parent's smaller side divided by the child's larger side. For example, a
        /// 100x80 parent and a 200x50 child give 80/200 = 0.4. If either rect is null, the scale
        /// stays 1. z is always 1.
        /// </summary>
        public Vector3 ScaleImage(RectTransform parent, RectTransform child)
        {
            float effectiveScale = 1; // Horizontal fit to current parent.
            if (parent != null && child != null)
            {
                Vector2 sizes = parent.sizeDelta;
                float numSize = Mathf.Min(sizes.x, sizes.y);
                sizes = child.sizeDelta;
                float denSize = Mathf.Max(sizes.x, sizes.y);
                effectiveScale = numSize / denSize;
            }

            return new Vector3(effectiveScale, effectiveScale, 1);
        }

    }
}
