/*
 * Drives the cultivation mode of the overworld state machine: planting a dragged flower into a
 * matching-colour planter, harvesting a grown flower into the greenhouse, and clearing map
 * obstacles with a bought tool. Each action checks whether a different map entity holds focus.
 * Planting and obstacle clearing go through a purchase handler whose callback does the work when
 * the purchase succeeds. Each completed action clears focus and marks the world component dirty
 * through SaveWorld, but only on the local player's map. Releasing the mouse with nothing focused,
 * or buying an entity, switches the controller to state 1, the free-roam state.
 */
using UnityEngine;
using System.Collections.Generic;
using Alvotia;

namespace Beldabex
{
	public class CultivationState : OverWorldState
	{
		/// <summary>
		/// Resource ID the player must own for the greenhouse-full dialog to offer an Upgrade
		/// button instead of a plain Ok.
		/// </summary>
		const string m_certificateId = "greenhouse_cert";

		[SerializeField] DragAndDropCtrl m_dragAndDropCtrl;
		public GameObject m_indicator;

		private bool m_purchase = false;
		private bool m_particlesActive;

		[SerializeField] GameObject m_resourceWidgetPrefab;
		MissingResourcesCtrl m_resourceDialogCtrl;
		
		/// <summary>
		/// Cached in Start; the greenhouse-full dialog and the obstacle-tool count read this cached
		/// player rather than querying PlayerManager again.
		/// </summary>
		Player m_player;

		/// <summary>
		/// Subscribes to the static experience event; the handler is empty in this class.
		/// </summary>
		protected virtual void Start()
		{
			m_player = Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer;
			
			PlayerXpCtrl.ExpAddedEventHandler += OnExperienceAdded;
		}

		protected override void SetStateID()
		{
			this.StateID = 6;
		}
		
		public override void UpdateState(float deltaTime)
		{
			// A left-button release over empty ground, with no focused entity, drops back to free
			// roam (state 1).
			if(Input.GetMouseButtonUp(0) && m_controller != null)
			{
				if(m_controller.EntityInFocus == null)
				{
					m_controller.SwitchState(1);
				}						
			}
		}
		
		public override void OnExit()
		{
		}
		
		public override void OnEnter()
		{
			if(m_controller != null)
			{
				m_controller.ToggleShopVisibility(false);
			}
		}

		public override void OnEditEntityFinished(MapEntityCtrl entity)
		{
		}
		
		/// <summary>
		/// Only an empty planter can accept a flower, and nothing at all happens unless the planter
		/// has PlanterData and both IDs are in their catalogues.
		/// </summary>
		public override void OnFlowerPlantEvent(DragAndDestroyCtrl flower, PlanterCtrl planter)
		{
			if(planter.FlowerID == string.Empty)
			{
				PlanterData plnter = planter.gameObject.GetComponent<PlanterData>();
				if(plnter != null)
				{
					if(BeldabexResources.MapEntityCatalog.ContainsKey(plnter.m_id) && BeldabexResources.FlowerCatalogue.ContainsKey(flower.m_id))
					{
						PlanterEntry plntrEntry = BeldabexResources.MapEntityCatalog[plnter.m_id] as PlanterEntry;
						
						// The flower's colour must equal the planter entry's colour; a mismatch
						// skips the purchase and SaveWorld entirely.
						if(BeldabexResources.FlowerCatalogue[flower.m_id].Colour == plntrEntry.Colour)
						{
							FlowerPurchaseHndlr purchHndlr = new FlowerPurchaseHndlr();
							
							// A decorator on the dragged flower replaces both default catalogs
							// with its CatalogOne; otherwise the shared BeldabexResources catalogs
							// are used.
							PurchaseHndlrDecorator decorator = flower.GetComponentInChildren<PurchaseHndlrDecorator>();

							if(decorator != null)
							{
								purchHndlr.FlowerPathCatalog = (FlowerPathCatalog)decorator.CatalogOne;
								purchHndlr.EconomyPathCatalog = (EconomyPathCatalog)decorator.CatalogOne;
							}
							else
							{
								purchHndlr.FlowerPathCatalog = Alvotia.Singleton<BeldabexResources>.Instance.FlowerPathCatalog;
								purchHndlr.EconomyPathCatalog = Alvotia.Singleton<BeldabexResources>.Instance.EconomyPathCatalog;
							}

						
							// purchased is set only inside the purchase callback, so it reads true
							// below only if that callback has already run when AttemptPurchase
							// returns.
							bool purchased = false;
							bool shouldDestroy = false;
							MapEntityCtrl inFocus = m_controller.EntityInFocus;
							FlowerEntry flwrEntry = BeldabexResources.FlowerCatalogue[flower.m_id];

							// With an entity in focus, planting goes ahead only when that entity
							// is this planter; focus on any other entity leaves shouldDestroy
							// false, so the flower is kept and no purchase is attempted.
							if (inFocus != null)
							{
								if (inFocus == planter)
								{
									shouldDestroy = true;
									purchHndlr.AttemptPurchase("planting", flwrEntry.ID, flwrEntry.Tag, 
										delegate(PurchaseHndlr.PointOfSaleData result, ResourceSpentCtrl resource) 
										{
											if (result.purchaseCompletion != PurchaseHndlr.PurchaseType.Failed)
											{
												planter.PlantFlower (flwrEntry.ID, Alvotia.RestfulService.ServiceSession.ServerNow, 
													(float)BeldabexResources.FlowerCatalogue [flwrEntry.ID].GrowthTime);
												purchased = true;
												if (resource != null) 
												{
													resource.SetOrigin (planter.transform);
													resource.SetParent (m_controller.m_canvas);
													resource.PlayAnimation ("Used");
												}

												ToolTipData data = new ToolTipData ();
												// A flower with no splice data is passed a count of
												// 0, so the tooltip shows the coin row.
												int spliceCount = flwrEntry.SpliceData.Count;
												SetToolTipData (ref data, flwrEntry, spliceCount);
											}
										}
									);
					
									// Clears focus only when the callback has already reported
									// success.
									if(purchased)
									{
										m_controller.FocusEntity(null);
									}
								}
							}
							else 
							{
								// With nothing in focus, any valid planter accepts the flower.
								shouldDestroy = true;
								purchHndlr.AttemptPurchase("planting", flwrEntry.ID, flwrEntry.Tag, 
									delegate(PurchaseHndlr.PointOfSaleData result, ResourceSpentCtrl resource) 
									{
										if (result.purchaseCompletion != PurchaseHndlr.PurchaseType.Failed)
										{
											planter.PlantFlower(flwrEntry.ID, Alvotia.RestfulService.ServiceSession.ServerNow, 
												(float)BeldabexResources.FlowerCatalogue[flwrEntry.ID].GrowthTime);
											purchased = true;
											if (resource != null) 
											{
												resource.SetOrigin (planter.transform);
												resource.SetParent (m_controller.m_canvas);
												resource.PlayAnimation ("Used");
											}

											ToolTipData data = new ToolTipData ();
											int spliceCount = flwrEntry.SpliceData.Count;
											SetToolTipData (ref data, flwrEntry, spliceCount);
										}
									}
								);
							}

							// After an attempted purchase that has not reported success, the
							// dragged flower object is destroyed and any focus is cleared.
							if (shouldDestroy && !purchased)
							{
								Destroy (flower.gameObject);
								
								if (inFocus != null && m_controller != null)
								{
									m_controller.FocusEntity(null);	
								}
							}
							
							SaveWorld ();
						}
					}
				}
			}
		}

		/// <summary>
		/// Harvesting needs a planted flower. It goes ahead only when the greenhouse has a free
		/// slot and either nothing is focused or the planter itself is focused.
		/// </summary>
		public override void OnHarvestFlowersEvent(DragAndDestroyCtrl tool, PlanterCtrl planter)
		{
			if(planter.FlowerID != string.Empty)
			{
				var player = Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer;
				MapEntityCtrl inFocus = m_controller.EntityInFocus;
				bool harvest = false;
				if(inFocus != null)
				{
					if(inFocus == planter && player.Greenhouse.ItemCount < player.Greenhouse.Size)
					{
						harvest = true;
					}
				}
				else if(player.Greenhouse.ItemCount < player.Greenhouse.Size)
				{
					harvest = true;
				}

				if(harvest)
				{
					FlowerEntry flwrEntry = BeldabexResources.FlowerCatalogue[planter.FlowerID];
					// Experience is the decayed growth-time score rounded away from zero, scaled
					// by the harvExp ratio, then converted through the xp conversion.
					float xpScore = (int)System.Math.Round(BeldabexResources.GetDecayedScore(flwrEntry.GrowthTime, "flwrs", BeldabexResources.EconomyConverter), System.MidpointRounding.AwayFromZero);
					float experience = BeldabexResources.EconomyConverter.GetEconomyRatio("harvExp") * xpScore;
					experience = BeldabexResources.EconomyConverter.PointsToValue("xp", experience);
					// Rounded away from zero with a floor of 1, so a result of 0.4 still grants 1
					// XP and 2.5 grants 3.
					int totXp = Mathf.Max(1, (int)System.Math.Round(experience, System.MidpointRounding.AwayFromZero));
					player.Experience.IncrementExperience(totXp, planter.gameObject);
					player.Greenhouse.IncrementCount(planter.FlowerID, 1, planter.gameObject);
					
					m_controller.FocusEntity(null);
					planter.HarvestFlower();
					SaveWorld();
				}
				else if(player.Greenhouse.ItemCount >= player.Greenhouse.Size)
				{
					// Reached only when the greenhouse is full; a full greenhouse never harvests,
					// whatever the focus.
					BeldabexGenericDialog greenhouseFull = BeldabexGenericDialog.Create(Alvotia.GenericDialog.DialogType.YesNo, true, 
						"generic", false);

					if(greenhouseFull != null)
					{
						// Logs the size of the cached player's greenhouse, not the one queried
						// above.
						Alvotia.Singleton<BeldabexAnalytics>.Instance.LogGreenhouseFullEntered(
							(int)m_player.Greenhouse.Size);
						
						greenhouseFull.SubTitle = string.Empty;
						greenhouseFull.Description = "The Greenhouse is full!\n" +
							"Get more space by upgrading your greenhouse.";
						greenhouseFull.Title = "Greenhouse is FULL!";
						// Owning the certificate turns the confirm button into Upgrade, wired to
						// push the storage-upgrade event.
						if(m_player != null && m_player.Resources.Contains(m_certificateId))
						{
							greenhouseFull.ConfirmButtonText = "Upgrade";
							greenhouseFull.OnOkSelectedEvent += OpenGreenhouseStrgUpgrd;
						}
						else
						{
							greenhouseFull.ConfirmButtonText = "Ok";
						}
						greenhouseFull.SetCancelButtonActive(true);
						greenhouseFull.SetYesNoButtonsActive(false);
						greenhouseFull.SetConfirmButtonActive(true);
					}
					// The harvest tool is removed only in the full-greenhouse branch.
					tool.Remove ();
				}
        	}
    	}
		
		/// <summary>
		/// Cultivating is ignored while another entity holds focus. Focus on this obstacle, or no
		/// focus at all, lets the tool purchase run.
		/// </summary>
		public override void OnMapObstacleCultivateEvent(MapObstacleCtrl obstacle, DragAndDestroyCtrl tool)
		{
			if(m_controller.EntityInFocus != null && m_controller.EntityInFocus != obstacle)
			{
				return;
			}
			
			// Obstacles are bought with the tool catalog, under the Tool tag cast to int.
			new ToolPurchaseHndlr 
			{ 
				ToolPathCat = Alvotia.Singleton<BeldabexResources>.Instance.ToolPathCatalog 
			}.AttemptPurchase("obstacles", tool.m_id, (int)BeldabexResources.BeldabexTag.Tool, 
					delegate(PurchaseHndlr.PointOfSaleData result, ResourceSpentCtrl resource) 
					{
						if (result.purchaseCompletion != PurchaseHndlr.PurchaseType.Failed)
						{
							if (resource != null) 
							{
								resource.SetOrigin (obstacle.transform);
								resource.SetParent (m_controller.m_canvas);
								resource.PlayAnimation ("Used");
							}

							// The obstacle leaves the map controller's entity list first; its
							// GameObject is destroyed later by OnMapObstacleRemovedEvent once the
							// obstacle raises its removed event.
							m_controller.MapCtrl.RemoveEntity((MapEntityCtrl)obstacle);
						
							obstacle.MapObstacleRemovedEvent += OnMapObstacleRemovedEvent;
							obstacle.CultivateObstacle();
							m_controller.FocusEntity(null);
						
							int cnt = 0;
							m_player.Greenhouse.TryGetCount(tool.m_id, out cnt);
							// Only "shears" with a greenhouse count above zero stays in hand;
							// shears at 0, or any other tool, is removed.
							if(cnt <= 0 || tool.m_id != "shears")
							{
								if(tool != null && tool.gameObject != null)
								{
									tool.Remove();
								}
							}
						
							// Logs 1 as a flag when a supplement was paid and 0 otherwise, along
							// with the supplement amount.
							int suppCost = result.supplimentCost > 0 ? 1 : 0;
							Alvotia.Singleton<BeldabexAnalytics>.Instance.LogObstacleRemoved(tool.m_id,
								suppCost, result.supplimentCost);
						}
					}
				);
		}
		
		/// <summary>
		/// Finishes obstacle clearing by destroying the object and marking the world dirty.
		/// </summary>
		public virtual void OnMapObstacleRemovedEvent(MapObstacleCtrl obstacle)
		{
			Destroy(obstacle.gameObject);
			SaveWorld();
		}
		
		/// <summary>
		/// Pushes "Open_Greenhouse_Storage" through the event dispatcher; the dialog argument is
		/// not read.
		/// </summary>
		private void OpenGreenhouseStrgUpgrd(IDialog dialog)
		{
			Alvotia.EventDispatcher.EventDispatcher.PushEvent("Open_Greenhouse_Storage");	
		}
		
		/// <summary>
		/// Adds the seed subshop to the shop, recolours it to the planter's colour, then forces the
		/// shop open.
		/// </summary>
		private void OpenSeedSubShop(PlanterData data)
		{
			if(data != null)
			{
				PlanterEntry plntrEntry = BeldabexResources.MapEntityCatalog[data.m_id] as PlanterEntry;
				if(plntrEntry != null)
				{
					m_controller.Shop.AddSubshop(ShopCtrl.ShopType.Seed);
					
					var seedShop = (SeedShopCtrl)m_controller.Shop.GetSubShop (ShopCtrl.ShopType.Seed);
					// The seed shop is unloaded before its colour changes, so it reloads stock for
					// the new colour; a matching colour keeps the loaded stock.
					if(seedShop.Colour != plntrEntry.Colour)
					{
						seedShop.UnloadShop();
						seedShop.Colour = plntrEntry.Colour;
					}
					m_controller.Shop.ForceOpen();
				}
			}
		}
		
		
		private void OnExperienceAdded(GameObject origin)
		{ }
		
		/// <summary>
		/// Buying an entity from this state hands control to free roam (state 1).
		/// </summary>
		public override void OnPurchaseEntity(MapEditableCtrl entity)
		{
			m_controller.SwitchState(1);
		}
		
		/// <summary>
		/// Builds the tooltip rows and pushes them to the active tooltip, with the flower name and
		/// its growth time as a string.
		/// </summary>
		protected void SetToolTipData(ref ToolTipData data, FlowerEntry entry, int count = 1)
		{
			var player = Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer;
			
			ToolTipItemData itemData = null;

			// A count of zero or less gives one row comparing the player's coins with the flower's
			// cultivation cost.
			if (count <= 0) 
			{
				itemData = new ToolTipItemData ();
				itemData.m_amount = player.Resources["coins"].Count;
				itemData.m_targetAmount = entry.CultivationCost;
				itemData.m_title = "coins";
				itemData.id = "coins";
				data.m_itemData = new ToolTipItemData[1];
				data.m_itemData [0] = itemData;
			} 
			else 
			{
				// The row count comes from SpliceData, not from count, so two splice entries give
				// two rows, each with the player's greenhouse count of that flower against the
				// splice ratio.
				data.m_itemData = new ToolTipItemData[entry.SpliceData.Count];
				for (int i = 0; i < data.m_itemData.Length; ++i) {
					itemData = new ToolTipItemData ();
					itemData.id = entry.SpliceData [i].m_flowerID;
					int amount = 0;
					player.Greenhouse.TryGetCount (entry.SpliceData [i].m_flowerID, out amount);
					itemData.m_amount = amount;
					itemData.m_targetAmount = entry.SpliceData [i].m_ratio;
					itemData.m_title = BeldabexResources.FlowerCatalogue [entry.SpliceData [i].m_flowerID].Name;
					data.m_itemData [i] = itemData;
				}
			}
			data.m_title = entry.Name;
			data.m_time = BeldabexResources.FlowerCatalogue[entry.ID].GrowthTime.ToString();
			ToolTipManager.Instance.ActiveTip.SetData(data);
		}
		
		/// <summary>
		/// Marks the World component dirty only when both managers exist, a current player is set,
		/// and the map is the local player's; visiting another map saves nothing.
		/// </summary>
		private void SaveWorld()
		{
			if (Singleton<PlayerManager>.Instance != null)
			{
				Player player = Singleton<PlayerManager>.Instance.CurrentPlayer;
				if (player != null && Singleton<GameDataManager>.Instance != null && Alvotia.Singleton<GameDataManager>.Instance.m_isLocalPlayerMap)
				{
					player.MarkComponentDirty(Player.PlayerComponent.World);      
				}
			}
		}

		/// <summary>
		/// Unlike SaveWorld, this reads GameDataManager.Instance without checking it for null.
		/// </summary>
		private void SavePlayerProfile()
		{
			if (Singleton<GameDataManager>.Instance.m_isLocalPlayerMap)
			{
				Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer.MarkComponentDirty(Player.PlayerComponent.Profile);
			}
		}
		
		/// <summary>
		/// Same local-map condition as SavePlayerProfile, marking the Inventory component instead.
		/// </summary>
		private void SavePlayerInventory()
		{
			if (Singleton<GameDataManager>.Instance.m_isLocalPlayerMap)
			{
				Alvotia.Singleton<PlayerManager>.Instance.CurrentPlayer.MarkComponentDirty(Player.PlayerComponent.Inventory);	
			}
		}
	}
}
