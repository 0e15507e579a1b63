using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// One page indicator dot and its inactive, active and stroke images.
	/// </summary>
	public struct PageIndictor
	{
		public GameObject obj;
		public GameObject inactiveImg;
		public GameObject activeImg;
		public GameObject strokeImg;
	}
}
