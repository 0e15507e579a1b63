/*
 * Listens for uncollected prestige added to the local player's flower shop data and passes the
 * amount, icon prefab, origin and target to RewardCollectionAnimator. Awake caches the player
 * before OnEnable subscribes.
 */
using Alvotia;
using UnityEngine;

namespace Beldabex
{
	public class UncollectedPrestigeAnimCtrl : MonoBehaviour
	{
		[SerializeField]
		private RewardCollectionAnimator m_rewardCollectionAnimator;
		[SerializeField]
		private Transform m_animTarget;
		public Transform animTarget { get { return m_animTarget; } }
		[SerializeField]
		private GameObject m_iconPrefab;
		private Player m_player;

		void Awake()
		{
			m_player = PlayerManager.Instance.LocalPlayer;
		}

		void OnEnable()
		{
			m_player.FlowerShopData.OnUncollectedPrestigeAdded += handleUncollectedPrestigeAdded;
		}

		void OnDisable()
		{
			if (m_player != null)
			{
				m_player.FlowerShopData.OnUncollectedPrestigeAdded -= handleUncollectedPrestigeAdded;
			}
		}

		private void handleUncollectedPrestigeAdded(int amount, GameObject origin)
		{
			// An origin under a Canvas gets a null camera, and any other origin gets Camera.main.
			var useOrthographicCamera = origin != null && origin.GetComponentInParent<Canvas>() != null;

			m_rewardCollectionAnimator.Animate(amount, m_iconPrefab, origin != null ? origin.transform : null, animTarget, useOrthographicCamera ? null : Camera.main);
		}
	}
}
