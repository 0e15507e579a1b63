/*
 * A dialog built on GenericDialog that adds cancel and return header buttons, a subtitle, and
 * relabelable confirm, yes and no buttons. Each text is written to the TextMeshPro label, the
 * legacy Text label, or both, whichever the prefab assigns. Create picks a prefab by screen
 * resolution unless a path is given, pushes it through DialogManager, sets its type and can hide
 * the header buttons. SetupDialogButtons turns cancel on, and turns return on only for Okay
 * dialogs, before the base setup runs. OnReturnSelected raises this class's own event and then
 * closes the dialog.
 */
using UnityEngine;
using Alvotia;
using UnityEngine.UI;
using TMPro;
using Alvotia.ResourceManagement;

namespace Beldabex
{
	public class BeldabexGenericDialog : GenericDialog 
	{
		private const string EMPTY_STRING = "";
		private const string k_dialogPrefabPathHD = "Prefabs/Beldabex/Dialogs/BeldabexGenericDlgHD";
		private const string k_dialogPrefabPathUD = "Prefabs/Beldabex/Dialogs/BeldabexGenericDlgUD";

		[SerializeField]
		public Button m_cancelBtn;
		[SerializeField]
		public Button m_returnBtn;
		[SerializeField]
		public TMP_Text m_subTitleTMP;
		[SerializeField]
		public Text m_subTitle;
		// Optional fields
		[SerializeField]
		protected TMP_Text m_confirmButtonTextTMP;
		[SerializeField]
		protected Text m_confirmButtonText;
		[SerializeField]
		protected TMP_Text m_yesButtonTextTMP;
		[SerializeField]
		protected Text m_yesButtonText;
		[SerializeField]
		protected TMP_Text m_noButtonTextTMP;
		[SerializeField]
		protected Text m_noButtonText;

		/// <summary>
		/// Declared with new, so it hides the base event of the same name: code holding a
		/// GenericDialog reference subscribes to the base event, not this one.
		/// </summary>
		public new event DialogEventHandler OnReturnSelectedEvent;

		public void SetCancelButtonActive(bool active)
		{
			// Toggles the button's parent rather than the button itself, so anything else under
			// that parent is shown or hidden with it.
			m_cancelBtn.transform.parent.gameObject.SetActive(active);
		}

		public void SetReturnButtonActive(bool active)
		{
			m_returnBtn.transform.parent.gameObject.SetActive(active);
		}

		public void SetConfirmButtonActive(bool active)
		{
			// Both the container and the button are set, so a button left inactive on its own
			// comes back when its container is shown.
			m_okBtn.transform.parent.gameObject.SetActive(active);
			m_okBtn.gameObject.SetActive(active);
		}

		public void SetYesNoButtonsActive(bool active)
		{
			// Only the yes button's parent is toggled; the no button is switched on its own
			// object, and its parent is left as it is.
			m_yesBtn.transform.parent.gameObject.SetActive(active);
			m_yesBtn.gameObject.SetActive(active);
			m_noBtn.gameObject.SetActive(active);
		}

		public string SubTitle
		{
			set{ 
				// Either label may be left unassigned in the prefab; when both are assigned, both
				// get the same text.
				if(m_subTitleTMP != null) {
					m_subTitleTMP.text = value;
				}
				if(m_subTitle != null) {
					m_subTitle.text = value;
				}
			}
		}

		public string ConfirmButtonText
		{
			set{ 
				if (m_confirmButtonTextTMP != null) {
					m_confirmButtonTextTMP.text = value;
				}
				if (m_confirmButtonText != null) {
					m_confirmButtonText.text = value;
				}
			}
		}

		public string YesButtonText
		{
			set { 
				if (m_yesButtonTextTMP != null) {
					m_yesButtonTextTMP.text = value;
				}
				if (m_yesButtonText != null) {
					m_yesButtonText.text = value;
				}
			}
		}

		public string NoButtonText
		{
			set { 
				if (m_noButtonTextTMP != null) {
					m_noButtonTextTMP.text = value;
				}
				if (m_noButtonText != null) {
					m_noButtonText.text = value;
				}
			}
		}

		/// <summary>
		/// An empty prefabPath selects the prefab for the current resolution. Returns null when the
		/// loaded prefab's dialog is not a BeldabexGenericDialog.
		/// </summary>
		public static BeldabexGenericDialog Create(GenericDialog.DialogType dialogType, bool hideHeaderButtons = false, string id = "generic", bool mandatory = false, string prefabPath = EMPTY_STRING)
		{
			// An explicit path skips the resolution check, and every resolution other than
			// UltraDefinition falls back to the HD prefab.
			if(prefabPath == EMPTY_STRING) {
				if(ResolutionIdentifier.GetResolution() == ResolutionLevel.UltraDefinition) {
					prefabPath = k_dialogPrefabPathUD;
				} else {
					prefabPath = k_dialogPrefabPathHD;
				}
			}

			IDialog dialog = Singleton<DialogManager>.Instance.PushDialog(Resources.Load(prefabPath) as GameObject, id, mandatory, "default_layer");
			BeldabexGenericDialog ctrl = dialog as BeldabexGenericDialog;

			// PushDialog has already run by this point, so a null return still follows the push.
			if(ctrl == null) {
				return null;
			}

			ctrl.Type = dialogType;
			if(hideHeaderButtons) {
				ctrl.SetCancelButtonActive(false);
				ctrl.SetReturnButtonActive(false);
			}

			return ctrl;
		}

		protected override void SetupDialogButtons(DialogType dialogType)
		{
			SetCancelButtonActive(true);
			// Cancel is always switched on here, so it shows again if this runs after Create has
			// hidden the header buttons.
			SetReturnButtonActive(dialogType == DialogType.Okay);
			base.SetupDialogButtons(dialogType);
		}

		public override void OnYesSelected()
		{
			base.OnYesSelected();
		}

		public override void OnNoSelected()
		{
			base.OnNoSelected();
		}

		public override void OnOkSelected()
		{
			base.OnOkSelected();
		}

		public override void OnCancelSelected()
		{
			base.OnCancelSelected();
		}

		/// <summary>
		/// Handlers run before Close, while the dialog is still open, and receive this dialog as
		/// the argument.
		/// </summary>
		public virtual void OnReturnSelected()
		{
			if (OnReturnSelectedEvent != null) {
				OnReturnSelectedEvent (this);
			}

			Close();
		}	

	}
}
