/*
 * Handles a sale in the shop. It sends analytics built from the ad view count and the reward
 * values converted to points, empties the display stand at the arrangement's index, and places the
 * converted reward on that same stand before saving.
 */
using Beldabex;
using Alvotia;
using TinyJSON;
using UnityEngine;

namespace Beldabex {
  /// <summary>
  /// Listener for the time-to-sell controller which specifically moves Arrangements from the Flower Shop to a Display Stand.
  /// </summary>
  public class FlowerShopArrangementTimerListener : ArrangementTimerListener {
    [SerializeField]
    private FlowerShopCtrl flowerShopCtrl;

    protected override void handleArrangementSold(ArrangementData arrangement) {
      Player player = PlayerManager.Instance.LocalPlayer;
      // Read before ClearViews below, which resets these views.
      int totalArrangementViews = player.AdTracker.GetViewTimes("arrangements", arrangement.id).Count;
      int totalGemsSpent = 0;

      // Only coins and prestige go into this total; experience does not.
      totalGemsSpent += (int)BeldabexResources.EconomyConverter.ValueToPoints ("coins", arrangement.rewardData.coins);
      totalGemsSpent += (int)BeldabexResources.EconomyConverter.ValueToPoints ("prestige", arrangement.rewardData.prestige);


      BeldabexAnalytics.Instance.CheckArrangmentForAnalyticEventCall(arrangement.typeId, arrangement.prepTime, totalArrangementViews, arrangement.GemsSpent, arrangement.GemsSpent > 0 ? true : false, totalGemsSpent);

      // displayStandIndex is used directly as an index into flowerShopCtrl.displayStands.
      DisplayStand displayStand = flowerShopCtrl.displayStands[arrangement.displayStandIndex];
      displayStand.RemoveArrangement();
      player.AdTracker.ClearViews("arrangements", arrangement.id, Alvotia.RestfulService.ServiceSession.ServerNow);
      ArrangementRewardData rewardData = player.FlowerShopData.ConvertArrangementDataToReward(arrangement);
      displayStand.AddArrangementReward(rewardData);

      SaveChanges();
    }

    /// <summary>
    /// Marks the GameState component dirty and then saves the local player.
    /// </summary>
    protected void SaveChanges ()
    {
    PlayerManager.Instance.LocalPlayer.MarkComponentDirty (Player.PlayerComponent.GameState);
    PlayerManager.Instance.LocalPlayer.Save ();
    }
  }
}
