/*
 * Shows a reward tooltip. Each slot in m_iconRoot is matched by index to an item in the data. It
 * gets the item's formatted amount in whichever text components exist at that index, and an icon
 * built from the path m_economyPathCatalog gives for the item ID, scaled to fit the slot. Slots
 * beyond the item count have their parent hidden. Clear hides every slot and empties all texts.
 */
namespace Beldabex
{
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.Cataloging;

public class ToolTipRewards :
	ToolTip
{
	[SerializeField]
	private Text[] m_valueText=null;
	[SerializeField]
	private TMP_Text[] m_valueTMP=null;
	[SerializeField]
	private Text m_title=null;
	[SerializeField]
	private TMP_Text m_titleTMP=null;

	[SerializeField]
	private Transform[] m_iconRoot=null;

	[SerializeField]
	private EconomyPathCatalog m_economyPathCatalog=null;

	public override void SetData(ToolTipData data)
	{
		// Null data is treated as a request to clear the tooltip.
		if(data == null)
		{
			Clear();
			return;
		}

		var iconCount = m_iconRoot.Length;
		for(int i = 0;i < iconCount;i++ )
		{
			var t = m_iconRoot[i];
			// Only the first child is destroyed, which assumes a slot holds at most one icon.
			// Unity's Destroy takes effect at the end of the frame.
			if(t.transform.childCount > 0)
			{
				Destroy(t.transform.GetChild(0).gameObject);
			}

			if(i < iconCount)
			{
				var itemCount = data.m_itemData.Length;
				if(i < itemCount)
				{
					m_iconRoot[i].parent.gameObject.SetActive(true);
					
					// A negative amount, for example -1, shows no number while the icon is still
					// shown.
					if(data.m_itemData[i].m_amount < 0)
					{
						// The value arrays may be shorter than m_iconRoot or contain gaps. The
						// index and null checks skip those entries.
						if(i < m_valueText.Length && m_valueText[i] != null)
						{
						m_valueText[i].text = string.Empty;
						}
						if(i < m_valueTMP.Length && m_valueTMP[i] != null)
						{
							m_valueTMP[i].text = string.Empty;
						}
					}
					else
					{
						if(i < m_valueText.Length && m_valueText[i] != null)
						{
							m_valueText[i].text = StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_amount);
						}
						if(i < m_valueTMP.Length && m_valueTMP[i] != null)
						{
							m_valueTMP[i].text = StringFormatter.Instance.GetFormattedString(data.m_itemData[i].m_amount);
						}
					}

					var obj=CreateResourceIcon(data.m_itemData[i].id);
					if(obj != null)
					{
						obj.SetParent(m_iconRoot[i]);
						obj.localPosition = Vector3.zero;
						// The icon is scaled so the child's longer side fits the slot's shorter
						// side.
						obj.localScale = ScaleImage(m_iconRoot[i] as RectTransform, obj as RectTransform);
					}
				}
				else
				{
					m_iconRoot[i].parent.gameObject.SetActive(false);
				}
			}
		}
		if(m_titleTMP != null)
		{
			m_titleTMP.text = data.m_title;
		}
		if(m_title != null)
		{
			m_title.text = data.m_title;
		}
	}

	public override void Clear ()
	{
		var iconCount = m_iconRoot.Length;
		for (int i = 0; i < iconCount; i++) 
		{
			var t = m_iconRoot [i];
			if (t.transform.childCount > 0) 
			{
				Destroy (t.transform.GetChild (0).gameObject);
			}
			if(i < iconCount)
			{
				m_iconRoot[i].parent.gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < m_valueText.Length; i++) 
		{
			if (m_valueText [i] != null) {
				m_valueText [i].text = string.Empty;
			}
		}
		for (int i = 0; i < m_valueTMP.Length; i++) 
		{
			if (m_valueTMP [i] != null) 
			{
				m_valueTMP [i].text = string.Empty;
			}
		}
		if(m_titleTMP != null)
		{
			m_titleTMP.text = string.Empty;	
		}
		if(m_title != null)
		{
			m_title.text = string.Empty;

		}

	}

	private Transform CreateResourceIcon(string id)
	{
		Transform t=null;
		
		string path=m_economyPathCatalog.GetPath(id, 0);
		// An empty or missing path yields null, and SetData then leaves the slot without an icon.
		if(!string.IsNullOrEmpty(path))
		{
			t=ResourceManager.Inventory.CreateResourceAtPath(path).transform;
		}
		
		return t;
	}
	
	private Vector3 ScaleImage(RectTransform parent,RectTransform child)
	{
		float s=1.0f;
		if(parent!=null && child!=null)
		{
			var rect=parent.sizeDelta;
			var min=Mathf.Min(rect.x,rect.y);
			rect=child.sizeDelta;
			var max=Mathf.Max(rect.x,rect.y);
			// For a 100x80 parent and a 200x160 child, the scale is 80/200 = 0.4 on x and y, with
			// z kept at 1.
			s=min/max;
		}
		return new Vector3(s,s,1.0f);
	}
}
}
