/*
 * Tutorial condition that reads Input.anyKey, which is true while any key or mouse button is held,
 * and flips the result by XOR with the invert flag.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTC_AnyInput : Alvotia.Tutorials.ITutorialCondition
	{
		private bool m_invert;

		public GTC_AnyInput()
		{
		}

		public GTC_AnyInput(bool invert)
		{
			m_invert = invert;
		}

		public bool Evaluate()
		{
			return m_invert ^ Input.anyKey;
		}
	}
}
