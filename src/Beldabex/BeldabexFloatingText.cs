using Alvotia.UserInterface;
using TMPro;
using UnityEngine;

namespace Beldabex
{
  /// <summary>
  /// Inherited from FloatingText from Alvotia.
  /// </summary>
  public class BeldabexFloatingText : FloatingText
  {
    // Private and Protected Fields
    [SerializeField]
    private TextMeshProUGUI m_messageTMP = null;

    /// <summary>
    /// This guards against destroying twice, since OnDisable and OnDestroy both end up here.
    /// </summary>
    private bool m_destroyed = false;    

    // Public Methods
    public override void SetText(string text)
    {
      m_messageTMP.text = text;

      // Force scale
      RectTransform defaultText = transform.GetChild(0) as RectTransform;
      // The scale is computed from sizes that are already set, so the parent must be laid out
      // first.
      defaultText.localScale = ScaleImage(transform.parent as RectTransform, defaultText);
    }


    // Helper Methods
    private void OnDisable()
    {
      // Disabling the text also destroys its parent, so this object cannot be disabled and enabled
      // again.
      OnDestroy();
    }

    private void OnDestroy()
    {
      if (!m_destroyed)
      {
        // Destroys message instance in the player's UI
        m_destroyed = true;
        // This removes the whole message instance, of which this text is a child.
        Destroy(transform.parent.gameObject);
      }
    }

    /// <summary>
    /// Force scale
    /// </summary>
    private Vector3 ScaleImage(RectTransform parent, RectTransform child)
    {
      float scale = 1.0f;
      if (parent != null && child != null)
      {
        Vector2 pSize = parent.sizeDelta;
        float distance = Mathf.Min(pSize.x, pSize.y);
        Vector2 cSize = child.sizeDelta;
        float size = Mathf.Max(cSize.x, cSize.y);
        // The longest side of the child is fitted inside the shortest side of the parent. For
        // example, a 200x100 parent and a 50x80 child give 100/80 = 1.25. A zero-size child
        // divides by zero.
        scale = distance / size;
      }
      return new Vector3(scale, scale, 1.0f);
    }
  }
}
