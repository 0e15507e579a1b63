/*
 * Sample data source whose items are the integers 0 to m_numItems - 1, built in Awake, so
 * NumberOfCells is zero before then. Binding a cell only sets its index, and OnResetSelected
 * rebuilds the linked scroll view.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestDataSource : DataSource 
{
	public Alvotia.InfiniteScrollManager m_scrollManager;

	public int m_numItems;

	List<int> myInts = new List<int>();

	public override int NumberOfCells
	{
		get
		{
			return myInts.Count;
		}
	}

	void Awake()
	{
		for(int i = 0; i < m_numItems; i++)
		{
			myInts.Add(i);
		}
	}

	void Update()
	{
	}

	public override void CellAtIndex(InfiniteScrollCell cell, int index)
	{
		if(cell)
		{
			cell.index = index;
		}
	}

	public void OnResetSelected()
	{
		m_scrollManager.ResetView();
		Debug.Log("OnResetSelected: Reached");
	}
}
