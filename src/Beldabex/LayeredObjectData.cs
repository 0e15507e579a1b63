using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// World-space x and y extents of an object overlapping a butterfly, with its transform.
	/// </summary>
	public struct LayeredObjectData
	{
		public MinMax x;
		public MinMax y;
		public bool isDirty;
		public int ID;
		public Transform transform;
	}
}
