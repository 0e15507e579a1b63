/*
 * Shows or hides an order's marker in the world, enabling the check mark only when complete and
 * showing either the flower view or the arrangement view, never both.
 */
using UnityEngine;

namespace Beldabex
{
	public class OrderWorldView : MonoBehaviour
	{
		[SerializeField]
		private SpriteRenderer m_checkMark;
		[SerializeField]
		private GameObject m_flowerView;
		[SerializeField]
		private GameObject m_arrangementView;

		public void Show(bool isArrangement, bool isComplete)
		{
			gameObject.SetActive(true);
			
			m_checkMark.enabled = isComplete;

			m_flowerView.SetActive(!isArrangement);
			m_arrangementView.SetActive(isArrangement);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
