/*
 * Hides the ArrowManager arrow on a button click, and does nothing when no ArrowManager instance
 * exists.
 */
using UnityEngine;

namespace Beldabex
{
    public class HideArrowOnClick : Alvotia.UserInterface.ButtonHandler
    {
        protected override void HandleClick()
        {
            if (ArrowManager.Instance != null)
            {
                ArrowManager.Instance.Hide();
            }
        }
    }
}
