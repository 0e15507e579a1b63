/*
 * Flower shop cell built on the base shop item view. It adds a growth-time label, places pooled
 * resource icons into fixed slots with formatted amounts, and reports inventory through the shared
 * flower-shop amount display. Icons taken by SetResourceAmount are recycled when their slot is
 * refilled or when RemoveResourceAmount runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Alvotia;
using TMPro;
using Beldabex;
using System;

public class FlowerDataSource : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}

namespace Beldabex
{
    public class FlowerShopItemView : ShopItemView
    {
        public TMP_Text m_growthDesc;

        protected GameObject m_resourceIconB;

        public override void ResetCell()
        {
            base.ResetCell();
            DeactivateTextObject(m_growthDesc);
        }

        /// <summary>
        /// The used and max values are ignored and the base method is not called. Only the stored
        /// count is shown, with no maximum, and the resources group is hidden once anything is
        /// stored.
        /// </summary>
        public override void SetInventoryCount(int stored, int used, int max, bool forceShow = false)
        {
            if (stored > 0 && m_resourcesParent != null)
            {
                m_resourcesParent.SetActive(false);
            }

            SetFlowerShopInventoryAmount(stored, 0);
        }

        /// <summary>
        /// For each element with a positive amount and an existing icon slot, the slot's old icon
        /// is recycled and replaced, and the amount is formatted into both text arrays. The element
        /// is then parented to the slot at zero offset and scaled to fit. Skipped elements leave
        /// their slot as it was.
        /// </summary>
        public void SetResourceAmount(GameObject[] uiElements, int[] values)
        {
            if (m_resourcesParent != null)
                m_resourcesParent.SetActive(true);

            for (int i = 0; i < uiElements.Length; i++)
            {
                float value = i < values.Length && i > 0 ? values[i] : 0;
                if (value <= 0 || i >= m_resourceIcon.Count)
                    continue;

                string resourceAmount = StringFormatter.Instance.GetFormattedString<float>(value);

                if (value > 0)
                    m_resourceIconParent[i].parent.gameObject.SetActive(true);

                if (m_resourceIcon[i] != null)
                {
                    m_resourceIcon[i].Recycle();
                }

                m_resourceIcon[i] = uiElements[i];

                if (m_resourceAmountTMP.Length > 0)
                    m_resourceAmountTMP[i].text = resourceAmount;
                if (m_resourceAmountText.Length > 0)
                    m_resourceAmountText[i].text = resourceAmount;

                uiElements[i].transform.SetParent(m_resourceIconParent[i]);
                uiElements[i].transform.localPosition = Vector3.zero;
                uiElements[i].transform.localScale = ScaleImage(m_resourceIconParent[i], uiElements[i].transform as RectTransform) ;
            }
        }

        public void RemoveResourceAmount()
        {
            foreach(GameObject resource in m_resourceIcon)
            {
                resource.Recycle();
            }

            m_resourceIcon.Clear();

            for (int i = 0; i < m_resourceAmountTMP.Length; ++i)
                m_resourceAmountTMP[i].text = string.Empty;
            for (int i = 0; i < m_resourceAmountText.Length; ++i)
                m_resourceAmountText[i].text = string.Empty;
        }

        /// <summary>
        /// Only the Hours and Minutes parts are printed, so seconds are dropped. For example, 5400
        /// seconds gives "1h 30m".
        /// </summary>
        public virtual void SetGrowthTime(float time)
        {
            m_growthDesc.gameObject.SetActive(true);

            TimeSpan displayTime = TimeSpan.FromSeconds(time);
            m_growthDesc.text = string.Concat(displayTime.Hours, "h ", displayTime.Minutes, "m");
        }
    }
}
