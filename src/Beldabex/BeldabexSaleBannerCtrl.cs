/*
 * Keeps a sale banner in step with the server clock by comparing EndDate with
 * ServiceSession.ServerNow every frame and whenever EndDate is set. While time remains, it
 * refreshes the view's countdown text and, if the panel is not showing, asks StoreSaleViewMngr to
 * add the banner. Once time runs out, a showing banner is handed to the manager for removal, and a
 * hidden panel that has stopped animating gets a placeholder text. OpenStore logs an analytics
 * event and opens the store front named by m_storeResourceID.
 */
using UnityEngine;
using System;
using Alvotia.Store;
using Alvotia.RestfulService;
using Alvotia;

namespace Beldabex
{
    public class BeldabexSaleBannerCtrl : MonoBehaviour
    {
        private const string k_defaultTimeText = "999h 0m";

        [SerializeField]
        private string m_storeResourceID = string.Empty;
        [SerializeField]
        private BeldabexSaleBannerView m_view;
        private DateTime m_endDate;
        /// <summary>
        /// Makes the placeholder text be written once per expiry; it is reset whenever a positive
        /// remaining time is displayed again.
        /// </summary>
        private bool m_defaultTextSet = false;

        public string ResourceID{ get; set; }

        public DateTime EndDate
        {
            get { return m_endDate; }
            set 
            {
                m_endDate = value;
                // Setting a new end date re-runs the check at once, so the text and banner state
                // change without waiting for the next frame.
                CheckTimeRemaingLength();
            }
        }
        private void Update()
        {
           CheckTimeRemaingLength();
        }

        private void CheckTimeRemaingLength()
        {
            TimeSpan remaining = EndDate - ServiceSession.ServerNow;

            if (remaining > TimeSpan.Zero)
            {
                m_view.TimeRemainingTxt = DateTimeHelper.GetTimeDisplayString(EndDate - ServiceSession.ServerNow, false, null);
                m_defaultTextSet = false;
            }

            if (m_view.AnimatedPanel.isShowing)
            {
                if (remaining <= TimeSpan.Zero)
                {
                    StoreSaleViewMngr.Instance.TryRemoveSaleBanner(ResourceID, m_view);
                }
            }
            else
            {
                if (remaining > TimeSpan.Zero)
                {
                    StoreSaleViewMngr.Instance.TryAddSaleBanner(ResourceID, m_view);
                }
                else if(m_view.AnimatedPanel.isAnimating == false && m_defaultTextSet == false)
                {
                    m_view.TimeRemainingTxt = k_defaultTimeText;
                    m_defaultTextSet = true;
                }
            }
        }

        public void OpenStore()
        {
            // An empty or missing store ID makes the button do nothing, with no analytics event.
            if (string.IsNullOrEmpty(m_storeResourceID) == false)
            {
                Singleton<BeldabexAnalytics>.Instance.LogStoreEntered(m_storeResourceID, "sale_banner", false);
                Store.Instance.OpenStoreFront(m_storeResourceID, 0f);
            }
        }
    }
}
