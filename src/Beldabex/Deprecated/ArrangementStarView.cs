/*
 * Shows or hides one star image. Start marks the star inactive and hides it. SetStarActive changes
 * the image only when the requested state differs from IsActive, and it does nothing at all,
 * leaving IsActive unchanged, when no image is assigned.
 */
using WELRIVEX;
using Alvotia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;




using Beldabex;


namespace Beldabex.Deprecated
{
    public class ArrangementStarView : MonoBehaviour
    {
        [SerializeField]
        Image m_starImg;

        public bool IsActive { get; protected set; }
        // Use this for initialization
        void Start()
        {
            IsActive = false;
            Deactivate();
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Because IsActive starts false, a call with false before any call with true has no
        /// effect.
        /// </summary>
        public void SetStarActive(bool isActive)
        {
            if (m_starImg != null && IsActive != isActive)
            {
                IsActive = isActive;

                if (IsActive)
                {
                    Activate();
                }
                else
                {
                    Deactivate();
                }
            }
        }

        protected void Activate()
        {
            m_starImg.enabled = true;
        }

        protected void Deactivate()
        {
            m_starImg.enabled = false;
        }
    }
}
