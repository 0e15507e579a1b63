/*
 * A UI Graphic that clears its mesh, so it draws nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.UserInterface
{
	public class EmptyGraphic : Graphic
	{
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}
	}
}
