using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// A widget placed next to a target in the world.
	/// </summary>
	public interface IGlobalWidget
	{
		Rect Bounds { get; }

		void SetTarget(Transform target);
	}
}
