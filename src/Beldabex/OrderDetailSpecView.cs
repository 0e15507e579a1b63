/*
 * Renders one requirement row of an order: the name, the available count over the required count,
 * a completed checkmark and the item image. OrderDetailSpec is the plain data carried for each
 * row. Each setter does nothing when its serialized UI field is left unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Beldabex
{
    public class OrderDetailSpecView : MonoBehaviour
    {
        // -------- UI MEMBER VARIABLES ------------------------------------------
        [SerializeField] private Text m_name;
        [SerializeField] private TextMeshProUGUI m_available;
        [SerializeField] private TextMeshProUGUI m_required;
        [SerializeField] private Image m_checkmark;
        [SerializeField] private RectTransform m_imageRoot;

        private Image m_image;

        // --------- PUBLIC ----------------------------------------------------

        public void SetName(string name)
        {
            if (m_name != null)
            {
                m_name.text = name;
            }
        }

        public void SetCount(int available, int required)
        {
            if (m_available != null)
            {
                m_available.text = available.ToString();
                // The count is drawn in one colour while available is below required and in
                // another once it meets it; for example, 2 of 5 uses the first and 5 of 5 the
                // second.
                m_available.color = available < required ? new Color(0.749f, 0.1294f, 0.1294f) : new Color(0.3f, 0.24f, 0.039f);
            }

            if (m_required != null)
            {
                // Produces the denominator part; for example, 5 becomes "/5", shown next to the
                // available count.
                m_required.text = "/" + required.ToString();
            }
        }

        public void SetComplete(bool isComplete)
        {
            if (m_checkmark != null)
            {
                m_checkmark.enabled = isComplete;
            }
        }

        public void SetImage(GameObject image)
        {
            if(m_imageRoot != null && image != null)
            {
                // Existing children are destroyed first. Unity defers Destroy to the end of the
                // frame, so childCount does not shrink while this loop runs.
                if(m_imageRoot.childCount > 0)
                {
                    for(int i = 0; i < m_imageRoot.childCount; ++i)
                    {
                        Destroy(m_imageRoot.GetChild(i).gameObject);
                    }
                }

                m_imageRoot.localScale = Vector3.one;

                m_image = image.GetComponentInChildren<Image>();

                image.transform.SetParent(m_imageRoot);
                image.transform.localPosition = Vector3.zero;

                RectTransform transform = m_image.transform as RectTransform;
                RectTransform root = m_imageRoot.transform as RectTransform;
                // Scales the image so its width matches the root's; for example, a 200-wide image
                // under a 100-wide root gets scale 0.5. The root's own scale is reset to one
                // above, so the two scales do not compound.
                float scale = root.sizeDelta.x / transform.sizeDelta.x;
                m_image.transform.localScale = new Vector2(scale, scale);
            }
        }
    }

    /// <summary>
    /// Data for one requirement row: the item name, the ID used both to build its image and to find
    /// its flower catalogue entry, the path catalog for the image, and the required and available
    /// counts.
    /// </summary>
    public struct OrderDetailSpec
    {
        public string m_name;
        public string m_imageID;
        public Alvotia.Cataloging.ResourcePathCatalog m_pathCatalog;
        public int m_numRequired;
        public int m_numAvailable;

        public OrderDetailSpec(string name, string imageID, Alvotia.Cataloging.ResourcePathCatalog pathCatlog, int numRequired, int numAvailable)
        {
            m_name = name;
            m_imageID = imageID;
            m_pathCatalog = pathCatlog;
            m_numRequired = numRequired;
            m_numAvailable = numAvailable;
        }
    }
}
