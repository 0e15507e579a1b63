/*
 * Serves as the view for the rate-me dialog. Each button closes or confirms through BaseDialog,
 * fires Confirm, Cancel or Retain, and logs analytics with the button label. RateMeCtrl turns
 * these into rated, never or later. LaterOptionActive shows or hides the Later button and does
 * nothing when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Alvotia;

namespace Beldabex
{
    public class RateMeView : BaseDialog
    {
        [SerializeField] private Button m_laterBtn;

        public bool LaterOptionActive
        {
            set
            {
                if (m_laterBtn != null)
                {
                    m_laterBtn.gameObject.SetActive(value);
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public void OnYesPressed()
        {
            Confirm();
            FireDialogButtonEvent(DialogResult.Confirm);
            BeldabexAnalytics.Instance.LogRateMeDlgClosed("Yes");
        }

        public void OnNoPressed()
        {
            Close();
            FireDialogButtonEvent(DialogResult.Cancel);
            BeldabexAnalytics.Instance.LogRateMeDlgClosed("No");
        }

        public void OnLaterPressed()
        {
            Close();
            FireDialogButtonEvent(DialogResult.Retain);
            BeldabexAnalytics.Instance.LogRateMeDlgClosed("Later");
        }
    }
}
