/*
 * Animates a loading screen: flowers grow in and then pulse forever, while a label cycles trailing
 * dots after the current description. Show activates the object and starts ShowRoutine, which
 * launches one Scale_cr per flower and one TextExtention_cr. HideRoutine stops them all with
 * StopAllCoroutines and hides the view.
 */
using Alvotia;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Beldabex
{
    public class PrestigeLoadingView : LoadingView
    {
        [Header("Labels")]
        [SerializeField]
        private Text m_loadingTxt = null;
        [SerializeField]
        private TMP_Text m_loadingTMP = null;
        [SerializeField]
        private GameObject[] m_flowers;
        [SerializeField]
        private GameObject m_view;

        [Header("Scaling Values")]
        [SerializeField] private float m_DelayBetweenScaleTimes = 0.7f;
        [SerializeField] private float m_scalingSpeedMul = 1.0f;
        [SerializeField] private float m_scalingSizeMul = 0.5f;
        [SerializeField] private float m_scalingSizeMin = 0.5f;

        [SerializeField]
        private int m_maxDotCount = 3;
        [SerializeField]
        private float m_descUpdateDelay = 1f;
        private string m_description = "Loading";

        public override IEnumerator ShowRoutine()
        {
            m_view.SetActive(true);

            float pct = 0f;
            // pct rises by deltaTime × m_scalingSpeedMul per frame. At the default speed of 1 the
            // grow-in takes about one second; at 0.5 it would take two.
            while (pct < 1f)
            {
                for (int i = 0; i < m_flowers.Length; i++)
                {
                    // Assigning a Vector2 to localScale converts it to a Vector3 with z set to 0.
                    m_flowers[i].transform.localScale = Vector2.one * pct;
                }
                yield return null;
                pct += Time.deltaTime * m_scalingSpeedMul;
            }

            {
                for (int i = 0; i < m_flowers.Length; i++)
                {
                    // Snaps to exactly 1, since the last loop step sets a scale just below it.
                    m_flowers[i].transform.localScale = Vector2.one;
                    StartCoroutine(this.Scale_cr(m_flowers[i].transform));
                }
            }

            StartCoroutine(this.TextExtention_cr());

        }

        public override IEnumerator HideRoutine()
        {
            StopAllCoroutines();
            m_view.SetActive(false);
            yield return null;
        }

        #region Setters

        public override void SetProgress(float progress) { /*Not Used*/ }

        public override void SetTitle(string title) { /*Not Used*/ }

        public override void SetDescription(string description)
        {
            m_description = description;
        }

        #endregion

        #region Coroutines

        IEnumerator Scale_cr(Transform trans)
        {
            float t = 1f;
            while (true)
            {
                // Scale is sin²(t × speed) × sizeMul + 0.9, so with the defaults it swings between
                // 0.9 and 1.4. At the starting t of 1 it is about 1.25.
                float m = (Mathf.Pow(Mathf.Sin(t * m_scalingSpeedMul), 2) * m_scalingSizeMul) + 0.9f;

                trans.localScale = Vector3.one * (m);
                yield return null;
                t += Time.deltaTime;
            }
        }

        IEnumerator TextExtention_cr()
        {
            int count = 0;
            string d;
            while (true)
            {
                // The description is read before the wait, so a SetDescription during the wait
                // shows on the following tick.
                d = m_description;
                yield return new WaitForSeconds(m_descUpdateDelay);

                // With m_maxDotCount 3 the label shows 0, 1, 2 and 3 dots on successive ticks.
                // Then count reaches 4, resets to 0, and the label shows none again before
                // repeating.
                if (count <= m_maxDotCount)
                {
                    for (int i = 0; i < count; i++)
                    {
                        d += ".";
                    }
                }
                else
                {
                    count = 0;
                }
                count++;
                if (m_loadingTxt != null)
                {
                    m_loadingTxt.text = d;
                }
                if (m_loadingTMP != null)
                {
                    m_loadingTMP.text = d;
                }
            }

        }



        #endregion

        #region Methods

        public override void Show()
        {
            gameObject.SetActive(true);
            // StartCoroutine needs an active object, so nothing starts if a parent keeps this one
            // inactive in the hierarchy.
            if (gameObject.activeInHierarchy)
                StartCoroutine(ShowRoutine());
        }

        public override void Hide()
        {
            if (gameObject.activeInHierarchy)
                StartCoroutine(HideRoutine());
        }

        #endregion


    }
}
