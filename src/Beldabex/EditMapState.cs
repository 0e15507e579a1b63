/*
 * State 2 of the overworld state machine, used for placing, buying and storing map entities.
 * Entering it loads shared resources the first time, puts navigation in state 1 and hides the
 * shop. Leaving it puts navigation back in state 0. Selections, purchases, storage and shop events
 * all end in FinalizeEdit, which clears focus and destroys a focused entity still marked as
 * purchasing. m_shopWillOpen steers how an edit finishes. m_isPurchaseInProgress keeps a dialog
 * shown during a purchase from deselecting the entity.
 */
using System.Linq;
using System;
using UnityEngine;
using Alvotia;
using Alvotia.Audio;
using Alvotia.Inventory;

namespace Beldabex
{
	public class EditMapState : OverWorldState
	{
		public EditMapState() { }
		
		protected override void SetStateID()
		{
			this.StateID = 2;
		}
		
		public override void UpdateState(float deltaTime) { }
					
		/// <summary>
		/// The navigation controller, particle prefab and purchase handler are created once and
		/// reused on later entries.
		/// </summary>
		public override void OnEnter() 
		{
			if(m_navigationCtrl == null) 
			{
				m_navigationCtrl = this.GetComponent<NavigationCtrl>();
			}
			
			if(m_particleEffectPrefab == null)
			{
				m_particleEffectPrefab = Resources.Load(k_particleEffectFilePath) as GameObject;
			}
			
			// Each entry starts with no pending shop opening.
			m_shopWillOpen = false;
			
			if(m_controller != null) 
			{
				m_controller.NavCtrl.SwitchState(1);	
			
				// Gives the player's map the controller's MapCtrl only if none is set yet.
				if (Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer.Map.MapCtrl == null)
				{
					Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer.Map.MapCtrl = m_controller.MapCtrl;
				}
				
				m_controller.ToggleShopVisibility(false);
			}

			// The handler is shared across purchases, so catalogs set by a decorator in
			// OnPurchaseEntity remain for later purchases.
			if(m_purchaseHndlr == null)
			{
				m_purchaseHndlr = new MapEntityPurchaseHndlr();
				m_purchaseHndlr.MapEntityPathCatalog = Alvotia.Singleton<BeldabexResources>.Instance.MapEntityPathCatalog;
				m_purchaseHndlr.EconomyPathCatalog = Alvotia.Singleton<BeldabexResources>.Instance.EconomyPathCatalog;
			}
		}
				
		/// <summary>
		/// Undoes the navigation state 1 set in OnEnter.
		/// </summary>
		public override void OnExit() 
		{
			m_controller.NavCtrl.SwitchState(0);
		}
		
		public override void OnWorldSelected(NavigationCtrl navCtrl)
		{
			MapEditableCtrl entity = m_controller.EntityInFocus as MapEditableCtrl;
			
			// While the focused editable is being bought or moved, tapping the world does not
			// finalize it. Entity touch is disabled and navigation returns to state 0; an entity
			// that is only being moved is also deselected.
			if(entity != null && (entity.IsPurchasing || entity.IsEditingMap))
			{
				if(!entity.IsPurchasing &&
				   entity.IsEditingMap)
				{
					entity.OnDeselected();
				}
				m_controller.DisableEntityTouch();
				m_controller.NavCtrl.SwitchState(0);
			}
			else
			{
				FinalizeEdit(m_controller.EntityInFocus as MapEditableCtrl);
				base.OnWorldSelected(navCtrl);
			}
		}
		
		public override void OnWorldDeselected(NavigationCtrl navCtrl)
		{
			m_controller.EnableEntityTouch();
		}
		
		/// <summary>
		/// Acts only when an editable is focused and a different entity, or null, is selected; the
		/// old edit is finalized first.
		/// </summary>
		public override void OnEntitySelected(MapEntityCtrl entity)
		{
			if(m_controller.EntityInFocus as MapEditableCtrl != null
			   && entity != m_controller.EntityInFocus)
			{
				FinalizeEdit(m_controller.EntityInFocus as MapEditableCtrl);
				base.OnEntitySelected(entity);
			}
		}
		
		/// <summary>
		/// When a shop opening is pending, the edit's confirm result decides whether the shop is
		/// shown, instead of base handling.
		/// </summary>
		public override void OnEditMapFinished(MapEditableCtrl entity, bool didConfirm)
		{
			if(m_shopWillOpen)
			{
				if(m_controller != null)
				{
					m_controller.ToggleShopVisibility(didConfirm);	
				}
			}
			else
			{
				base.OnEditMapFinished(entity, didConfirm);
			}
		}

		/// <summary>
		/// Marks a purchase in progress until the callback runs, so dialogs shown meanwhile do not
		/// deselect the entity.
		/// </summary>
		public override void OnPurchaseEntity(MapEditableCtrl entity)
		{
			m_isPurchaseInProgress = true;
			Player player = Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer;
			if(m_purchaseHndlr != null)
			{
				PurchaseHndlrDecorator decorator = entity.GetComponent<PurchaseHndlrDecorator>();
				
				if(decorator != null)
				{
					m_purchaseHndlr.MapEntityPathCatalog = (MapEntityPathCatalog)decorator.CatalogOne;
					m_purchaseHndlr.EconomyPathCatalog = (EconomyPathCatalog)decorator.CatalogOne;
				}
				
				// The sound plays only when the player's minimum for this entity ID is zero or
				// less.
				int cnt = 0;
				player.Resources.TryGetMin(entity.EntityID, out cnt);
				bool playPurchaseSfx = cnt <= 0;
				
				// Balances are captured before the purchase; each is later divided by the cost, so
				// 500 coins for a 100-coin item logs 5, and a zero cost logs 0.
				float coinPCT = (float)player.Resources["coins"].Count;
				float gemPCT = (float)player.Resources["gems"].Count;
				m_purchaseHndlr.AttemptPurchase("shop", entity,
					delegate(PurchaseHndlr.PointOfSaleData result, ResourceSpentCtrl resource) 
					{ 
						m_isPurchaseInProgress = false;
						
						if (result.purchaseCompletion != PurchaseHndlr.PurchaseType.Failed)
						{
							FinalizePurchase(ref entity);
							if(playPurchaseSfx && m_onPurchaseSfx != null)
							{
								m_onPurchaseSfx.PlaySfx();
							}
							if(resource != null && entity != null)
							{
								resource.SetOrigin(entity.transform);
								resource.SetParent(m_controller.m_canvas);
								resource.PlayAnimation("Used");
							}

							// Gems are only divided for hard purchases; storage completions log no
							// analytics.
							coinPCT = result.cost > 0 ? coinPCT / result.cost : 0;
							if(result.purchaseCompletion == PurchaseHndlr.PurchaseType.Soft)
							{
								Singleton<BeldabexAnalytics>.Instance.LogShopSoftPurchase(result.id, result.cost, coinPCT);
							}
							else if(result.purchaseCompletion == PurchaseHndlr.PurchaseType.Suppliment)
							{
								Singleton<BeldabexAnalytics>.Instance.LogShopSupplimentPurchase(result.id, result.cost, coinPCT,
									result.supplimentCost);
							}
							else if(result.purchaseCompletion == PurchaseHndlr.PurchaseType.Hard)
							{
								gemPCT = result.cost > 0 ? gemPCT / result.cost : 0;
								Singleton<BeldabexAnalytics>.Instance.LogShopHardPurchase(result.id, result.cost, gemPCT);
							}

							// Vanity items earn XP unless placed from storage, via the vanity
							// ratio, then the xp conversion, rounded away from zero with no
							// minimum.
							if (entity.Tag == (int)BeldabexResources.BeldabexTag.Vanity 
								&& result.purchaseCompletion != PurchaseHndlr.PurchaseType.Storage)
							{
								// Award Experience
								MapEntityEntry entry = BeldabexResources.MapEntityCatalog[entity.EntityID];
								float experience = BeldabexResources.EconomyConverter.PointsToValue("vanity_purchased_ratio",
														entry.BaseScore);
								int totXp = (int)System.Math.Round(BeldabexResources.EconomyConverter.PointsToValue("xp", experience), System.MidpointRounding.AwayFromZero);
								player.Experience.IncrementExperience(totXp, entity.gameObject);
							}
						}			
					}//END ON COMPLETE PURCHASE METHOD
				);
			}
			else
			{
				FinalizePurchase(ref entity);
			}
		}
		
		/// <summary>
		/// A dialog appearing outside a purchase deselects the focused entity by selecting null.
		/// </summary>
		public override void OnDialogShownEvent(IDialog dialog)
		{
			if(!m_isPurchaseInProgress)
			{
				OnEntitySelected(null);
			}			
		}
		
		public override void OnEditableDropped(MapEditableCtrl entity)
		{
		}
		
		/// <summary>
		/// IsPurchasing is cleared before FinalizeEdit so the just-bought entity, if still focused,
		/// is kept rather than destroyed.
		/// </summary>
		private void FinalizePurchase(ref MapEditableCtrl entity)
		{
			entity.IsPurchasing = false;
			m_shopWillOpen = true;
			FinalizeEdit(m_controller.EntityInFocus as MapEditableCtrl);
			
			// The rest applies only to vanity items and only logs, in debug builds, when the ID is
			// missing from the catalogue.
			if (entity.Tag != (int)BeldabexResources.BeldabexTag.Vanity)
			{
				return;
			}

			if (!BeldabexResources.MapEntityCatalog.ContainsKey(entity.EntityID))
			{
				if (Debug.isDebugBuild)
				{
					Debug.Log("Entity ID could not be found in the MapEntity Catalogue. No experience was rewarded apon " +
									 "purchase complete.");
				}
				return;
			}	
			
		}
		
		/// <summary>
		/// Cancelling leaves IsPurchasing set, so FinalizeEdit destroys the focused unbought
		/// entity.
		/// </summary>
		public override void OnPurchaseEntityCanceled(MapEditableCtrl entity)
		{
			m_shopWillOpen = false;
			FinalizeEdit(m_controller.EntityInFocus as MapEditableCtrl);
		}
		
		/// <summary>
		/// Storing raises the stored minimum by one rather than the count, so an entry with count 3
		/// and min 0 becomes count 3 and min 1.
		/// </summary>
		public override void OnStoreEntity(MapEditableCtrl entity)
		{
			Player player = Singleton<PlayerManager>.Instance.CurrentPlayer;
			if(player != null)
			{
				if(player.Resources.Contains(entity.EntityID))
				{
					InventoryEntry<ItemData> entry = player.Resources[entity.EntityID];
					entry = new InventoryEntry<ItemData>(entry.Data, entry.Count, entry.Min + 1, entry.Max);
					player.Resources.AddEntry(entry, true, entity.gameObject);
					PlayParticleEffect(entity.gameObject.transform.position);
				}
				else
				{
					// First-time storage creates an entry with count 1, min 1 and no practical
					// maximum.
					ItemData data = new ItemData(entity.EntityID, entity.Tag);
					InventoryEntry<ItemData> entry = new InventoryEntry<ItemData>(data, 1, 1, int.MaxValue);
					player.Resources.AddEntry(entry, true, entity.gameObject);
					PlayParticleEffect(entity.gameObject.transform.position);
				}
			}
			
			// Marked dirty without the local-map check used by FinalizeEdit.
			Singleton<PlayerManager>.Instance.CurrentPlayer.MarkComponentDirty(Player.PlayerComponent.Inventory);
			// Setting IsPurchasing makes FinalizeEdit remove the entity from the map.
			entity.IsPurchasing = true;
			FinalizeEdit(entity);
		}
		
		public override void OnShopOpened(ShopCtrl shop, SubshopCtrl subshop, bool wasForced)
		{
			m_shopWillOpen = true;
			FinalizeEdit(m_controller.EntityInFocus as MapEditableCtrl);
			base.OnShopOpened(shop, subshop, wasForced);
		}
		
		/// <summary>
		/// Always clears focus. It destroys the passed entity only while it is purchasing, and
		/// marks the world dirty on the local map.
		/// </summary>
		private void FinalizeEdit(MapEditableCtrl entity)
		{
			m_controller.FocusEntity(null);
			
			if(entity !=null && entity.IsPurchasing)
			{
				m_controller.MapCtrl.DestroyMapEntity(entity);
			}
			
			if(Singleton<GameDataManager>.Instance.m_isLocalPlayerMap)
			{
				Singleton<PlayerManager>.Instance.CurrentPlayer.MarkComponentDirty(Player.PlayerComponent.World);
			}
		}
		
		/// <summary>
		/// Keeps one effect instance: the first call spawns it at the position, later calls move it
		/// and replay all its child particle systems.
		/// </summary>
		private void PlayParticleEffect(Vector3 position)
		{
			if(m_particleEffect == null)
			{
				m_particleEffect = (GameObject)Instantiate(m_particleEffectPrefab);
				m_particleEffect.transform.position = position;
			}
			else
			{
				m_particleEffect.transform.position = position;
				ParticleSystem[] particleSystems = m_particleEffect.GetComponentsInChildren<ParticleSystem>();
				foreach(ParticleSystem pSystem in particleSystems)
				{
					pSystem.Play();
				}
			}
		}
		
		#region ---INSTANCE VARIABLES---
		private const string
			k_particleEffectFilePath = "Prefabs/Beldabex/ParticleEffects/EntryPoof";
		
		[SerializeField]
		protected NavigationCtrl m_navigationCtrl;
		
		/// <summary>
		/// Set when the shop is about to open, so OnEditMapFinished toggles the shop rather than
		/// running base handling.
		/// </summary>
		private bool m_shopWillOpen;
		private MapEntityPurchaseHndlr m_purchaseHndlr;
		
		private GameObject m_particleEffectPrefab;
		private GameObject m_particleEffect;

		[SerializeField] SfxPlayer m_onPurchaseSfx;

		private bool m_isPurchaseInProgress;
		#endregion
	}
}
