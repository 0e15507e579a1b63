using Alvotia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Alvotia.Animation;

namespace Beldabex
{
    /// <summary>
    /// Shows one harvested flower with an optional "+amount" label and reports when the harvest
    /// animation starts and ends.
    /// </summary>
    public class UIFlowerCtrl : MonoBehaviour
    {
        #region events declaration

        public delegate void AnimatorCtrl(UIFlowerCtrl ctrl);
        public event AnimatorCtrl HarvestAnimCompleteEvent;
        public event AnimatorCtrl HarvestAnimStartEvent;

        #endregion


        #region constants

        private const string k_animationHarvest = "Harvest";
        private const string k_animationIdle = "HarvestIdle";

        #endregion

        #region public fields

        // logging
        public bool m_allowDebug;

        #endregion

        #region serialized fields

        [SerializeField]
        private TextMeshProUGUI m_amountTxt;
        [SerializeField]
        private Transform m_imageRoot;

        [SerializeField]
        private UIFlowerAnimEventDispatcher m_eventDispatcher;

        #endregion


        /// <summary>
        /// Flower UI, store in case we need to restore it...
        /// </summary>
        //
        private GameObject m_uiElement;

        /// <summary>
        /// Direction that the flower will exit at...
        /// In other words, this indicates the direction
        /// of the origin, to shatter...
        /// </summary>
        //
        public int DirectionMul { get; set; }


        /// <summary>
        /// Questionable on usage seeing as though our
        /// CenterOnOrigin script can position in x and y...
        /// </summary>
        //
        private Transform m_origin;



        /// <summary>
        /// Track coroutine
        /// </summary>
        //
        private Coroutine m_coroutine;



        /// <summary>
        /// Reference to our root so that we can bypass it
        /// as a unit shatter...
        /// </summary>
        //
        public Transform OriginRoot { get; set; }


        void Awake()
        {
            // Ensure we have a reference or explode!
            //

            if (m_eventDispatcher != null)
            {
                // Exit end maps to harvest complete and enter end to harvest started.
                m_eventDispatcher.OnFlowerExitFinished += OnHarvestAnimComplete;
                m_eventDispatcher.OnFlowerEnterFinished += OnHarvestCompleteStarted;
            }
            else
            {
                if (m_allowDebug)
                {
                    Debug.LogError("Missing reference to animation event dispatcher!");
                }
            }

            // Default -1 hides the label until an amount is set.
            SetFlowerAmtTxt();        // Hide it
        }

        /// <summary>
        /// Allows customization of amounts... won't do it OO like
        /// but because right now is the only guy to do it, I don't
        /// think it will hurt
        /// </summary>
        /// <param name="val"></param>
        //
        public void SetFlowerAmtTxt(int val = -1)
        {
            // Zero or negative hides the label: 3 shows "+3", 0 shows nothing.
            if (val > 0)
            {
                m_amountTxt.gameObject.SetActive(true);
                m_amountTxt.text = "+" + val.ToString();
            }
            else
            {
                m_amountTxt.gameObject.SetActive(false);
                m_amountTxt.text = string.Empty;
            }
        }

        /// <summary>
        /// Set up flower ui
        /// </summary>
        /// <param name="ui"></param>
        //
        public void SetFlowerUI(Transform ui)
        {
            ui.SetParent(m_imageRoot);
            ui.localScale = Vector3.one;
            ui.localPosition = Vector3.zero;

            // Store
            //
            m_uiElement = ui.gameObject;
        }

        /// <summary>
        /// Reset UI prefab, destroy, release amount txt
        /// </summary>
        //
        public void ResetUIPrefab()
        {
            if (m_uiElement != null)
            {
                // The flower UI is destroyed, not recycled, so it cannot be reused after this.
                GameObject.Destroy(m_uiElement);
            }

            SetFlowerAmtTxt();
        }

        // Set up our anim events

        public void PlayAnimTrigger()
        {
            // Throws if the dispatcher reference was not assigned; Awake only logs that case.
            m_eventDispatcher.TriggerAnimation();
        }

        public void PlayIdleAnimation()
        {
            m_eventDispatcher.PlayAnimation(k_animationIdle);
        }

        // Emit about the animation being complete
        //
        public void OnHarvestAnimComplete()
        {
            if (HarvestAnimCompleteEvent != null)
            {
                HarvestAnimCompleteEvent(this);
            }
        }

        // Once we receive our completion.. we should cease updates.
        //
        public void OnHarvestCompleteStarted()
        {
            // Stops following the origin once the harvest enters so the flower stays where it was.
            if (m_coroutine != null)
            {
                StopCoroutine(m_coroutine);
            }

            if (HarvestAnimStartEvent != null)
            {
                HarvestAnimStartEvent(this);
            }
        }

        public void CenterOnOrigin(Transform origin)
        {
            m_origin = origin;
            // Each call starts another follow loop; the handle only keeps the latest, so earlier
            // ones keep running.
            m_coroutine = StartCoroutine(CenterOnOrigin_cr());
        }

        protected IEnumerator CenterOnOrigin_cr()
        {
            // Never ends by itself; it stops only through StopCoroutine or when this object is
            // disabled.
            while (true)
            {
                transform.position = Camera.main.WorldToScreenPoint(m_origin.position);
                yield return null;
            }
        }
    }
}
