/*
 * Fills a resource tooltip with one icon and one amount label per item slot, plus a time label and
 * a title. Each label exists as both a legacy Text and a TMP_Text, and a null field of either kind
 * is skipped. Slots are matched by index between m_iconRoot, m_amount, m_amountTMP and
 * data.m_itemData. A slot beyond the item count is hidden by deactivating the parent of its icon
 * root. Icons are instantiated from one of three path catalogs, chosen by the item ID.
 */
namespace Beldabex
{
    using Alvotia;
    using Alvotia.Cataloging;
    using Alvotia.ResourceManagement;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Used to popullate a tool tip with text 
    /// </summary>
    public class ToolTipResource : ToolTip
    {
        [SerializeField] private Text m_title;
        [SerializeField] private TMP_Text m_titleTMP;
        [SerializeField] private Transform[] m_iconRoot;
        [SerializeField] private Text[] m_amount;
        [SerializeField] private TMP_Text[] m_amountTMP;
        [SerializeField] private Text m_time;
        [SerializeField] private TMP_Text m_timeTMP;

        [SerializeField] private FlowerPathCatalog m_flwrPathCat;
        [SerializeField] private ToolPathCatalog m_toolPathCat;
        [SerializeField] private EconomyPathCatalog m_ecoPathCat;

        /// <summary>
        /// Null data clears the tooltip. Otherwise every slot is rebuilt from scratch, so calling
        /// this again replaces the icons instead of stacking them.
        /// </summary>
        public override void SetData(ToolTipData data)
        {
            if (data == null)
            {
                this.Clear();
            }
            else
            {
                for (int i = 0; i < m_iconRoot.Length; i++)
                {
                    // Destroy is deferred until the end of the frame, so childCount does not
                    // change during this loop and every existing child is removed.
                    for (int j = 0; j < m_iconRoot[i].transform.childCount; j++)
                    {
                        var child = m_iconRoot[i].transform.GetChild(j).gameObject;
                        if (child != null)
                        {
                            Destroy(child);
                        }
                    }

                    if (i < m_iconRoot.Length)
                    {
                        // For example, with three icon roots and two items, slots 0 and 1 are
                        // filled and slot 2 is hidden.
                        if (i < data.m_itemData.Length)
                        {
                            m_iconRoot[i].parent.gameObject.SetActive(true);

                            int targetAmount = data.m_itemData[i].m_targetAmount;
                            // The amount is marked short when it is below the target. For example,
                            // an amount of 3 against a target of 5 gets the first colour tag, and
                            // 5 against 5 gets the second.
                            bool isIneligibleForPurchase = data.m_itemData[i].m_amount < data.m_itemData[i].m_targetAmount;
                            // A negative target blanks the amount, a positive target shows "amount
                            // /target", and a target of 0 shows "Free".
                            if (targetAmount < 0)
                            {
                                if (i < m_amountTMP.Length && m_amountTMP[i] != null) { m_amountTMP[i].text = string.Empty; }
                                if (i < m_amount.Length && m_amount[i] != null) { m_amount[i].text = string.Empty; }
                            }
                            else if (targetAmount > 0)
                            {
                                if (i < m_amountTMP.Length && m_amountTMP[i] != null)
                                {
                                    if (isIneligibleForPurchase)
                                    {
                                        m_amountTMP[i].text = "<color=#BE2020FF>" + StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_amount.ToString()) + "</color>" + " /" + StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_targetAmount);
                                    }
                                    else
                                    {
                                        m_amountTMP[i].text = "<color=#664D1AFF>" + StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_amount) + " /" + StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_targetAmount);
                                    }
                                }

                                if (i < m_amount.Length && m_amount[i] != null)
                                {
                                    if (isIneligibleForPurchase)
                                    {
                                        m_amount[i].text = "<color=#BE2020FF>" + StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_amount) + "</color>" + " /" + StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_targetAmount);
                                    }
                                    else
                                    {
                                        m_amount[i].text = "<color=#664D1AFF>" + StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_amount) + " /" + StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_targetAmount) + "</color>";
                                    }
                                }
                            }
                            else
                            {
                                // A target of exactly 0 lands here.
                                if (i < m_amountTMP.Length && m_amountTMP[i] != null)
                                {
                                    m_amountTMP[i].text = "<color=#664D1AFF>" + "Free";
                                }

                                if (i < m_amount.Length && m_amount[i] != null)
                                {
                                    m_amount[i].text = "<color=#664D1AFF>" + "Free" + "</color>";
                                }
                            }

                            // CreateResourceIcon returns null when no path is found; the slot then
                            // stays visible with its amount text but no icon.
                            Transform icon = this.CreateResourceIcon(data.m_itemData[i].id);
                            if (icon != null)
                            {
                                icon.SetParent(m_iconRoot[i]);
                                icon.localPosition = Vector3.zero;
                                icon.localScale = Vector3.one;
                            }
                        }
                        else
                        {
                            m_iconRoot[i].parent.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                float raw;
                // float.TryParse uses the current culture. A numeric string such as "90" goes
                // through DateTimeHelper.GetTimeDisplayString; any other string, such as "Soon",
                // is shown as written.
                if (float.TryParse(data.m_time, out raw))
                {
                    if (m_timeTMP != null)
                    {
                        m_timeTMP.text = DateTimeHelper.GetTimeDisplayString(raw);
                    }

                    if (m_time != null)
                    {
                        m_time.text = DateTimeHelper.GetTimeDisplayString(raw);
                    }
                }
                else
                {
                    if (m_timeTMP != null)
                    {
                        m_timeTMP.text = data.m_time;
                    }

                    if (m_time != null)
                    {
                        m_time.text = data.m_time;
                    }
                }

                if (m_titleTMP != null)
                {
                    m_titleTMP.text = data.m_title;
                }

                if (m_title != null)
                {
                    m_title.text = data.m_title;
                }
            }
        }

        /// <summary>
        /// Each slot's first child is destroyed and every slot is hidden, then the time and title
        /// labels are emptied.
        /// </summary>
        public override void Clear()
        {
            for (int i = 0; i < m_iconRoot.Length; i++)
            {
                if (m_iconRoot[i].transform.childCount > 0)
                {
                    GameObject child = m_iconRoot[i].transform.GetChild(0).gameObject;
                    Destroy(child);
                }

                if (i < m_iconRoot.Length)
                {
                    m_iconRoot[i].parent.gameObject.SetActive(false);
                }
            }

            if (m_timeTMP != null)
            {
                m_timeTMP.text = string.Empty;
            }

            if (m_time != null)
            {
                m_time.text = string.Empty;
            }
            
            if (m_titleTMP != null)
            {
                m_titleTMP.text = string.Empty;
            }
            
            if (m_title != null)
            {
                m_title.text = string.Empty;
            }
        }
    
        /// <summary>
        /// The catalog is chosen in order: a flower ID or the literal "seed" first, then a tool ID,
        /// and any other ID falls through to the economy catalog.
        /// </summary>
        private Transform CreateResourceIcon(string id)
        {
            Transform icon = null;

            if (BeldabexResources.FlowerCatalogue.ContainsKey(id) || string.CompareOrdinal(id, "seed") == 0)
            {
                string path = m_flwrPathCat.GetPath(id, FlowerPathCatalog.FlowerResourceType.Shop);
				if (path != string.Empty)
				{
					icon = ResourceManager.Inventory.CreateResourceAtPath(path).transform;
				}

                // Flower prefabs have their Animator removed, so the icon stays still in the
                // tooltip.
                Animator animator = icon != null ? icon.GetComponent<Animator>() : null;
                if (animator != null)
                {
                    Destroy(animator);
                }
            }
            else if (BeldabexResources.ToolCatalog.ContainsKey(id))
            {
                string path = m_toolPathCat.GetPath(id, ToolPathCatalog.ToolResourceType.Inventory);
				if (path != string.Empty)
				{
					icon = ResourceManager.Inventory.CreateResourceAtPath(path).transform;
				}
            }
            else
            {
                string path = m_ecoPathCat.GetPath(id, EconomyPathCatalog.EconomyResourceType.UI);
				// An empty path gives no icon, and the caller skips it.
				if (path != string.Empty)
				{
					icon = ResourceManager.Inventory.CreateResourceAtPath(path).transform;
				}
            }

            return icon;
        }

        /// <summary>
        /// Returns a uniform scale that fits the child's longest side into the parent's shortest
        /// side. For example, a 100x80 parent and a 200x50 child give 80 / 200 = 0.4, so the result
        /// is (0.4, 0.4, 1). If either is null the result is (1, 1, 1).
        /// </summary>
        private Vector3 ScaleImage(RectTransform parent, RectTransform child)
        {
            float newScale = 1;

            if (parent != null && child != null)
            {
                Vector2 checkSize = parent.sizeDelta;
                float tempScale = Mathf.Min(checkSize.x, checkSize.y);

                checkSize = child.sizeDelta;
                float childLargestSize = Mathf.Max(checkSize.x, checkSize.y);

                // A child whose sizeDelta is zero on both axes makes this a float division by
                // zero, giving infinity or NaN rather than an exception.
                newScale = tempScale / childLargestSize;
            }

            return new Vector3(newScale, newScale, 1);
        }
    }
}
