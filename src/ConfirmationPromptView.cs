/*
 * Shows a confirmation message and scales its first child to fit the parent. Disabling or
 * destroying this component destroys the parent object once.
 */
using UnityEngine;
using TMPro;

public class ConfirmationPromptView : MonoBehaviour
{
    #region Inspector Variables
    [SerializeField]
    private TextMeshProUGUI m_confirmationText;
    #endregion

    #region Private Variables
    private bool m_destroyed;
    #endregion

    #region Class Functions
    public void SetText(string text)
    {
        m_confirmationText.text = text;
        // Expects the first child to be a RectTransform; its longer side is scaled to the parent's
        // shorter side.
        RectTransform imageTransform = transform.GetChild(0) as RectTransform;
        imageTransform.localScale = ScaleImage(transform.parent as RectTransform, imageTransform);
    }

    private void OnDisable()
    {
        // Disabling is treated like destruction, so hiding the prompt also tears down its parent.
        OnDestroy();
    }

    private void OnDestroy()
    {
        // The flag stops a second Destroy on the parent when OnDestroy follows OnDisable.
        if (!m_destroyed)
        {
            m_destroyed = true;
            Destroy(transform.parent.gameObject);
        }
    }

    private Vector3 ScaleImage(RectTransform parent, RectTransform child)
    {
        float 
            scale = 1f,
            parentDim, childDim;

        if (parent != null && child != null)
        {
            Vector2 dims = parent.sizeDelta;
            parentDim = Mathf.Min(dims.x, dims.y);

            dims = child.sizeDelta;
            childDim = Mathf.Max(dims.x, dims.y);

            scale = parentDim / childDim;
        }

        return new Vector3(scale, scale, 1f);
    }
    #endregion

}
