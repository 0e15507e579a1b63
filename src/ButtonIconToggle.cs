using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class toggles an enabled or disabled icon of a button based on the button's interactable state
/// </summary>
public class ButtonIconToggle : MonoBehaviour
{
  /// <summary>
  /// The button is looked up on this object or an ancestor, so the icon can sit on a child of the
  /// button.
  /// </summary>
  private Button m_button = null;
  [SerializeField]
  private GameObject m_enabledIcon = null;
  [SerializeField]
  private GameObject m_disabledIcon = null;
  private bool m_previouslyInteractable = true;

  // Use this for initialization
  void Awake ()
  {
    m_button = GetComponentInParent<Button>();
    // The icons are not set here, so their starting active state must already match the button's
    // starting state.
    m_previouslyInteractable = m_button.IsInteractable();
  }
  
  // LateUpdate is called at the end of the frame
  void LateUpdate ()
  {
    bool isInteractableNow = m_button.IsInteractable();

    // Icons are toggled only on a change, so an icon switched by other code stays as it is until
    // the button's state flips.
    if (m_previouslyInteractable == isInteractableNow)
    {
      // No need to update the icon, nothing has changed
      return; 
    }

    m_previouslyInteractable = m_button.IsInteractable();

    // Update the toggle icon based on the new interactable state
    m_enabledIcon.SetActive(isInteractableNow);
    m_disabledIcon.SetActive(!isInteractableNow);
    
  }
}
