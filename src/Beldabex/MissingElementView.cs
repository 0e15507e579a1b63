/*
 * Holds one swappable image under m_root plus a text label, tracking through Empty whether an
 * image is shown; ApplyImage replaces the previous image and Clear removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
using TMPro;

namespace Beldabex
{
    public class MissingElementView : MonoBehaviour
    {
        [SerializeField]
        private Transform m_root;

        [SerializeField]
        private TextMeshProUGUI m_text;

        public bool Empty { get; private set; }

        private GameObject m_currentImage;
        
        public void ApplyImage(Transform image)
        {
            // The previous image is destroyed before the new one is adopted, so the slot holds at
            // most one image.
            if (m_currentImage != null)
            {
                Destroy(m_currentImage);
            }

            if (m_root != null)
            {
                image.SetParent(m_root);
                image.localPosition = Vector3.zero;
                image.localScale = Vector3.one;

                m_currentImage = image.gameObject;
                m_currentImage.SetActive(true);

                Empty = false;
            }

            // Applied even when m_root is missing, scaling the whole view by the resolution
            // factor.
            transform.localScale = Vector3.one * Alvotia.ResourceManagement.ResolutionIdentifier.ScaleFactor;
        }

        public void SetText(string text)
        {
            if (m_text != null)
            {
                m_text.text = text;
            }
        }

        public void Clear()
        {
            Destroy(m_currentImage);
            m_text.text = string.Empty;
            Empty = true;
        }
    }
}
