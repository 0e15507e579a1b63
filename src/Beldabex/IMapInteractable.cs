using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// A map object that a dragged tool can act on once.
	/// </summary>
	public interface IMapInteractable
	{
		void OnEditEntityOnce(string itemID, GameObject triggeredBy);
	}
}
