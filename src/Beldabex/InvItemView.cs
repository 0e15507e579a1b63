/*
 * Drives one cell of an infinite scroll list that shows up to m_cellCount inventory slots side by
 * side. Each slot is an index into parallel arrays of icon roots, amount labels, glows, scalers,
 * ids and question-mark placeholders, so every serialized array must hold an entry for any index a
 * caller passes. OnViewCreated places or swaps a slot's icon, and SetViewData fills its amount and
 * optional glow. SetViewActive and ClearViewAtIndex reset a slot so the next OnViewCreated
 * installs a fresh icon.
 */
using Alvotia.ResourceManagement;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using Alvotia;
namespace Beldabex
{
public class InvItemView : InfiniteScrollCell
{
    [SerializeField] protected RectTransform[] m_iconRoot;
    protected GameObject[] m_icons;
    [SerializeField] protected TextMeshProUGUI[] m_amounts;
    [SerializeField] protected GameObject[] m_glows;
    [SerializeField] protected ScaleUI[] m_scale;
    [SerializeField] private string[] m_id;
    [SerializeField] private GameObject[] m_unknownIcon;

    [SerializeField] protected int m_cellCount;

    public override int index
    {
        get
        {
            return m_index;
        }
        set
        {
            m_index = value;
        }
    }

    public int CellCount
    {
        get
        {
            return m_cellCount;
        }
        protected set
        {
            m_cellCount = value;
        }
    }

    public override Rect CellSize
    {
        get
        {
            // Reports the cell's own RectTransform rect, so the size used for this cell follows
            // the prefab layout.
            return ((RectTransform)transform).rect;
        }
    }

    protected virtual void Awake()
    {
        // Only m_icons is created at runtime, and its length comes from m_cellCount, so
        // m_cellCount must not exceed the serialized arrays.
        m_icons = new GameObject[m_cellCount];
    }

    public void OnViewCreated(Transform icon, int index, string id = "", bool displayQM = true, bool scale2Fit = false)
    {
        if (m_icons[index] != null)
        {
            // The old icon is removed when the slot shows a different id or the id is empty, so an
            // unchanged non-empty id keeps its current icon.
            if (m_id[index] != id || id == string.Empty)
            {
                InventorySelectable scaler = m_icons[index].GetComponent<InventorySelectable>();
                if (scaler != null)
                {
                    // A pooled icon is detached and passed to Recycle together with its holder,
                    // and the slot is emptied.
                    scaler.Icon.transform.SetParent(null);
                    scaler.Icon.Recycle();
                    m_icons[index].Recycle();
                    m_icons[index] = null;
                }
                else
                {
                    Destroy(m_icons[index]);
                }
            }
        }

        if (m_iconRoot.Length > 0 && index < m_iconRoot.Length)
        {
            if (icon != null)
            {
                m_iconRoot[index].parent.gameObject.SetActive(true);
                if (m_id[index] != id || id == string.Empty)
                {
                    icon.SetParent(m_iconRoot[index]);
                    icon.localPosition = Vector3.zero;
                    icon.localScale = Vector3.one;

                    // The zero-width check keeps ScaleImage from measuring an empty icon, whose
                    // longer side could be zero.
                    if (scale2Fit)
                    {
                        RectTransform rt = icon.GetComponent<InventorySelectable>().transform as RectTransform;
                        if (rt.sizeDelta.x != 0)
                        {
                            rt.localScale = ScaleImage(m_iconRoot[index], rt);
                        }
                    }

                    m_icons[index] = icon.gameObject;
                }
            }
        }
        else
        {
            m_iconRoot[index].parent.gameObject.SetActive(false);
        }

        if (m_unknownIcon.Length > 0 && index < m_unknownIcon.Length)
        {
            m_unknownIcon[index].SetActive(displayQM);
        }

        // The id is recorded last, so the next call compares against what this call installed.
        m_id[index] = id;
    }

    public void SetViewData(string text, int index, bool isNew = false)
    {

        if (index < m_iconRoot.Length)
        {
            if (m_amounts[index] != null)
            {
                m_amounts[index].gameObject.SetActive(true);
                m_amounts[index].text = text.ToString();
            }

            if (m_iconRoot[index] != null)
                m_iconRoot[index].gameObject.SetActive(true);

            // A new item lights the glow and pulses it through the slot's ScaleUI with a range of
            // 0.4.
            if (isNew && m_glows[index] != null && m_scale != null)
            {
                m_glows[index].SetActive(true);
                Transform trans = m_glows[index].transform;
                m_scale[index].Range = 0.4f;
                m_scale[index].StartScaling(ref trans);
            }
        }
    }

    public void SetViewActive(int index, bool isActive)
    {
        // Clearing the id forces the next OnViewCreated for this slot to replace its icon.
        m_id[index] = string.Empty;
        m_iconRoot[index].parent.gameObject.SetActive(isActive);
    }

    public void ClearViewAtIndex(int index)
    {
        Destroy(m_icons[index]);
        // The chained assignment empties both the stored id and the amount label.
        m_amounts[index].text = m_id[index] = string.Empty;
        m_glows[index].SetActive(false);
    }

    /// <summary>
    /// Uniform fit scale is the parent's shorter side over the child's longer side, so the child
    /// fits without distortion; for example, a 100x80 root and a 200x50 icon give 80/200 = 0.4. A
    /// null transform leaves the scale at 1.
    /// </summary>
    public Vector3 ScaleImage(RectTransform parent, RectTransform child)
    {
        float scale = 1f;

        if (parent != null && child != null)
        {
            Vector2 parentSize = parent.sizeDelta;
            float parentScaler = Mathf.Min(parentSize.x, parentSize.y);

            Vector2 childSize = child.sizeDelta;
            float childScaler = Mathf.Max(childSize.x, childSize.y);

            scale = parentScaler / childScaler;
        }

        return new Vector3(scale, scale, 1);
    }

    public void OnItemSold(string id, int index, int amount, int sellValue)
    {
        m_amounts[index].text = amount.ToString();
    }
}
}
