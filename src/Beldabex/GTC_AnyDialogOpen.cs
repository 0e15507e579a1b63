/*
 * Tutorial condition that is true while any active GameObject carries the Dialog tag, and the
 * invert flag flips the result by XOR.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTC_AnyDialogOpen : Alvotia.Tutorials.ITutorialCondition
	{
		public const string k_dialogTag = "Dialog";

		private readonly bool m_invert;

		public GTC_AnyDialogOpen()
		{
			m_invert = false;
		}

		public GTC_AnyDialogOpen(bool invert)
		{
			m_invert = invert;
		}

		public bool Evaluate()
		{
			return m_invert ^ (GameObject.FindGameObjectWithTag(k_dialogTag) != null);
		}
	}
}
