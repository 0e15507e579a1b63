/*
 * Drives a cultivation widget view that shows a row of page indicators, a page button, a toast
 * icon and a background sized to the cell count. SetMaxCellCount rebuilds the indicators from a
 * template object and then calls SetActivePage(0), so SetActivePage works on the array that
 * SetMaxCellCount leaves in m_icons.
 */
using Alvotia;
using Alvotia.ResourceManagement;
using MAR;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class SeedShopWidgetView : CultivationWidgetView
    {
        protected const float k_pageIconHorizontalOffset = 6.8f;

        [SerializeField]
        protected EllipseLayoutGroup m_layoutGroup;

        [Space(10)]
        [SerializeField]
        protected GameObject m_toastIcon;

        [SerializeField]
        protected GameObject m_pageBtn;

        [SerializeField]
        protected GameObject m_pageIndicatorPrefab;

        protected PageIndictor[] m_icons;

        public GameObject PageBtn { get { return m_pageBtn; } }

        public override void SetMaxCellCount(int count, int numbOfPages = 1)
        {
            base.SetMaxCellCount(count, numbOfPages);
            // Indicators from an earlier call are destroyed before the array is replaced, so
            // repeated calls do not pile up copies.
            if (m_icons != null)
                for (int i = 0; i < m_icons.Length; i++)
                    if (m_icons[i].obj != null)
                        GameObject.Destroy(m_icons[i].obj);
            m_icons = new PageIndictor[numbOfPages];
            // Indicator objects are created only for two or more pages; with one page the new
            // array holds no indicator objects.
            if (numbOfPages > 1)
            {
                if (m_pageBtn != null)
                    m_pageBtn.SetActive(true);
                for (int i = 0; i < numbOfPages; i++)
                {
                    RectTransform prefabBounds = m_pageIndicatorPrefab.transform as RectTransform;
                    Vector3 startPos = m_pageIndicatorPrefab.transform.position;
                    GameObject indicator = (GameObject)GameObject.Instantiate(m_pageIndicatorPrefab, m_pageIndicatorPrefab.transform.parent);
                    indicator.SetActive(true);
                    PageIndictor pi = new PageIndictor();
                    pi.obj = indicator;
                    // The template must have its inactive, active and stroke images as children 0,
                    // 1 and 2, in that order.
                    pi.inactiveImg = indicator.transform.GetChild(0).gameObject;
                    pi.activeImg = indicator.transform.GetChild(1).gameObject;
                    pi.strokeImg = indicator.transform.GetChild(2).gameObject;
                    m_icons[i] = pi;
                    // Each copy is shifted right by one scaled template width per index; with
                    // width 20, scale factor 1.5 and local scale 1, page 2 sits 60 units right of
                    // the template.
                    indicator.transform.position = startPos + Vector3.right * prefabBounds.rect.width * ResolutionIdentifier.ScaleFactor * prefabBounds.localScale.x * i;
                }
            }
            // With ForceRowLength 5, a count of 6 selects the large background and a count of 5
            // keeps the default.
            if (count > m_layoutGroup.ForceRowLength)
                SetActiveBackground(Backgrounds.Large);
            else
                SetActiveBackground(Backgrounds.Default);
            SetActivePage(0);
        }

        public void SetActivePage(int index)
        {
            // Only the indicator at index is shown as active, and an index outside the range
            // leaves every indicator inactive; the stroke is shown in both cases.
            for (int i = 0; i < m_icons.Length; i++)
            {
                PageIndictor item = m_icons[i];
                if (item.obj != null)
                {
                    if (i != index)
                    {
                        item.inactiveImg.SetActive(true);
                        item.activeImg.SetActive(false);
                        item.strokeImg.SetActive(true);
                    }
                    else
                    {
                        item.inactiveImg.SetActive(false);
                        item.activeImg.SetActive(true);
                        item.strokeImg.SetActive(true);
                    }
                }
            }
        }

        public override void RefreshToastIcons(bool enabled)
        {
            if (m_toastIcon != null)
                m_toastIcon.SetActive(enabled);
        }
    }
}
