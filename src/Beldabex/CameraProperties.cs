using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// A camera position and orthographic size, a point of a cinematic path.
	/// </summary>
	public struct CameraProperties
	{
		public Vector3 position;
		public float orthigraphicSize;
	}
}
