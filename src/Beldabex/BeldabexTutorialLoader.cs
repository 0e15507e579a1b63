/*
 * Builds tutorial conditions, event listeners and actions from SimpleJSON nodes. It reads a name
 * key and hands the node to a matching static factory, which pulls out its own optional fields.
 * CreateCondition first checks for the or-operator key and, if it is present, recurses into each
 * array element to fill an OrCondition; otherwise it dispatches on the name. CreateAction
 * dispatches on the name alone, and CreateEventListener only checks that a name is present. An
 * unrecognised or missing name is written to Unity's error log and yields null, so callers and the
 * or-branch must handle null. Most factories follow one pattern: copy the node's keys into a list,
 * read each optional key only when present, fall back to a fixed default otherwise, and pass the
 * negation of the 'value' flag to condition constructors.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using Alvotia.Parsing;
using Alvotia.Tutorials;

namespace Beldabex
{
	/// <summary>
	/// Overrides the three factory entry points of TutorialLoader. The key constants k_or, k_name,
	/// k_value and k_target are not declared in this class, so they come from the base loader.
	/// </summary>
	public class BeldabexTutorialLoader : TutorialLoader
	{
		/// <summary>
		/// The shared loader handed out by Get. It stays null until the first Get call creates it.
		/// </summary>
		private static BeldabexTutorialLoader _instance;

		/// <summary>
		/// The constructor is public, so instances other than the one Get returns can exist. They
		/// share nothing, because this class's only field is the static _instance.
		/// </summary>
		public BeldabexTutorialLoader() {}

		/// <summary>
		/// Creates the shared loader on the first call and returns that same object on every later
		/// call.
		/// </summary>
		public static BeldabexTutorialLoader Get()
		{
			if (_instance == null)
			{
				_instance = new BeldabexTutorialLoader();
			}

			return _instance;
		}

		/// <summary>
		/// Turns one condition node into an ITutorialCondition, or null when the node carries
		/// neither the or-operator key nor a usable name.
		/// </summary>
		public override ITutorialCondition CreateCondition(JSONNode conditionJSON)
		{
			// The keys are copied into a List so that Contains can test whether a key is present.
			// Reading an absent key directly would not reveal that it was missing.
			var keys = new List<string>(conditionJSON.Keys);

		  // Handle operator types

			if (keys.Contains(k_or))
			{
				var orCondition = new OrCondition();

				// Each element of the or-array is itself a full condition node. It may be another
				// OR, which the recursive call below handles to any depth.
				var conditions = conditionJSON[k_or].AsArray;

				for (int i = 0; i < conditions.Count; i++)
				{
					// A child that fails to build comes back as null (its error is already logged)
					// and is skipped. An OR whose children all fail, or whose array is empty, is
					// still returned, but with no conditions in it.
					var condition = CreateCondition(conditions[i]);

					if (condition != null)
					{
						orCondition.conditions.Add(condition);
					}
				}

				return orCondition;
			}

		  	// Handle condition types

		  	if (keys.Contains(k_name))
			{
				// Condition names are matched below with a C# string switch, which is exact and
				// case-sensitive. For example, "tutorialcomplete" falls through to the default
				// branch.
				var conditionName = (string) conditionJSON[k_name];
				
	  			// Each case forwards the whole node to its factory, which reads the keys it needs.
	  			// Adding a condition type means adding both a case here and a factory further
	  			// down.
	  			switch (conditionName)
				{
					case "TutorialComplete": 					return Create_TutorialCompleteCondition(conditionJSON);
					case "TutorialRunning": 					return Create_TutorialRunningCondition(conditionJSON);
					case "AllOtherTutorialsComplete":			return Create_AllOtherTutorialsCompleteCondition(conditionJSON);
					case "AllPreviousTutorialsComplete":		return Create_AllPreviousTutorialsCompleteCondition(conditionJSON);
					case "PlayerLevel": 						return Create_PlayerLevelCondition(conditionJSON);
					case "ArrangementFlowerCount":				return Create_ArrangementFlowerCountCondition(conditionJSON);
					case "ArrangementCustomizeMode":			return Create_ArrangementCustomizeModeCondition(conditionJSON);
					case "ArrangementBuildMode":				return Create_ArrangementBuildModeCondition(conditionJSON);
					case "ArrangementDisplayStandsShowing":		return Create_ArrangementDisplayStandsShowing(conditionJSON);
					case "DisplayStandsPurchased":				return Create_DisplayStandsPurchased(conditionJSON);
					case "SceneLoaded": 						return Create_SceneLoadedCondition(conditionJSON);
					case "AnyInput": 							return Create_AnyInputCondition(conditionJSON);
					case "Planting":							return Create_PlantingCondition(conditionJSON);
					case "UsingTool":							return Create_UsingToolCondition(conditionJSON);
					case "TargetActive": 						return Create_TargetActiveCondition(conditionJSON);
					case "TargetExists": 						return Create_TargetExistsCondition(conditionJSON);
					case "RecipePurchased": 					return Create_RecipePurchasedCondition(conditionJSON);
					case "UncollectedRewards": 					return Create_UncollectedRewardsCondition(conditionJSON);
					case "ResourcesContains": 					return Create_ResourcesContainsCondition(conditionJSON);
					case "GreenhouseContains": 					return Create_GreenhouseContainsCondition(conditionJSON);
					case "DecorInventoryContains": 				return Create_DecorInventoryContainsCondition(conditionJSON);
					case "InventoryContains": 					return Create_InventoryContainsCondition(conditionJSON);
					case "ResourceCount": 						return Create_ResourceCountCondition(conditionJSON);
					case "GreenhouseCount": 					return Create_GreenhouseCountCondition(conditionJSON);
					case "DecorInventoryCount": 				return Create_DecorInventoryCountCondition(conditionJSON);
					case "InventoryCount": 						return Create_InventoryCountCondition(conditionJSON);
					case "ShopOpen": 							return Create_ShopOpenCondition(conditionJSON);
					case "SubshopOpen": 						return Create_SubshopOpenCondition(conditionJSON);
					case "AnyDialogOpen": 						return Create_AnyDialogOpenCondition(conditionJSON);
					case "PanelShowing": 						return Create_PanelShowing(conditionJSON);
                    case "SeedShopWidgetOpen": 					return Create_SeedShopWidgetOpenCondition(conditionJSON);
                    case "CultivationWidgetOpen": 				return Create_CultivationWidgetOpenCondition(conditionJSON);
					case "ConfirmWidgetOpen":					return Create_ConfirmWidgetOpenCondition(conditionJSON);
					case "GrowthWidgetOpen":					return Create_GrowthWidgetOpenCondition(conditionJSON);
					case "UnharvestedFlowers":					return Create_UnharvestedFlowersCondition(conditionJSON);
					case "PlantedFlowers":						return Create_PlantedFlowersCondition(conditionJSON);
					case "PurchasedPlanters":					return Create_PurchasedPlantersCondition(conditionJSON);
					case "UnpurchasedPlanters":					return Create_UnpurchasedPlantersCondition(conditionJSON);
					case "OrderBoardOpen":						return Create_OrderBoardOpenCondition(conditionJSON);
					case "OrderSelected":						return Create_OrderSelectedCondition(conditionJSON);
					case "OrderCount":							return Create_OrderCountCondition(conditionJSON);
					case "DecorShipmentCount":					return Create_DecorShipmentCountCondition(conditionJSON);
					case "CameraZoom":							return Create_CameraZoomCondition(conditionJSON);
					case "CameraPosition":						return Create_CameraPositionCondition(conditionJSON);
				  
					// A name with no case is logged with the offending text and produces null.
					// Inside an OR, that child is simply dropped.
					default:
						UnityEngine.Debug.LogError("Unable to create a TutorialCondition because the name is invalid: " + conditionName);
						return null;
				}
			}
			else
			{
		  		// Reached when the node has neither the or-operator key nor a name key.
		  		UnityEngine.Debug.LogError("Unable to create a TutorialCondition because no name was found.");
				return null;
			}
		}

		/// <summary>
		/// Only checks that a non-empty event name exists. All other listener fields are read by
		/// Create_BeldabexTutorialEventListener.
		/// </summary>
		public override ITutorialEventListener CreateEventListener(JSONNode eventListenerJSON)
		{
			// String.Empty is passed as the fallback, and the result is tested for null or empty
			// just below.
			var eventName = JsonUtil.ValidateString((string) eventListenerJSON[k_name], String.Empty);

			if (!string.IsNullOrEmpty(eventName))
			{
				// The factory reads the name a second time from the same node, so this check and
				// the constructed listener agree on it.
				return Create_BeldabexTutorialEventListener(eventListenerJSON);
			}
			else
			{
				UnityEngine.Debug.LogError("Unable to create a TutorialEventListener because an event name was not found.");
				return null;
			}
		}

		/// <summary>
		/// Maps an action node to an ITutorialAction by its name. There is no operator handling and
		/// no separate check for a missing name key; any name without a case, whatever its source,
		/// ends in the logged null below.
		/// </summary>
		public override ITutorialAction CreateAction(JSONNode actionJSON)
		{
			// This is cast straight from the node, without the ValidateString step that the
			// listener path applies.
			var actionName = (string) actionJSON[k_name];

			// The cases are grouped by area, and each group's factories appear in the Actions
			// section below in a similar order.
			switch (actionName)
			{
				// Arrows
				case "ShowArrow": 								return Create_ShowArrowAction(actionJSON);
				case "ShowDragArrow": 							return Create_ShowDragArrowAction(actionJSON);
				case "HideArrow": 								return Create_HideArrowAction(actionJSON);
	            case "ShowArrangementFlowerArrow":				return Create_ShowArrangementFlowerArrowAction(actionJSON);
	            case "ShowHarvestArrow":						return Create_ShowHarvestArrowAction(actionJSON);
				case "ShowPlantingArrow":						return Create_ShowPlantingArrowAction(actionJSON);
				case "ShowPurchaseRecipeArrow":					return Create_ShowPurchaseRecipeArrowAction(actionJSON);
				case "ShowGrowthSpeedUpArrow":					return Create_ShowGrowthSpeedUpArrowAction(actionJSON);
	            case "ShowArrangementSpeedUpArrow":				return Create_ShowArrangementSpeedUpArrowAction(actionJSON);
				case "ShowArrangementOrderArrow":				return Create_ShowArrangementOrderArrowAction(actionJSON);
				case "ShowShopTabArrow":						return Create_ShowShopTabArrowAction(actionJSON);
				case "ShowLayoutArrow":							return Create_ShowLayoutArrowAction(actionJSON);

				// UI Guide
				case "ShowUIGuide":								return Create_ShowUIGuideAction(actionJSON);
				case "UpdateUIGuideText":						return Create_UpdateUIGuideTextAction(actionJSON);
				case "HideUIGuide":								return Create_HideUIGuideAction(actionJSON);

				// World Guide
				case "ShowWorldGuide":							return Create_ShowWorldGuideAction(actionJSON);
				case "UpdateWorldGuideText":					return Create_UpdateWorldGuideTextAction(actionJSON);
				case "HideWorldGuide":							return Create_HideWorldGuideAction(actionJSON);

				// Camera
				case "DisableCameraFocus": 						return Create_DisableCameraFocusAction(actionJSON);
				case "EnableCameraFocus": 						return Create_EnableCameraFocusAction(actionJSON);
				case "FocusCamera":								return Create_FocusCameraAction(actionJSON);
				case "MoveCamera":								return Create_MoveCameraAction(actionJSON);
				
				// Cutout
				case "ShowInputCutout": 						return Create_ShowInputCutoutAction(actionJSON);
				case "HideInputCutout": 						return Create_HideInputCutoutAction(actionJSON);
				
  				// Game Object
				case "SendMessage": 							return Create_SendMessageAction(actionJSON);
				case "EnableGameObject": 						return Create_EnableGameObjectAction(actionJSON);
				case "DisableGameObject": 						return Create_DisableGameObjectAction(actionJSON);

				// Scroll
				case "SetScrollEnabled":						return Create_SetScrollEnabled(actionJSON);

				// UI
				case "ShowPanel":								return Create_ShowPanelAction(actionJSON);
				case "HidePanel":								return Create_HidePanelAction(actionJSON);

				case "EnableArrangementStandScroll":			return Create_EnableArrangementStandScrollAction(actionJSON);
				case "DisableArrangementStandScroll":			return Create_DisableArrangementStandScrollAction(actionJSON);

				case "ToggleOff":								return Create_ToggleOffAction(actionJSON);
				case "ToggleOn":								return Create_ToggleOnAction(actionJSON);
				case "ToggleAllOn":								return Create_ToggleAllOnAction(actionJSON);
				case "OverrideArrangementInventory":			return Create_OverrideArrangementInventoryAction(actionJSON);
				case "OverrideArrangementRewards":				return Create_OverrideArrangementRewardsAction(actionJSON);
				
				case "DisableArrangementCustomization":			return Create_DisableArrangementCustomizationAction(actionJSON);
				case "EnableArrangementCustomization":			return Create_EnableArrangementCustomizationAction(actionJSON);
				
				case "LockArrangementSelection":				return Create_LockArrangementSelectionAction(actionJSON);
				case "UnlockArrangementSelection":				return Create_UnlockArrangementSelectionAction(actionJSON);
				
				case "SetArrangementPrepTime":					return Create_SetArrangementPrepTimeAction(actionJSON);
				case "SellArrangements":						return Create_SellArrangementsAction(actionJSON);

				// Resources
				case "AddResource":								return Create_AddResourceAction(actionJSON);
				case "RemoveResource":							return Create_RemoveResourceAction(actionJSON);
				
				case "AddGreenhouseItem":						return Create_AddGreenhouseItemAction(actionJSON);
				case "RemoveGreenhouseItem":					return Create_RemoveGreenhouseItemAction(actionJSON);
				
				case "AddCertificate":							return Create_AddCertificateAction(actionJSON);
				case "RemoveCertificate":						return Create_RemoveCertificateAction(actionJSON);

				// Order Board
				case "CreateOrder":								return Create_CreateOrderAction(actionJSON);
				case "ClearOrders":								return Create_ClearOrdersAction(actionJSON);
				case "OpenOrderBoard":							return Create_OpenOrderBoardAction(actionJSON);
				case "CloseOrderBoard":							return Create_CloseOrderBoardAction(actionJSON);
				
				// Decor
				case "AddDecor":								return Create_AddDecorAction(actionJSON);
				case "AddDecorShipment":						return Create_AddDecorShipmentAction(actionJSON);
				
				// Shop
				case "CloseShop":								return Create_CloseShopAction(actionJSON);

				// An unknown action name is logged together with that name, and null is returned
				// to the caller.
				default:
					UnityEngine.Debug.LogError("Unable to create a TutorialAction because the name is invalid: " + actionName);
					return null;
			}
		}
		
		//
		// Conditions
		//
		
		private static ITutorialCondition Create_TutorialCompleteCondition(JSONNode json)
		{
			// Reads 'tutorialName', or String.Empty when the key is absent, and the optional
			// 'value' flag, which defaults to true. The constructor receives the negation of that
			// flag: "value": false passes true, and an omitted value passes false.
			var keys = new List<string>(json.Keys);
			var name = keys.Contains("tutorialName") ? JsonUtil.ValidateString((string) json["tutorialName"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_TutorialComplete(name, !value);
		}

		/// <summary>
		/// Takes the same two inputs as the TutorialComplete factory, 'tutorialName' and the
		/// negated 'value', but builds the running-state condition.
		/// </summary>
		private static ITutorialCondition Create_TutorialRunningCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var name = keys.Contains("tutorialName") ? JsonUtil.ValidateString((string) json["tutorialName"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_TutorialRunning(name, !value);
		}

		/// <summary>
		/// Takes the same name and negated-flag inputs as the other tutorial-state factories.
		/// </summary>
		private static ITutorialCondition Create_AllOtherTutorialsCompleteCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var name = keys.Contains("tutorialName") ? JsonUtil.ValidateString((string) json["tutorialName"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_AllOtherTutorialsComplete(name, !value);
		}

		/// <summary>
		/// Besides the shared name and negated flag, an optional 'except' array lists tutorial
		/// names that the condition is built to leave out.
		/// </summary>
		private static ITutorialCondition Create_AllPreviousTutorialsCompleteCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var name = keys.Contains("tutorialName") ? JsonUtil.ValidateString((string) json["tutorialName"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			// Check for exceptions, tutorials that should not be considered when executing this condition
			if (keys.Contains("except"))
			{
				var except = json["except"].AsArray;
				var exceptions = new string[except.Count];
				for (int i = 0; i < exceptions.Length; i++)
				{
					// Each entry goes through ValidateString with an empty fallback, so the array
					// keeps the JSON array's length and every slot is filled.
					exceptions[i] = JsonUtil.ValidateString((string)except[i], string.Empty);
				}

				return new GTC_AllPreviousTutorialsComplete(name, exceptions, !value);
			}
			
			return new GTC_AllPreviousTutorialsComplete(name, !value);
		}
		
		/// <summary>
		/// Reads the level bounds from 'min' and 'max'. An omitted bound is passed as -1, so a node
		/// with only "min": 5 produces GTC_PlayerLevel(5, -1).
		/// </summary>
		private static ITutorialCondition Create_PlayerLevelCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var minLevel = keys.Contains("min") ? json["min"].AsInt : -1;
			var maxLevel = keys.Contains("max") ? json["max"].AsInt : -1;
			
			return new GTC_PlayerLevel(minLevel, maxLevel);
		}

		/// <summary>
		/// Reads 'min' and 'max' for the flower count in the same way, with -1 for any bound that
		/// is absent.
		/// </summary>
		private static ITutorialCondition Create_ArrangementFlowerCountCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var minCount = keys.Contains("min") ? json["min"].AsInt : -1;
			var maxCount = keys.Contains("max") ? json["max"].AsInt : -1;

			return new GTC_ArrangementFlowerCount(minCount, maxCount);
		}

		/// <summary>
		/// Takes no options. The node, including any 'value' key, is ignored.
		/// </summary>
		private static ITutorialCondition Create_ArrangementCustomizeModeCondition(JSONNode json)
		{
			return new GTC_ArrangementCustomizeMode();
		}

		/// <summary>
		/// Takes no options and ignores the node, like the customize-mode factory above.
		/// </summary>
		private static ITutorialCondition Create_ArrangementBuildModeCondition(JSONNode json)
		{
			return new GTC_ArrangementBuildMode();
		}

		/// <summary>
		/// Reads only the 'value' flag. With the key absent, the constructor receives false, the
		/// negation of the default true.
		/// </summary>
		private static ITutorialCondition Create_ArrangementDisplayStandsShowing(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_ArrangementDisplayStandsShowing(!value);
		}

		/// <summary>
		/// Reads the purchase-count bounds from 'min' and 'max', with -1 for any bound that is
		/// absent.
		/// </summary>
		private static ITutorialCondition Create_DisplayStandsPurchased(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var minCount = keys.Contains("min") ? json["min"].AsInt : -1;
			var maxCount = keys.Contains("max") ? json["max"].AsInt : -1;

			return new GTC_DisplayStandsPurchased(minCount, maxCount);
		}

		/// <summary>
		/// Reads the scene name from 'sceneName', or String.Empty if it is absent, and passes the
		/// negated 'value' flag.
		/// </summary>
		private static ITutorialCondition Create_SceneLoadedCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var name = keys.Contains("sceneName") ? JsonUtil.ValidateString((string) json["sceneName"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_SceneLoaded(name, !value);
		}

		/// <summary>
		/// Reads only the 'value' flag, defaulting to true, and passes its negation.
		/// </summary>
		private static ITutorialCondition Create_AnyInputCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_AnyInput(!value);
		}

		/// <summary>
		/// Reads the target path under the inherited target key rather than a literal key name,
		/// together with the negated 'value' flag.
		/// </summary>
		private static ITutorialCondition Create_TargetActiveCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var name = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_TargetActive(name, !value);
		}

		/// <summary>
		/// Reads the same inputs as TargetActive; only the condition type that is built differs.
		/// </summary>
		private static ITutorialCondition Create_TargetExistsCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var name = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_TargetExists(name, !value);
		}

		/// <summary>
		/// Reads only an id. No 'value' flag is read, so this condition gets no negation argument
		/// from JSON.
		/// </summary>
		private static ITutorialCondition Create_RecipePurchasedCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			
			return new GTC_RecipePurchased(id);
		}
		
		/// <summary>
		/// Takes no options and ignores every key, 'value' included.
		/// </summary>
		private static ITutorialCondition Create_ShopOpenCondition(JSONNode json)
		{
			return new GTC_ShopOpen();
		}

		/// <summary>
		/// Reads the shop name from 'shopName', or String.Empty if it is absent. No flag is read.
		/// </summary>
		private static ITutorialCondition Create_SubshopOpenCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var shopName = keys.Contains("shopName") ? JsonUtil.ValidateString((string) json["shopName"], String.Empty) : String.Empty;

			return new GTC_SubshopOpen(shopName);
		}

		/// <summary>
		/// Reads a planter id plus the 'min' and 'max' bounds, with -1 for any bound that is
		/// absent.
		/// </summary>
		private static ITutorialCondition Create_PurchasedPlantersCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;
			
			return new GTC_PurchasedPlanters(id, min, max);
		}

		/// <summary>
		/// Reads the same three inputs as the purchased-planters factory and builds the unpurchased
		/// variant.
		/// </summary>
		private static ITutorialCondition Create_UnpurchasedPlantersCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;
			
			return new GTC_UnpurchasedPlanters(id, min, max);
		}
		
		/// <summary>
		/// Reads only the 'value' flag, defaulting to true, and passes its negation.
		/// </summary>
		private static ITutorialCondition Create_AnyDialogOpenCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_AnyDialogOpen(!value);
		}

		/// <summary>
		/// Reads the panel path from the inherited target key and passes the negated 'value' flag.
		/// </summary>
		private static ITutorialCondition Create_PanelShowing(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var name = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_PanelShowing(name, !value);
		}

        /// <summary>
        /// Reads only the 'value' flag and passes its negation.
        /// </summary>
        private static ITutorialCondition Create_SeedShopWidgetOpenCondition(JSONNode json)
        {
			var keys = new List<string>(json.Keys);
            var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_SeedShopWidgetOpen(!value);
        }

        /// <summary>
        /// Reads two independent strings, 'objectName' and 'contains', each defaulting to
        /// String.Empty, and passes the negated 'value' flag.
        /// </summary>
        private static ITutorialCondition Create_CultivationWidgetOpenCondition(JSONNode json)
        {
			var keys = new List<string>(json.Keys);
            var objectName = keys.Contains("objectName") ? JsonUtil.ValidateString((string) json["objectName"], String.Empty) : String.Empty;
            var contains = keys.Contains("contains") ? JsonUtil.ValidateString((string) json["contains"], String.Empty) : String.Empty;
            var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_CultivationWidgetOpen(objectName, contains, !value);
        }

		/// <summary>
		/// Reads only the 'value' flag and passes its negation.
		/// </summary>
		private static ITutorialCondition Create_PlantingCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_Planting(!value);
		}
		
		/// <summary>
		/// Reads a tool id and passes the negated 'value' flag.
		/// </summary>
		private static ITutorialCondition Create_UsingToolCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_UsingTool(id, !value);
		}

		/// <summary>
		/// Reads only an id, with no flag, so the condition cannot be inverted from JSON.
		/// </summary>
		private static ITutorialCondition Create_ConfirmWidgetOpenCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			
			return new GTC_ConfirmWidgetOpen(id);
		}

		/// <summary>
		/// Reads a widget id and passes the negated 'value' flag.
		/// </summary>
		private static ITutorialCondition Create_GrowthWidgetOpenCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_GrowthWidgetOpen(id, !value);
		}

		/// <summary>
		/// Reads only the 'value' flag and passes its negation.
		/// </summary>
		private static ITutorialCondition Create_UncollectedRewardsCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_UncollectedRewards(!value);
		}

		/// <summary>
		/// Reads a flower id plus 'min' and 'max', with -1 for any bound that is absent. No flag is
		/// read.
		/// </summary>
		private static ITutorialCondition Create_UnharvestedFlowersCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string)json["id"], string.Empty) : string.Empty;
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;

			return new GTC_UnharvestedFlowers(id, min, max);
		}

		/// <summary>
		/// Reads the same id and bounds as the unharvested factory and builds the planted variant.
		/// </summary>
		private static ITutorialCondition Create_PlantedFlowersCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string)json["id"], string.Empty) : string.Empty;
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;
			
			return new GTC_PlantedFlowers(id, min, max);
		}

		/// <summary>
		/// Reads only the 'value' flag and passes its negation.
		/// </summary>
		private static ITutorialCondition Create_OrderBoardOpenCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
            var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_OrderBoardOpen(!value);
		}

		/// <summary>
		/// Reads the order slot from 'index', or -1 when it is absent, and passes the negated
		/// 'value' flag.
		/// </summary>
		private static ITutorialCondition Create_OrderSelectedCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
            var index = keys.Contains("index") ? json["index"].AsInt : -1;
            var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_OrderSelected(index, !value);
		}

		/// <summary>
		/// Reads the order-count bounds from 'min' and 'max', with -1 for any bound that is absent.
		/// </summary>
		private static ITutorialCondition Create_OrderCountCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;
			
			return new GTC_OrderCount(min, max);
		}

		/// <summary>
		/// The JSON name is DecorShipmentCount, but the object built is GTC_DecorArrivedCount.
		/// Unlike the other count factories, this one also reads and negates 'value'.
		/// </summary>
		private static ITutorialCondition Create_DecorShipmentCountCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;
            var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_DecorArrivedCount(min, max, !value);
		}

		/// <summary>
		/// The zoom bounds are floats and default to 0 and float.MaxValue, not -1. A node with only
		/// "max": 2.5 yields GTC_CameraZoom(0, 2.5, false).
		/// </summary>
		private static ITutorialCondition Create_CameraZoomCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var min = keys.Contains("min") ? json["min"].AsFloat : 0;
			var max = keys.Contains("max") ? json["max"].AsFloat : float.MaxValue;
            var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_CameraZoom(min, max, !value);
		}

		/// <summary>
		/// The four corner values are flat keys containing a dot, such as "min.x". They are read
		/// without a presence check, so here the key list serves only the 'value' lookup.
		/// </summary>
		private static ITutorialCondition Create_CameraPositionCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			// Corners not supplied in the node take whatever AsFloat returns for a missing entry.
			var min = new UnityEngine.Vector2(json["min.x"].AsFloat, json["min.y"].AsFloat);
			var max = new UnityEngine.Vector2(json["max.x"].AsFloat, json["max.y"].AsFloat);
            var value = keys.Contains(k_value) ? json[k_value].AsBool : true;
			
			return new GTC_CameraPosition(min, max, !value);
		}

		/// <summary>
		/// Reads a resource id and passes the negated 'value' flag, as the three other Contains
		/// factories below also do.
		/// </summary>
		private static ITutorialCondition Create_ResourcesContainsCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_ResourcesContains(id, !value);
		}

		/// <summary>
		/// Reads a greenhouse item id and passes the negated 'value' flag.
		/// </summary>
		private static ITutorialCondition Create_GreenhouseContainsCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_GreenhouseContains(id, !value);
		}

		/// <summary>
		/// Reads a decor id and passes the negated 'value' flag.
		/// </summary>
		private static ITutorialCondition Create_DecorInventoryContainsCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_DecorInventoryContains(id, !value);
		}

		/// <summary>
		/// Reads an inventory id and passes the negated 'value' flag.
		/// </summary>
		private static ITutorialCondition Create_InventoryContainsCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var value = keys.Contains(k_value) ? json[k_value].AsBool : true;

			return new GTC_InventoryContains(id, !value);
		}

		/// <summary>
		/// Reads an id plus 'min' and 'max' bounds, with -1 for any bound that is absent, as the
		/// three other Count factories below also do.
		/// </summary>
		private static ITutorialCondition Create_ResourceCountCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;

			return new GTC_ResourceCount(id, min, max);
		}

		/// <summary>
		/// Reads a greenhouse item id with its count bounds, following the same defaults.
		/// </summary>
		private static ITutorialCondition Create_GreenhouseCountCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;

			return new GTC_GreenhouseCount(id, min, max);
		}

		/// <summary>
		/// Reads a decor id with its count bounds, following the same defaults.
		/// </summary>
		private static ITutorialCondition Create_DecorInventoryCountCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;

			return new GTC_DecorInventoryCount(id, min, max);
		}

		/// <summary>
		/// Reads an inventory id with its count bounds, following the same defaults.
		/// </summary>
		private static ITutorialCondition Create_InventoryCountCondition(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var min = keys.Contains("min") ? json["min"].AsInt : -1;
			var max = keys.Contains("max") ? json["max"].AsInt : -1;

			return new GTC_InventoryCount(id, min, max);
		}
		
		//
		// Listeners
		//

		private static ITutorialEventListener Create_BeldabexTutorialEventListener(JSONNode eventListenerJSON)
		{
			// Chooses one of four listener constructors, depending on whether a non-empty sender
			// and an index are present. For example, a node with "sender": "" and "index": 2 uses
			// the (name, index) overload.
			var keys = new List<string>(eventListenerJSON.Keys);
			var name = JsonUtil.ValidateString((string) eventListenerJSON[k_name], String.Empty);

			// The sender stays null unless the key exists. An absent sender and an empty one both
			// take the no-sender branch below.
			string sender = null;
			if (keys.Contains("sender"))
			{
				sender = JsonUtil.ValidateString((string)eventListenerJSON["sender"], string.Empty);
			}

			if (string.IsNullOrEmpty(sender))
			{
				// 'index' is optional in both branches. When it is absent, the overload without an
				// index is used, instead of passing a default number.
				if (keys.Contains("index"))
				{
					return new BeldabexTutorialEventListener(name, eventListenerJSON["index"].AsInt);
				}
				else
				{
					return new BeldabexTutorialEventListener(name);
				}
			}
			else
			{
				if (keys.Contains("index"))
				{
					return new BeldabexTutorialEventListener(name, sender, eventListenerJSON["index"].AsInt);
				}
				else
				{
					return new BeldabexTutorialEventListener(name, sender);
				}
			}
		}

		//
		// Actions
		//

		private static ITutorialAction Create_ShowArrowAction(JSONNode json)
		{
			// Reads the arrow target, either a path or an entity name, plus the flat 'offset.x'
			// and 'offset.y' keys, the label 'text' and an integer 'inputDelay'. Each of these
			// defaults to empty or 0.
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var entity = keys.Contains("entity") ? JsonUtil.ValidateString((string) json["entity"], String.Empty) : String.Empty;
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;
			
			// A non-empty 'entity' wins over the target path. The boolean argument tells the
			// action which kind of name it received: true for an entity, false for a path.
			if (!string.IsNullOrEmpty(entity))
			{
				return new GTA_ShowArrow(entity, true, offset, text, inputDelay);
			}
			else
			{
				return new GTA_ShowArrow(path, false, offset, text, inputDelay);
			}
		}

		/// <summary>
		/// Reads the same offset, text and delay keys as ShowArrow, but the target can only be
		/// given as a path.
		/// </summary>
		private static ITutorialAction Create_ShowDragArrowAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;
			
			return new GTA_ShowDragArrow(path, offset, text, inputDelay);
		}

		/// <summary>
		/// Takes no options; the node is ignored.
		/// </summary>
		private static ITutorialAction Create_HideArrowAction(JSONNode json)
		{
			return new GTA_HideArrow();
		}

		/// <summary>
		/// Reads only the offset, text and delay. No target key is read for this arrow.
		/// </summary>
		private static ITutorialAction Create_ShowArrangementFlowerArrowAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;

			return new GTA_ShowArrangementFlowerArrow(offset, text, inputDelay);
		}

		/// <summary>
		/// Reads an item id plus the common offset, text and delay keys. The planting, recipe and
		/// growth speed-up arrows below read the same inputs.
		/// </summary>
		private static ITutorialAction Create_ShowHarvestArrowAction(JSONNode json)
        {
       		var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;

			return new GTA_ShowHarvestArrow(id, offset, text, inputDelay);
        }

		/// <summary>
		/// Reads an id with the common offset, text and delay keys.
		/// </summary>
		private static ITutorialAction Create_ShowPlantingArrowAction(JSONNode json)
        {
       		var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;

			return new GTA_ShowPlantingArrow(id, offset, text, inputDelay);
        }

        /// <summary>
        /// Reads a recipe id with the common offset, text and delay keys.
        /// </summary>
        private static ITutorialAction Create_ShowPurchaseRecipeArrowAction(JSONNode json)
        {
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;

			return new GTA_ShowPurchaseRecipeArrow(id, offset, text, inputDelay);
        }

        /// <summary>
        /// Reads an id with the common offset, text and delay keys.
        /// </summary>
        private static ITutorialAction Create_ShowGrowthSpeedUpArrowAction(JSONNode json)
        {
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;
			
			return new GTA_ShowGrowthSpeedUpArrow(id, offset, text, inputDelay);
        }

        /// <summary>
        /// Reads only the common offset, text and delay keys; no id or target.
        /// </summary>
        private static ITutorialAction Create_ShowArrangementSpeedUpArrowAction(JSONNode json)
        {
			var keys = new List<string>(json.Keys);
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;

			return new GTA_ShowArrangementSpeedUpArrow(offset, text, inputDelay);
        }

		/// <summary>
		/// Reads only the common offset, text and delay keys.
		/// </summary>
		private static ITutorialAction Create_ShowArrangementOrderArrowAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;

			return new GTA_ShowArrangementOrderArrow(offset, text, inputDelay);
		}

		/// <summary>
		/// The tab is read from the 'shopType' key, although it is held and passed as a shop name.
		/// </summary>
		private static ITutorialAction Create_ShowShopTabArrowAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var shopName = keys.Contains("shopType") ? JsonUtil.ValidateString((string) json["shopType"], String.Empty) : String.Empty;
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;

			return new GTA_ShowShopTabArrow(shopName, offset, text, inputDelay);
		}

		/// <summary>
		/// Reads the 'index' key, defaulting to -1, and a target path, together with the common
		/// arrow keys.
		/// </summary>
		private static ITutorialAction Create_ShowLayoutArrowAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var piecesToObjectsIndex = keys.Contains("index") ? json["index"].AsInt : -1;
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var offsetX = keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var offsetY = keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var offset = new UnityEngine.Vector2(offsetX, offsetY);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var inputDelay = keys.Contains("inputDelay") ? json["inputDelay"].AsInt : 0;

			return new GTA_ShowLayoutArrow(piecesToObjectsIndex, path, offset, text, inputDelay);
		}

		/// <summary>
		/// Reads the UI guide's layout. The bubble offset and width default to 0, and the three
		/// boolean options 'tapToContinue', 'left' and 'hideOnContinue' all default to false.
		/// </summary>
		private static ITutorialAction Create_ShowUIGuideAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var bubbleOffsetX = keys.Contains("bubbleOffset.x") ? json["bubbleOffset.x"].AsFloat : 0;
			var bubbleOffsetY = keys.Contains("bubbleOffset.y") ? json["bubbleOffset.y"].AsFloat : 0;
			var bubbleOffset = new UnityEngine.Vector2(bubbleOffsetX, bubbleOffsetY);
			var bubbleWidth = keys.Contains("bubbleWidth") ? json["bubbleWidth"].AsFloat : 0;
			var click = keys.Contains("tapToContinue") ? json["tapToContinue"].AsBool : false;
			var left = keys.Contains("left") ? json["left"].AsBool : false;
			var hide = keys.Contains("hideOnContinue") ? json["hideOnContinue"].AsBool : false;
			
			return new GTA_ShowUIGuide(text, click, bubbleOffset, bubbleWidth, left, hide);
		}

		/// <summary>
		/// Reads the replacement text and whether a tap continues, which defaults to false.
		/// </summary>
		private static ITutorialAction Create_UpdateUIGuideTextAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var click = keys.Contains("tapToContinue") ? json["tapToContinue"].AsBool : false;
			
			return new GTA_UpdateUIGuideText(text, click);
		}
		
		/// <summary>
		/// Takes no options; the node is ignored.
		/// </summary>
		private static ITutorialAction Create_HideUIGuideAction(JSONNode json)
		{
			return new GTA_HideUIGuide();
		}

		/// <summary>
		/// Reads the world guide's anchor as an entity name or a path, its position, two flags,
		/// text and bubble layout.
		/// </summary>
		private static ITutorialAction Create_ShowWorldGuideAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var entity = keys.Contains("entity") ? JsonUtil.ValidateString((string) json["entity"], String.Empty) : String.Empty;
			// The position and the offset are added together into one vector. For example,
			// position.x 2 and offset.x 0.5 give 2.5, and either key alone contributes its own
			// value.
			var posX = keys.Contains("position.x") ? json["position.x"].AsFloat : 0;
			posX += keys.Contains("offset.x") ? json["offset.x"].AsFloat : 0;
			var posY = keys.Contains("position.y") ? json["position.y"].AsFloat : 0;
			posY += keys.Contains("offset.y") ? json["offset.y"].AsFloat : 0;
			var position = new UnityEngine.Vector2(posX,posY);
			var flip = keys.Contains("flip") ? json["flip"].AsBool : false;
			var focus = keys.Contains("focus") ? json["focus"].AsBool : false;
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			var bubbleOffsetX = keys.Contains("bubbleOffset.x") ? json["bubbleOffset.x"].AsFloat : 0;
			var bubbleOffsetY = keys.Contains("bubbleOffset.y") ? json["bubbleOffset.y"].AsFloat : 0;
			var bubbleOffset = new UnityEngine.Vector2(bubbleOffsetX, bubbleOffsetY);
			var bubbleWidth = keys.Contains("bubbleWidth") ? json["bubbleWidth"].AsFloat : 0;

			// As with ShowArrow, a non-empty entity takes precedence over the path, and the
			// boolean argument marks which one was passed.
			if (!string.IsNullOrEmpty(entity))
			{
				return new GTA_ShowWorldGuide(entity, true, position, flip, focus, text, bubbleOffset, bubbleWidth);
			}
			else
			{
				return new GTA_ShowWorldGuide(path, false, position, flip, focus, text, bubbleOffset, bubbleWidth);
			}
		}

		/// <summary>
		/// Reads only the new text.
		/// </summary>
		private static ITutorialAction Create_UpdateWorldGuideTextAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var text = keys.Contains("text") ? JsonUtil.ValidateString((string) json["text"], String.Empty) : String.Empty;
			
			return new GTA_UpdateWorldGuideText(text);
		}

		/// <summary>
		/// Takes no options; the node is ignored.
		/// </summary>
		private static ITutorialAction Create_HideWorldGuideAction(JSONNode json)
		{
			return new GTA_HideWorldGuide();
		}

		/// <summary>
		/// "Disable" passes true to a constructor whose name states the disabled state.
		/// </summary>
		private static ITutorialAction Create_DisableCameraFocusAction(JSONNode json)
		{
			return new GTA_SetCameraFocusDisabled(true);
		}

		/// <summary>
		/// "Enable" passes false to the same constructor.
		/// </summary>
		private static ITutorialAction Create_EnableCameraFocusAction(JSONNode json)
		{
			return new GTA_SetCameraFocusDisabled(false);
		}
		
		/// <summary>
		/// Reads the camera target as an entity name or a path; a non-empty entity wins, and the
		/// flag marks which one was passed.
		/// </summary>
		private static ITutorialAction Create_FocusCameraAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var entity = keys.Contains("entity") ? JsonUtil.ValidateString((string) json["entity"], String.Empty) : String.Empty;
			
			if (!string.IsNullOrEmpty(entity))
			{
				return new GTA_FocusCamera(entity, true);
			}
			else
			{
				return new GTA_FocusCamera(path, false);
			}
		}

		/// <summary>
		/// Reads the destination from 'position.x' and 'position.y', each defaulting to 0, plus
		/// 'time' (default 1) and 'speed' (default 10).
		/// </summary>
		private static ITutorialAction Create_MoveCameraAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var posX = keys.Contains("position.x") ? json["position.x"].AsFloat : 0;
			var posY = keys.Contains("position.y") ? json["position.y"].AsFloat : 0;
			// Zoom is nullable, so an absent key can be told apart from an explicit 0. Only a
			// present key selects the overload that takes a zoom.
			float? zoom = null;

			if (keys.Contains("zoom"))
			{
				zoom = json["zoom"].AsFloat;
			}

			var time = keys.Contains("time") ? json["time"].AsFloat : 1;
			var speed = keys.Contains("speed") ? json["speed"].AsFloat : 10;

			if (zoom != null)
			{
				return new GTA_MoveCamera(posX, posY, zoom.Value, time, speed);
			}
			else
			{
				return new GTA_MoveCamera(posX, posY, time, speed);
			}
		}
		
		/// <summary>
		/// Reads the cutout target path. The defaults are buffer 0, opacity 0.5 and round false.
		/// </summary>
		private static ITutorialAction Create_ShowInputCutoutAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var buffer = keys.Contains("buffer") ? json["buffer"].AsInt : 0;
			var opacity = keys.Contains("opacity") ? json["opacity"].AsFloat : 0.5f;
			var round = keys.Contains("round") ? json["round"].AsBool : false;

			return new GTA_ShowInputCutout(path, buffer, opacity, round);
		}
		
		/// <summary>
		/// Takes no options; the node is ignored.
		/// </summary>
		private static ITutorialAction Create_HideInputCutoutAction(JSONNode json)
		{
			return new GTA_HideInputCutout();
		}
		
		/// <summary>
		/// Reads a target path and a method name, each defaulting to String.Empty.
		/// </summary>
		private static ITutorialAction Create_SendMessageAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			var methodName = keys.Contains("methodName") ? JsonUtil.ValidateString((string) json["methodName"], String.Empty) : String.Empty;

			return new GTA_SendMessage(path, methodName);
		}
		
		/// <summary>
		/// Reads only the panel path from the inherited target key.
		/// </summary>
		private static ITutorialAction Create_ShowPanelAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;

			return new GTA_ShowPanel(path);
		}

		/// <summary>
		/// Reads only the panel path.
		/// </summary>
		private static ITutorialAction Create_HidePanelAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;

			return new GTA_HidePanel(path);
		}
		
		/// <summary>
		/// Reads only the object path.
		/// </summary>
		private static ITutorialAction Create_EnableGameObjectAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;

			return new GTA_EnableGameObject(path);
		}
		
		/// <summary>
		/// Reads only the object path.
		/// </summary>
		private static ITutorialAction Create_DisableGameObjectAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;

			return new GTA_DisableGameObject(path);
		}
		
		/// <summary>
		/// Each axis is a nullable bool. An axis whose key is absent is passed as null rather than
		/// false, so the action can tell "not specified" apart from an explicit off.
		/// </summary>
		private static ITutorialAction Create_SetScrollEnabled(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;
			bool? horizontal = null;

			if (keys.Contains("horizontal"))
			{
				horizontal = json["horizontal"].AsBool;
			}

			bool? vertical = null;

			if (keys.Contains("vertical"))
			{
				vertical = json["vertical"].AsBool;
			}
			
			return new GTA_SetScrollEnabled(path, horizontal, vertical);
		}

		/// <summary>
		/// "ToggleOff" and "ToggleOn" share GTA_ToggleObject and differ only in the boolean, false
		/// here.
		/// </summary>
		private static ITutorialAction Create_ToggleOffAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;

			return new GTA_ToggleObject(path, false);
		}
		
		/// <summary>
		/// Passes true to the same toggle action.
		/// </summary>
		private static ITutorialAction Create_ToggleOnAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var path = keys.Contains(k_target) ? JsonUtil.ValidateString((string) json[k_target], String.Empty) : String.Empty;

			return new GTA_ToggleObject(path, true);
		}
		
		/// <summary>
		/// Takes no options; the node is ignored.
		/// </summary>
		private static ITutorialAction Create_ToggleAllOnAction(JSONNode json)
		{
			return new GTA_ToggleAllOn();
		}

		/// <summary>
		/// Both arrays are filled only when both 'flowers' and 'quantities' are present. If either
		/// key is missing, null is passed for both.
		/// </summary>
		private static ITutorialAction Create_OverrideArrangementInventoryAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			string[] flowers = null;
			int[] quantities = null;

			if (keys.Contains("flowers") && keys.Contains("quantities"))
			{
				var flowerIds = json["flowers"].AsArray;
				flowers = new string[flowerIds.Count];
				for (int i = 0; i < flowerIds.Count; i++)
				{
					// Each flower id is validated with an empty fallback. The quantities array
					// then takes its own length from its JSON array.
					flowers[i] = JsonUtil.ValidateString((string)flowerIds[i], string.Empty);
				}

				var counts = json["quantities"].AsArray;
				quantities = new int[counts.Count];
				for (int i = 0; i < counts.Count; i++)
				{
					quantities[i] = counts[i].AsInt;
				}
			}
			
			return new GTA_OverrideArrangementInventory(flowers, quantities);
		}

		/// <summary>
		/// Reads the reward amounts 'coins', 'xp' and 'prestige', each defaulting to 0.
		/// </summary>
		private static ITutorialAction Create_OverrideArrangementRewardsAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var coins = keys.Contains("coins") ? json["coins"].AsInt : 0;
			var xp = keys.Contains("xp") ? json["xp"].AsInt : 0;
			var prestige = keys.Contains("prestige") ? json["prestige"].AsInt : 0;
			
			return new GTA_OverrideArrangementRewards(coins, xp, prestige);
		}
		
		/// <summary>
		/// "Disable" passes true to GTA_ArrangementCustomization.
		/// </summary>
		private static ITutorialAction Create_DisableArrangementCustomizationAction(JSONNode json)
		{
			return new GTA_ArrangementCustomization(true);
		}
		
		/// <summary>
		/// "Enable" passes false to GTA_ArrangementCustomization.
		/// </summary>
		private static ITutorialAction Create_EnableArrangementCustomizationAction(JSONNode json)
		{
			return new GTA_ArrangementCustomization(false);
		}

		/// <summary>
		/// "Lock" passes true to GTA_ArrangementSelectionLock.
		/// </summary>
		private static ITutorialAction Create_LockArrangementSelectionAction(JSONNode json)
		{
			return new GTA_ArrangementSelectionLock(true);
		}

		/// <summary>
		/// "Unlock" passes false to GTA_ArrangementSelectionLock.
		/// </summary>
		private static ITutorialAction Create_UnlockArrangementSelectionAction(JSONNode json)
		{
			return new GTA_ArrangementSelectionLock(false);
		}
		
		/// <summary>
		/// Reads 'prepTime' as a float, defaulting to 0.
		/// </summary>
		private static ITutorialAction Create_SetArrangementPrepTimeAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var prepTime = keys.Contains("prepTime") ? json["prepTime"].AsFloat : 0;

			return new GTA_SetArrangementPrepTime(prepTime);
		}

		/// <summary>
		/// Takes no options; the node is ignored.
		/// </summary>
		private static ITutorialAction Create_SellArrangementsAction(JSONNode json)
		{
			return new GTA_SellArrangements();
		}

		/// <summary>
		/// Here "Enable" passes true, the opposite mapping from the customization pair above. Check
		/// which of the two constructors is involved before changing either one.
		/// </summary>
		private static ITutorialAction Create_EnableArrangementStandScrollAction(JSONNode json)
		{
			return new GTA_ArrangementStandScroll(true);
		}

		/// <summary>
		/// "Disable" passes false to GTA_ArrangementStandScroll.
		/// </summary>
		private static ITutorialAction Create_DisableArrangementStandScrollAction(JSONNode json)
		{
			return new GTA_ArrangementStandScroll(false);
		}
		
		/// <summary>
		/// Reads an id, a 'tag', and 'count' and 'max', which both default to 0.
		/// </summary>
		private static ITutorialAction Create_AddResourceAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var itemTag = keys.Contains("tag") ? JsonUtil.ValidateString((string) json["tag"], String.Empty) : String.Empty;
			var count = keys.Contains("count") ? json["count"].AsInt : 0;
			var max = keys.Contains("max") ? json["max"].AsInt : 0;

			return new GTA_AddResource(id, itemTag, count, max);
		}
		
		/// <summary>
		/// Count is nullable here, unlike in AddResource, so an omitted 'count' is passed as null
		/// rather than 0.
		/// </summary>
		private static ITutorialAction Create_RemoveResourceAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var itemTag = keys.Contains("tag") ? JsonUtil.ValidateString((string) json["tag"], String.Empty) : String.Empty;
			int? count = null;
			
			if (keys.Contains("count"))
			{
				count = json["count"].AsInt;
			}
			
			return new GTA_RemoveResource(id, itemTag, count);
		}

		/// <summary>
		/// Reads an id and a tag. 'purchased' defaults to true and 'count' defaults to 0.
		/// </summary>
		private static ITutorialAction Create_AddGreenhouseItemAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var itemTag = keys.Contains("tag") ? JsonUtil.ValidateString((string) json["tag"], String.Empty) : String.Empty;
			var purchased = keys.Contains("purchased") ? json["purchased"].AsBool : true;
			var count = keys.Contains("count") ? json["count"].AsInt : 0;
			
			return new GTA_AddGreenhouseItem(id, itemTag, purchased, count);
		}
		
		/// <summary>
		/// Both 'purchased' and 'count' are nullable, so each one is passed as null when its key is
		/// absent.
		/// </summary>
		private static ITutorialAction Create_RemoveGreenhouseItemAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			var itemTag = keys.Contains("tag") ? JsonUtil.ValidateString((string) json["tag"], String.Empty) : String.Empty;
			bool? purchased = null;
			int? count = null;
			
			if (keys.Contains("purchased"))
			{
				purchased = json["purchased"].AsBool;
			}
			
			if (keys.Contains("count"))
			{
				count = json["count"].AsInt;
			}
			
			return new GTA_RemoveGreenhouseItem(id, itemTag, purchased, count);
		}

		/// <summary>
		/// Reads only the certificate id.
		/// </summary>
		private static ITutorialAction Create_AddCertificateAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;

			return new GTA_AddCertificate(id);
		}
		
		/// <summary>
		/// Reads only the certificate id.
		/// </summary>
		private static ITutorialAction Create_RemoveCertificateAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			var id = keys.Contains("id") ? JsonUtil.ValidateString((string) json["id"], String.Empty) : String.Empty;
			
			return new GTA_RemoveCertificate(id);
		}

		private static ITutorialAction Create_CreateOrderAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			// The title is null when the key is absent, but becomes the validated string, with an
			// empty fallback, when the key is present, so the constructor can tell the two cases
			// apart.
			string title = keys.Contains("title") ? JsonUtil.ValidateString((string)json["title"], string.Empty) : null;
			string[] flowers = null;
			int[] counts = null;
			// As in the inventory override, both keys must be present before either array is read.
			if (keys.Contains("flowers") && keys.Contains("quantities"))
			{
				var flowerIds = json["flowers"].AsArray;
				flowers = new string[flowerIds.Count];
				for (int i = 0; i < flowerIds.Count; i++)
				{
					flowers[i] = JsonUtil.ValidateString((string)flowerIds[i], string.Empty);
				}

				var quanitities = json["quantities"].AsArray;
				counts = new int[quanitities.Count];
				for (int i = 0; i < quanitities.Count; i++)
				{
					counts[i] = quanitities[i].AsInt;
				}
			}
			// Unlike the inventory override, missing arrays are replaced with empty ones, so the
			// order constructor never receives null for flowers or counts.
			if (flowers == null)
			{
				flowers = new string[0];
			}
			if (counts == null)
			{
				counts = new int[0];
			}
			// Coins and xp default to -1 when absent.
			var coins = keys.Contains("coins") ? json["coins"].AsInt : -1;
			var xp = keys.Contains("xp") ? json["xp"].AsInt : -1;
			// 'type' is read through Value without ValidateString and defaults to String.Empty.
			var type = keys.Contains("type") ? json["type"].Value : string.Empty;

			// The presence of an 'index' key selects the overload that places the order at that
			// slot; otherwise the overload without an index is used.
			if (keys.Contains("index"))
			{
				return new GTA_CreateOrder(type, json["index"].AsInt, title, flowers, counts, coins, xp);
			}
			else
			{
				return new GTA_CreateOrder(type, title, flowers, counts, coins, xp);
			}
		}

		/// <summary>
		/// Takes no options; the node is ignored.
		/// </summary>
		private static ITutorialAction Create_ClearOrdersAction(JSONNode json)
		{
			return new GTA_ClearOrders();
		}

		/// <summary>
		/// Takes no options; the node is ignored.
		/// </summary>
		private static ITutorialAction Create_OpenOrderBoardAction(JSONNode json)
		{
			return new GTA_OpenOrderBoard();
		}

		/// <summary>
		/// Takes no options; the node is ignored.
		/// </summary>
		private static ITutorialAction Create_CloseOrderBoardAction(JSONNode json)
		{
			return new GTA_CloseOrderBoard();
		}

		/// <summary>
		/// Reads 'id' and 'count' directly, without a key check, unlike the other factories.
		/// </summary>
		private static ITutorialAction Create_AddDecorAction(JSONNode json)
		{
			string id = JsonUtil.ValidateString((string)json["id"], string.Empty);
			int count = json["count"].AsInt;
			return new GTA_AddDecor (id, count);
		}

		private static ITutorialAction Create_AddDecorShipmentAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			string id = keys.Contains("id") ? JsonUtil.ValidateString((string)json["id"], string.Empty) : string.Empty;
			// 'shipTime' takes precedence. 'arrived', defaulting to false, is read only when no
			// ship time is given. For example, a node with both shipTime 30 and arrived true uses
			// the shipTime overload.
			if (keys.Contains("shipTime"))
			{
				int shipTime = json["shipTime"].AsInt;
				return new GTA_AddDecorShipment(id, shipTime);
			}
			else
			{
				bool arrived = keys.Contains("arrived") ? json["arrived"].AsBool : false;
				return new GTA_AddDecorShipment(id, arrived);
			}
		}

		private static ITutorialAction Create_CloseShopAction(JSONNode json)
		{
			var keys = new List<string>(json.Keys);
			// Only the presence of the 'unload' key counts, not its value, so "unload": false
			// still passes true.
			var unload = keys.Contains("unload");

			return new GTA_CloseShop(unload);
		}
	}
}
