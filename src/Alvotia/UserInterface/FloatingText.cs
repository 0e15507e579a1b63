using UnityEngine;

namespace Alvotia.UserInterface
{
	//Must be a Monobehaviour.
	public abstract class FloatingText : MonoBehaviour
	{
		public abstract void SetText(string text);
	}
}
