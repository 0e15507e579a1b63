/*
 * A button handler that hides itself as soon as its base Awake has run.
 */
using UnityEngine;
using Alvotia.UserInterface;

namespace Beldabex
{
	public class FlowerShopBackButton : ButtonHandler
	{
		protected override void Awake()
		{
			base.Awake();

			Hide();
		}
	}
}
