/*
 * A message dialog built on BaseDialog, with either Yes and No buttons or a single OK button.
 * Create loads a prefab from Resources, pushes it through DialogManager, and then sets Type, whose
 * setter shows only the buttons for that type. Each button handler raises its event, then confirms
 * or closes the dialog. Back or escape maps to OK or No depending on the type. Title and
 * description text go to both the legacy Text and the TextMeshPro fields, whichever are assigned,
 * and are read from the TextMeshPro field first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alvotia
{
    public class GenericDialog : BaseDialog
    {
        /// <summary>
        /// Selects which buttons SetupDialogButtons shows.
        /// </summary>
        public enum DialogType
        {
            YesNo,
            Okay,
        }

        public enum DialogResponse
        {
            Yes,
            No,
            Okay,
            Cancel,
        }

        public delegate void DialogEventHandler(IDialog dialog);

        public event DialogEventHandler OnYesSelectedEvent;
        public event DialogEventHandler OnNoSelectedEvent;
        public event DialogEventHandler OnOkSelectedEvent;
        public event DialogEventHandler OnClose;

        /// <summary>
        /// Path relative to a Resources folder, given without a file extension, as Resources.Load
        /// expects.
        /// </summary>
        private const string m_dialogPrefabPath = "Prefabs/Alvotia/Dialogs/GenericDlg";

        [SerializeField]
        protected Text m_titleTxt = null;
        [SerializeField]
        protected TMP_Text m_titleTMP = null;

        [SerializeField]
        protected Text m_descriptionTxt = null;
        [SerializeField]
        protected TMP_Text m_descriptionTMP = null;

        [SerializeField]
        protected Button m_yesBtn = null;
        [SerializeField]
        protected Button m_noBtn = null;
        [SerializeField]
        protected Button m_okBtn = null;

        private DialogType m_dialogType = DialogType.Okay;

        /// <summary>
        /// The getter prefers TextMeshPro over legacy Text. The setter writes both, so either kind
        /// of label shows the value.
        /// </summary>
        public override string Title
        {
            get
            {
                if (m_titleTMP != null) { return m_titleTMP.text; }
                if (m_titleTxt != null) { return m_titleTxt.text; }

                return string.Empty;
            }

            set
            {
                if (m_titleTxt != null)
                {
                    m_titleTxt.text = value;
                }

                if (m_titleTMP != null)
                {
                    m_titleTMP.text = value;
                }
            }
        }

        public override string Description
        {
            get
            {
                if (m_descriptionTMP != null) { return m_descriptionTMP.text; }
                if (m_descriptionTxt != null) { return m_descriptionTxt.text; }

                return string.Empty;
            }

            set
            {
                if (m_descriptionTxt != null)
                {
                    m_descriptionTxt.text = value;
                }

                if (m_descriptionTMP != null)
                {
                    m_descriptionTMP.text = value;
                }
            }
        }

        /// <summary>
        /// Assigning this property, not the field, is what refreshes the buttons. The field's Okay
        /// default alone never calls SetupDialogButtons.
        /// </summary>
        public virtual DialogType Type
        {
            get { return m_dialogType; }
            set
            {
                m_dialogType = value;
                SetupDialogButtons(m_dialogType);
            }
        }

        /// <summary>
        /// Pushes the dialog prefab and returns the dialog that PushDialog made.
        /// </summary>
        public static GenericDialog Create(DialogType dialogType, string prefabPath = m_dialogPrefabPath)
        {
            GameObject dialogObject = Resources.Load(prefabPath) as GameObject;

            // DEFAULT_LAYER is passed as both the dialog ID and the layer, so every dialog made
            // here has that same ID and is not mandatory. The "as" cast yields null when the
            // pushed dialog is not a GenericDialog.
            GenericDialog genericDialog = DialogManager.Instance.PushDialog(dialogObject, DialogManager.DEFAULT_LAYER, false, DialogManager.DEFAULT_LAYER) as GenericDialog;
            genericDialog.Type = dialogType;

            return genericDialog;
        }

        // Use this for initialization
        protected virtual void Start()
        {

        }

        /// <summary>
        /// Okay shows only the OK button. YesNo shows the Yes and No buttons, and the Yes button's
        /// parent is toggled too, so a container around it is shown or hidden along with the
        /// buttons.
        /// </summary>
        protected virtual void SetupDialogButtons(DialogType dialogType)
        {
            m_okBtn.gameObject.SetActive(dialogType == DialogType.Okay);

            m_yesBtn.transform.parent.gameObject.SetActive(dialogType == DialogType.YesNo);
            m_yesBtn.gameObject.SetActive(dialogType == DialogType.YesNo);
            m_noBtn.gameObject.SetActive(dialogType == DialogType.YesNo);
        }

        /// <summary>
        /// Called when the 'Yes' button is pressed
        /// </summary>
        public virtual void OnYesSelected()
        {
            // Listeners run before Confirm is called on the dialog.
            if (OnYesSelectedEvent != null)
            {
                OnYesSelectedEvent(this);
            }

            Confirm();
        }

        /// <summary>
        /// Called when the 'No' button is pressed
        /// </summary>
        public virtual void OnNoSelected()
        {
            if (OnNoSelectedEvent != null)
            {
                OnNoSelectedEvent(this);
            }

            // No closes rather than confirms. Because Close is overridden below, OnClose fires
            // after this as well.
            Close();
        }

        /// <summary>
        /// Called when the 'Ok' button is pressed.
        /// </summary>
        public virtual void OnOkSelected()
        {
            if (OnOkSelectedEvent != null)
            {
                OnOkSelectedEvent(this);
            }

            Confirm();
        }

        /// <summary>
        /// Call when the back/escape button has been pressed
        /// </summary>
        public virtual void OnCancelSelected()
        {
            // On an Okay dialog, back counts as OK and confirms. On a YesNo dialog, it counts as
            // No and closes.
            if (Type == DialogType.Okay)
            {
                OnOkSelected();
            }
            else
            {
                OnNoSelected();
            }
        }

        /// <summary>
        /// OnClose fires after the base close, whatever forceClose is.
        /// </summary>
        public override void Close(bool forceClose = false)
        {
            base.Close(forceClose);

            if (OnClose != null)
            {
                OnClose(this);
            }
        }
    }
}
