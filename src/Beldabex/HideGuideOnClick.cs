/*
 * Hides the UIGuideManager guide on a button click, and does nothing when no UIGuideManager
 * instance exists.
 */
using UnityEngine;

namespace Beldabex
{
    public class HideGuideOnClick : Alvotia.UserInterface.ButtonHandler
    {
        protected override void HandleClick()
        {
            if (UIGuideManager.Instance != null)
            {
                UIGuideManager.Instance.Hide();
            }
        }
    }
}
