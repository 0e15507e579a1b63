/*
 * Displays a text tooltip with a title, description and time. Each value is written to the legacy
 * Text field and to the TextMeshPro field when those are assigned. SetData fills and shows only
 * the fields whose data is present, while Clear empties and hides all of them. Calling Clear
 * before SetData therefore resets the fields the new data leaves out.
 */
namespace Beldabex
{
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alvotia;

public class ToolTipText :
	ToolTip
{
	[SerializeField]
	private bool m_allowDebug = false;

	[Space(10)]
	[SerializeField]
	private Text m_title = null;
	[SerializeField]
	private TMP_Text m_titleTMP = null;
	[SerializeField]
	private Text m_description = null;
	[SerializeField]
	private TMP_Text m_descriptionTMP = null;
	[SerializeField]
	private Text m_time = null;
	[SerializeField]
	private TMP_Text m_timeTMP = null;

	public override void Show()
	{
		base.Show();
	}

	public override void Hide()
	{
		base.Hide();
	}

	public override void SetData(ToolTipData data)
	{
		if(data != null)
		{
			// An empty title or description leaves the matching fields exactly as they were.
			if(data.m_title != string.Empty)
			{				
				if(m_titleTMP != null)
				{
					m_titleTMP.text=data.m_title;
					m_titleTMP.gameObject.SetActive(true);
				}
				if(m_title != null)
				{
					m_title.text=data.m_title;
					m_title.gameObject.SetActive(true);
				}
			}
			if(data.m_description != string.Empty)
			{
				if(m_descriptionTMP != null)
				{
					m_descriptionTMP.text=data.m_description;
					m_descriptionTMP.gameObject.SetActive(true);
				}
				if(m_description != null)
				{
					m_description.text=data.m_description;
					m_description.gameObject.SetActive(true);
				}
			}
			if(!string.IsNullOrEmpty(data.m_time))
			{
				float t=0.0f;
				// A time that parses as a float is formatted by DateTimeHelper. Any other text,
				// such as "Ends soon", is shown as given.
				if(float.TryParse(data.m_time,out t))
				{
					if(m_timeTMP != null)
					{
						m_timeTMP.text=DateTimeHelper.GetTimeDisplayString(t,true,null);
					}
					if(m_time != null)
					{
						m_time.text=DateTimeHelper.GetTimeDisplayString(t,true,null);
					}
				}
				else
				{
					if(m_timeTMP != null)
					{
						m_timeTMP.text=data.m_time;
					}
					if(m_time != null)
					{
						m_time.text=data.m_time;
					}
				}
				if(m_timeTMP != null)
				{
					m_timeTMP.gameObject.SetActive(true);
				}
				if(m_time != null)
				{
					m_time.gameObject.SetActive(true);
				}
			}
			else if (m_time != null)
			{
				m_time.gameObject.SetActive(false);
			}
		}
	}

	public override void Clear ()
	{
		if(m_titleTMP != null)
		{
			m_titleTMP.text=string.Empty;
			m_titleTMP.gameObject.SetActive(false);
		}
		if(m_title != null)
		{
			m_title.text=string.Empty;
			m_title.gameObject.SetActive(false);
		}
		if(m_descriptionTMP != null)
		{
			m_descriptionTMP.text=string.Empty;
			m_descriptionTMP.gameObject.SetActive(false);
		}
		if(m_description != null)
		{
			m_description.text=string.Empty;
			m_description.gameObject.SetActive(false);
		}
		if(m_timeTMP != null)
		{
			m_timeTMP.text=string.Empty;
			m_timeTMP.gameObject.SetActive(false);
		}
		if(m_time != null)
		{
			m_time.text=string.Empty;
			m_time.gameObject.SetActive(false);
		}
	}
}

}
