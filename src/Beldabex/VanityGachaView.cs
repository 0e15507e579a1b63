using Alvotia;
using Alvotia.Audio;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Beldabex
{
	public class VanityGachaView : BaseDialog
	{
		public enum ActivePageButtons
		{
			None,
			Left,
			Right,
			Both
		}

		protected const string k_vanityDlgFilePath = "Prefabs/Beldabex/Dialogs/VanityGachaDlg";


		// *************************************//
		//          Inspector Assigned			//
		[SerializeField]
		protected VanityItemView[] m_itemViews;
		[SerializeField]
		protected TextMeshProUGUI m_themeTxt;
		[SerializeField]
		private TextMeshProUGUI m_playerWallet;
		[SerializeField]
		private Animator m_whiteVeilAnimator;
		[SerializeField]
		private GameObject[] m_pageBtns = new GameObject[2];
		[SerializeField]
		private GameObject m_dialog;
		[SerializeField]
		private WhiteVeilAnimator m_veilAnimator;
		[SerializeField]
		private GlowAnimCtrl m_glowCtrl;
		//*************************************//
		//				Sfx					   //
		[Header("Sfx")]
		[SerializeField]
		private SfxPlayer m_onSpecialItemCollectionSfx;
		[SerializeField]
		private SfxPlayerGroup m_onDefaultCollectionSfx;

		// ************************************// 
		public delegate void VanityItem(ref VanityThemeData data);
		public event VanityItem VanityItemPurchasedEvent;


		public delegate void VanityPageChanged(ActivePageButtons direction);
		public event VanityPageChanged VanityPageChangedEvent;

		public delegate void VanityItemSelected(string lastTheme);
		public event VanityItemSelected VanityDlgCloseEvent;

		private Transform m_packageReward;
		[SerializeField]
		private Transform m_rewardRoot;
		private bool m_playAnimationOnEnable;
		private bool m_currentItemSpecial;

		// *************************************//
		//          Public Getter			   //
		public GameObject Dialog { get { return m_dialog; } }


		// *************************************//
		//          MonoBehaviour API			//
		protected void Start()
		{
			UpdateView();
			if (m_veilAnimator != null)
			{
				if (m_glowCtrl != null)
				{
					m_glowCtrl.AnimationEvent += FireCloseEvent;
				}
				m_veilAnimator.VeilFullOpacityEvent += OnWhiteVeilOpacityEvent;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (m_playAnimationOnEnable)
			{
				TriggerAnimation();
			}
		}

		public override void Close(bool forceClose = false)
		{
			if(m_dialog.activeSelf)
			{
				base.Close(forceClose);
			}else if(m_glowCtrl != null){
				m_glowCtrl.FinishGlowAnim();
				if(m_packageReward != null)
				{
					Image[] vanityItemImages = m_packageReward.GetComponentsInChildren<Image>();
					foreach(Image image in vanityItemImages)
					{
						image.raycastTarget = true;
					}
				}
			}
		}

		// *************************************//
		//          External API			   //
		public virtual void UpdateView()
		{
			Player player = PlayerManager.Instance.LocalPlayer;
			if (player.Resources.Contains("tokens"))
			{
				m_playerWallet.text = StringFormatter.Instance.GetFormattedString(player.Resources["tokens"].Count);
			}
		}

		public virtual void SetVanityPageTheme(string theme)
		{
			if (m_themeTxt != null)
			{
				m_themeTxt.text = theme;
			}
		}

		public virtual void SetActivePageBtns(ActivePageButtons active)
		{
			switch (active)
			{
				case ActivePageButtons.None:
					m_pageBtns[0].SetActive(false); // turn off back
					m_pageBtns[1].SetActive(false); // turn off forward
					break;
				case ActivePageButtons.Left:
					m_pageBtns[0].SetActive(true); // turn on back
					m_pageBtns[1].SetActive(false); // turn off forward
					break;
				case ActivePageButtons.Right:
					m_pageBtns[0].SetActive(false); // turn off back
					m_pageBtns[1].SetActive(true); // turn on forward
					break;
				case ActivePageButtons.Both:
					m_pageBtns[0].SetActive(true); // turn on back
					m_pageBtns[1].SetActive(true); // turn on forward
					break;
				default:
					break;
			}
		}

		public virtual void SetVanityItemData(ref VanityThemeData data)
		{
			for (int i=0; i < m_itemViews.Length; i++)
			{
				m_itemViews[i].SetItemData(ref data, i);
#if UNITY_EDITOR
				Debug.Log("Data at " + i + ": " + data.ToString());
#endif
				m_itemViews[i].SetListener(FirePurchasedEvent);
			}
		}

		public virtual void SetFeaturedItemAtIndex(RectTransform rect, int index)
		{
			m_itemViews[index].SetFeaturedItemIcons(rect);
		}

		public virtual void ClearVanityItemsData()
		{
			for (int i = 0; i < m_itemViews.Length; i++)
			{
				m_itemViews[i].ClearItemData(); // clear until next list is available
			}
		}

		public void PlayRewardAnimation(Transform reward, bool isSpecial = false)
		{
			reward.SetParent(m_rewardRoot);
			reward.localScale = Vector3.one;
			reward.localPosition = Vector3.zero;
			m_packageReward = reward;
			m_rewardRoot.gameObject.SetActive(false);
			m_currentItemSpecial = isSpecial;
			if (gameObject.activeSelf)
			{
				TriggerAnimation();
			}
			else {
				m_playAnimationOnEnable = true;
			}
		}

		private void TriggerAnimation()
		{
			m_whiteVeilAnimator.gameObject.SetActive(true);
            m_whiteVeilAnimator.Play("Intro");
            if (m_currentItemSpecial)
            {
                PlaySpecialCollectionSfx();
            }
            else
            {
                PlayDefaultCollectionSfx();
            }
			m_playAnimationOnEnable = false;
		}

        private void PlayDefaultCollectionSfx()
        {
            if(m_onDefaultCollectionSfx != null)
            {
                m_onDefaultCollectionSfx.PlayAllSfx();
            }
        }

        private void PlaySpecialCollectionSfx()
        {
            if(m_onSpecialItemCollectionSfx != null)
            {
                m_onSpecialItemCollectionSfx.PlaySfx();
            }
        }

		// *************************************//
		//          Event Listeners			   //
		protected virtual void OnWhiteVeilOpacityEvent(bool isFull)
		{
			if (isFull)
			{
				if (m_packageReward != null)
				{
					m_rewardRoot.gameObject.SetActive(true);
				}
				m_dialog.SetActive(false);
			}
			else {
				m_whiteVeilAnimator.gameObject.SetActive(false);
			}
		}
		// *************************************//
		//          Event Dispatchers			//
		public virtual void FireVanityPageBackEvent()
		{
			if (VanityPageChangedEvent != null)
			{
				VanityPageChangedEvent(ActivePageButtons.Left);
			}
		}

		public virtual void FireVanityPageForwardEvent()
		{
			if (VanityPageChangedEvent != null)
			{
				VanityPageChangedEvent(ActivePageButtons.Right);
			}
		}

		public virtual void FirePurchasedEvent(VanityThemeData data, int index)
		{
			data.index = index;
			if (VanityItemPurchasedEvent != null)
			{
				VanityItemPurchasedEvent(ref data);
			}
			UpdateView();
		}

		public virtual void FireCloseEvent(GlowAnimCtrl.State state)
		{
			if (state == GlowAnimCtrl.State.End)
			{
				if(VanityDlgCloseEvent != null)
				{
					VanityDlgCloseEvent(m_themeTxt.text);
				}
				Destroy(m_packageReward.gameObject);
				m_rewardRoot.gameObject.SetActive(false);
			}
		}
	}
}
