/*
 * Each click of the Button on this object flips the ToggleObject state for m_toggleId: off becomes
 * on, otherwise it is turned off.
 */
using Alvotia;
using UnityEngine;
using UnityEngine.UI;

public class ToggleObjectButton : MonoBehaviour
{
    [SerializeField]
    private string m_toggleId;

    private void Awake()
    {
        // Expects a Button component on the same GameObject.
        GetComponent<Button>().onClick.AddListener(HandleClick);
    }

    private void HandleClick()
    {
        if (ToggleObject.IsToggledOff(m_toggleId))
        {
            ToggleObject.ToggleOn(m_toggleId);
        }
        else
        {
            ToggleObject.ToggleOff(m_toggleId);
        }
    }
}
