using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace Beldabex{
/// <summary>
/// Inventory widget view.
/// </summary>
public class InvWidgetView : MonoBehaviour
{  
    /// <summary>
    /// The max meter delta.
    /// </summary>
    protected const float m_maxMeterDelta = 0.1f;

    /// <summary>
    /// The meter range.
    /// </summary>
    [SerializeField] protected RectTransform m_meterRange;

    /// <summary>
    /// The meter.
    /// </summary>
    [SerializeField] protected Transform m_meter;


    #region Getters
    /// <summary>
    /// Gets a value indicating whether this <see cref="Beldabex.InvWidgetView"/> is showing.
    /// </summary>
    /// <value><c>true</c> if is showing; otherwise, <c>false</c>.</value>
    public bool IsShowing { get; protected set; }
    #endregion

    #region Monobehaviour
    protected virtual void Start()
    {

    }

    #endregion

    #region View methods
    // Show inventory widget in the scene
    public virtual void Show()
    {
        // The flag is set before activation so code run during activation already sees the widget
        // as showing.
        IsShowing = true;
        gameObject.SetActive(true);
    }

    // Hide inventory widget in the scene
    public virtual void Hide()
    {
        IsShowing = false;
        gameObject.SetActive(false);
    }
    #endregion

    #region Widget methods

    /// <summary>
    /// Updates the meter position.
    /// </summary>
    /// <param name="pct">Pct.</param>
    /// <param name="currentAmount">Current amount.</param>
    /// <param name="maxAmount">Max amount.</param>
    public virtual void UpdateMeterPosition(float pct, int currentAmount, int maxAmount)
    {
    }
    #endregion
}
}
