/*
 * Handles a sale of an arrangement released into the overworld. It sends the same analytics as the
 * shop listener, converts the arrangement to a reward and marks the game state dirty. There is no
 * display stand and no Save call.
 */
using Beldabex;
using Alvotia;
using TinyJSON;
using UnityEngine;

namespace Beldabex {
  /// <summary>
  /// Listener for the time-to-sell controller which specifically listens to Arrangements that have been released into the overworld.
  /// </summary>
  public class OverWorldArrangementTimerListener : ArrangementTimerListener {

    protected override void handleArrangementSold(ArrangementData arrangement) {
      Player player = PlayerManager.Instance.LocalPlayer;
      int totalArrangementViews = player.AdTracker.GetViewTimes("arrangements", arrangement.id).Count;
      int totalGemsSpent = 0;

      totalGemsSpent += (int)BeldabexResources.EconomyConverter.ValueToPoints ("coins", arrangement.rewardData.coins);
      // Unlike the shop listener, experience is added to the point total here as well.
      totalGemsSpent += (int)BeldabexResources.EconomyConverter.ValueToPoints ("xp", arrangement.rewardData.experience);
      totalGemsSpent += (int)BeldabexResources.EconomyConverter.ValueToPoints ("prestige", arrangement.rewardData.prestige);

      BeldabexAnalytics.Instance.CheckArrangmentForAnalyticEventCall(arrangement.typeId, arrangement.prepTime, totalArrangementViews, arrangement.GemsSpent, arrangement.GemsSpent > 0 ? true : false, totalGemsSpent);
      player.AdTracker.ClearViews("arrangements", arrangement.id, Alvotia.RestfulService.ServiceSession.ServerNow);
      // The returned reward is not used here; only the conversion's effect on the player's data
      // matters.
      player.FlowerShopData.ConvertArrangementDataToReward(arrangement);
      player.MarkComponentDirty(Player.PlayerComponent.GameState);
    }
  }
}
