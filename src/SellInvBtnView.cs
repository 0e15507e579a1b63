/*
 * Switches the sell button between its visual states: Show resets the tint and shows the items to
 * sell, Disable tints it to half colour and shows the out-of-stock label instead, and Hide
 * deactivates it.
 */
using UnityEngine;

public class SellInvBtnView : MonoBehaviour 
{
    [SerializeField]
    protected GameObject m_outOfStockLabel;

    [SerializeField]
    protected GameObject m_itemsToSell;

	public virtual void Show()
	{
        ColorizerExtensions.ResetUIColor(this.gameObject);
		this.gameObject.SetActive(true);
        m_outOfStockLabel.SetActive(false);
        m_itemsToSell.SetActive(true);
	}

    public virtual void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public virtual void Disable()
    {
        ColorizerExtensions.AddColor(this.gameObject, 0.5f,0.5f,0.5f, true);
        m_outOfStockLabel.SetActive(true);
        m_itemsToSell.SetActive(false);
    }
}
