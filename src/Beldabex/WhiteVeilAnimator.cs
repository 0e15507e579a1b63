/*
 * Raises VeilFullOpacityEvent with true when FireFullOpacityEvent is called; VanityGachaView
 * listens to reveal the reward and hide its dialog.
 */
using Alvotia;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class WhiteVeilAnimator : MonoBehaviour
    {
        public delegate void VeilFullOpacity(bool isFull);
        public event VeilFullOpacity VeilFullOpacityEvent;

        public void FireFullOpacityEvent()
        {
            if(VeilFullOpacityEvent != null)
            {
                VeilFullOpacityEvent(true);
            }
        }
    }
}
