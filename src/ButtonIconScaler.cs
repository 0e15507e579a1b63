/*
 * Each frame, eases this object's scale toward one while the nearest Button on it or its parents
 * is interactable, and toward m_disabledScale otherwise. The easing uses SmoothDamp with
 * half-second smoothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonIconScaler : MonoBehaviour
{
    private Button m_button;

    [SerializeField]
    private Vector3 m_disabledScale = Vector3.one;

    //---

    private Vector3 scaleVelocity = Vector3.zero;

    //#UNITY

    private void Awake()
    {
        m_button = GetComponentInParent<Button>();
    }

    private void LateUpdate()
    {
        var targetScale = m_button.IsInteractable() ? Vector3.one : m_disabledScale;

        transform.localScale = Vector3.SmoothDamp(transform.localScale, targetScale, ref scaleVelocity, 0.5f);
    }
}
