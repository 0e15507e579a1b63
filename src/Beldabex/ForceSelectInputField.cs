/*
 * While a named tutorial is playing and not yet complete, enabling this component starts a
 * coroutine that waits one frame, then waits until the selectable is interactable, selects it,
 * clicks it if it is a Button, and writes the default text into the input field.
 */
namespace Beldabex
{
    using System.Collections;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Alvotia.Tutorials;

    public class ForceSelectInputField : MonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Selectable m_selectable;
        [SerializeField]
        private string m_tutorialName;
        [SerializeField]
        private TMP_InputField m_inputField;
        [SerializeField]
        private string m_defaultText;

        private void OnEnable()
        {
            // All four conditions must hold; with an empty tutorial name, no manager or no
            // tutorial playing, nothing is selected.
            if (!string.IsNullOrEmpty(m_tutorialName) && TutorialManager.Instance != null && TutorialManager.Instance.isPlaying && !TutorialManager.Instance.GetTutorialComplete(m_tutorialName))
            {
                StartCoroutine(AutoSelect());
            }
        }

        private IEnumerator AutoSelect()
        {
            yield return null;

            // Wait until the selectable is interactable
            while (!m_selectable.interactable)
            {
                yield return null;
            }

            m_selectable.Select();

            if (m_selectable is Button)
            {
                (m_selectable as Button).onClick.Invoke();
            }

            if (m_inputField != null)
            {
                m_inputField.text = m_defaultText != null ? m_defaultText : string.Empty;
            }
        }
    }
}
