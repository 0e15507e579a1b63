/*
 * Sample cell that takes its size from its own RectTransform rect. Its index setter also shows the
 * number in an optional label.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestItemCell : InfiniteScrollCell 
{
	public Text m_label;

	public override int index
	{
		set
		{
			base.index = value;

			if(m_label)
			{
				m_label.text = value.ToString();
			}
		}
	}

	public override Rect CellSize
	{
		get
		{
			return ((RectTransform)transform).rect;
		}
	}

	void Start()
	{
	
	}

	void Update()
	{
	
	}
}
