using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	/// <summary>
	/// A settings tab: its key, its page and the image of the button that opens it.
	/// </summary>
	[System.Serializable]
	public class PageLayout
	{
		public string ID;
		public GameObject page;
		public Image buttonImg;
	}
}
