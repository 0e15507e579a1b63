/*
 * Tests the game's ads without a network or an ad SDK, and the record of ad views that is saved
 * with the player. StartAds starts the LormeVelAdAPI through a HiveManager and then an AdManager,
 * and the first test calls the manifest's check-completed notice by reflection to turn the two ad
 * kinds on and off. The other two tests use AdViewTracker directly, and through
 * AdTrackerComponent's JSON save and load, to show how views are cleared by time and by a list of
 * sources to keep, and how an unreadable saved time is read back. Keys turns the tracker's key
 * enumerators into sorted lists, so the assertions do not depend on enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Alvotia.Ads;
using Jalnodor.Libraries.Magic;
using Jalnodor.Libraries.Magic.LormeVelAdAPI;
using Nucleus.Hive;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    /// <summary>
    /// Ads, which stand on services not rebuilt here: the Android calls of the native ad SDK
    /// answer nothing, so no ad is ever ready.
    /// </summary>
    public class GameServicesTests : EngineTest
    {
        /// <summary>
        /// The ads as the game starts them: the LormeVelAdAPI startup node run by the HiveManager
        /// once the manifest is there, then the AdManager beside the LormeVel strategy it picks.
        /// </summary>
        private static AdManager StartAds()
        {
            // Clears the static _instance field, so an instance left over from an earlier test in
            // this process is not used.
            typeof(LormeVelAdAPI).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            LormeVelAdAPINode node = ScriptableObject.CreateInstance<LormeVelAdAPINode>();
            Serialized.Set(node, "m_LormeVelAdAPI", new LormeVelAdAPI());
            GameObject hiveObject = new GameObject("Hive");
            // The object is inactive while HiveManager is added and m_drones is set, so its Awake
            // only runs on activation, when the node list is already in place.
            hiveObject.SetActive(false);
            HiveManager hive = Serialized.Set(hiveObject.AddComponent<HiveManager>(), "m_drones", new List<HiveDrone> { node });
            hiveObject.SetActive(true);
            // Runs frames until the hive's queue reports complete, and fails the test if that has
            // not happened within the limit of 60.
            Assert.True(PlayerLoop.RunUntil(() => hive.queueComplete, 60));

            GameObject ads = new GameObject("AdManager");
            // The same inactive-then-active pattern puts the strategy on the object before
            // AdManager wakes up beside it.
            ads.SetActive(false);
            ads.AddComponent<LormeVelServiceStrategy>();
            AdManager manager = ads.AddComponent<AdManager>();
            ads.SetActive(true);
            // One frame lets the components' Start run before the manager is used.
            PlayerLoop.RunFrame();
            return manager;
        }

        [Fact]
        public void TheManifestSwitchesEachAdKindByItsPlacementAndAFailedCheckSwitchesBothOff()
        {
            // main_menu carries "enabled": true and rewarded_video carries only an interval of 3.
            // The assertions below tie these to interstitials staying on and rewarded video going
            // off.
            GameManifest.Load("{" + GameManifest.Economy + "," +
                "\"lormeveladapi\":{\"placements\":{\"main_menu\":{\"control\":{\"enabled\":true}},\"rewarded_video\":{\"control\":{\"interval\":3}}}}}");
            AdManager ads = StartAds();
            GameObject errorDialog = new GameObject("ErrorDialog");
            errorDialog.SetActive(false);
            // The dialog starts inactive, so its activation after a failed check can be seen.
            ads.errorDialog = errorDialog;
            // The manifest server is not here: a check ends as Manifest reports it to its listeners.
            MethodInfo checkCompleted = typeof(Manifest).GetMethod("NotifyListenersCheckCompleted", BindingFlags.NonPublic | BindingFlags.Instance);

            // Both kinds are on until a check completes.
            Assert.False(ads.InterstitialAdsDisabled);
            Assert.False(ads.RewardedVideoAdsDisabled);

            // A check whose first argument is false, with an empty message, applies the placements
            // without reporting an error.
            checkCompleted.Invoke(Manifest.Instance, new object[] { false, "", false });
            Assert.False(ads.InterstitialAdsDisabled);
            // A placement without an "enabled" switch is off.
            Assert.True(ads.RewardedVideoAdsDisabled);
            Assert.False(ads.PlayRewardedVideoAd());
            Assert.False(errorDialog.activeSelf);

            // A first argument of true with a message turns both kinds off and activates the error
            // dialog.
            checkCompleted.Invoke(Manifest.Instance, new object[] { true, "offline", false });
            Assert.True(ads.InterstitialAdsDisabled);
            Assert.True(ads.RewardedVideoAdsDisabled);
            Assert.True(errorDialog.activeSelf);
        }

        [Fact]
        public void AdViewsClearByAgeAndByTheSourcesToKeepAndPruneWhatEmpties()
        {
            // a1 gets views at -10, 0 and +5 minutes from noon, a2 one at -1, a3 one at noon, and
            // a second group holds d1.
            AdViewTracker tracker = new AdViewTracker();
            DateTime noon = new DateTime(2020, 5, 1, 12, 0, 0);
            tracker.AddView("arrangements", "a1", noon.AddMinutes(-10));
            tracker.AddView("arrangements", "a1", noon);
            tracker.AddView("arrangements", "a1", noon.AddMinutes(5));
            tracker.AddView("arrangements", "a2", noon.AddMinutes(-1));
            tracker.AddView("arrangements", "a3", noon);
            tracker.AddView("default_decor_item", "d1", noon);

            // Views at or before the time go, later ones stay.
            tracker.ClearViews("arrangements", "a1", noon);
            // Clearing a1 at noon removes the -10 and the 0 views and keeps only +5.
            Assert.Equal(new[] { noon.AddMinutes(5) }, tracker.GetViewTimes("arrangements", "a1"));
            // A source left empty is dropped.
            tracker.ClearViews("arrangements", "a2", noon);
            // a2's only view was at -1 minute, so a2 is gone and a1 and a3 remain.
            Assert.Equal(new[] { "a1", "a3" }, Keys(tracker.GetSourceIdEnumerator("arrangements")));
            Assert.Empty(tracker.GetViewTimes("arrangements", "a2"));

            // As Player.Load keeps the views of the arrangements still in the shop.
            tracker.ClearViews("arrangements", new List<string> { "a3" });
            Assert.Equal(new[] { "a3" }, Keys(tracker.GetSourceIdEnumerator("arrangements")));
            // Clearing one group leaves the other group's views untouched.
            Assert.Equal(1, tracker.GetViewCount("default_decor_item", "d1"));
            // a3's only view is at noon, so a3 is removed, the arrangements group is left empty
            // and is dropped, and asking for its sources then returns null.
            tracker.ClearViews("arrangements", "a3", noon);
            Assert.Equal(new[] { "default_decor_item" }, Keys(tracker.GetGroupIdEnumerator()));
            Assert.Null(tracker.GetSourceIdEnumerator("arrangements"));
        }

        /// <summary>
        /// Drains the enumerator and sorts ordinally.
        /// </summary>
        private static List<string> Keys(IEnumerator<string> keys)
        {
            var list = new List<string>();
            while (keys.MoveNext())
            {
                list.Add(keys.Current);
            }
            list.Sort(StringComparer.Ordinal);
            return list;
        }

        private static AdTrackerComponent NewAdTracker()
        {
            GameObject go = new GameObject("Player");
            go.SetActive(false);
            // The serialization key is set while the object is inactive, so the component is
            // already keyed when it wakes.
            AdTrackerComponent component = Serialized.Set(go.AddComponent<AdTrackerComponent>(), "m_serializationKey", "ads");
            go.SetActive(true);
            return component;
        }

        [Fact]
        public void SavedAdViewsLoadBackWithTheirTimesAndAnUnreadableTimeCountsAsAViewNow()
        {
            AdTrackerComponent saved = NewAdTracker();
            DateTime first = new DateTime(2020, 5, 1, 12, 0, 7);
            saved.adViewTracker.AddView("arrangements", "a1", first);
            saved.adViewTracker.AddView("arrangements", "a1", first.AddHours(1));
            saved.adViewTracker.AddView("default_decor_item", "d1", first);

            AdTrackerComponent loaded = NewAdTracker();
            // A round trip through the JSON string; the load must report success.
            Assert.True(loaded.LoadFromJsonString(saved.SerializeToJsonString()));

            Assert.Equal(new[] { first, first.AddHours(1) }, loaded.adViewTracker.GetViewTimes("arrangements", "a1"));
            Assert.Equal(new[] { first }, loaded.adViewTracker.GetViewTimes("default_decor_item", "d1"));

            // Taken one second early, so the range check below allows a time set during the load.
            DateTime before = Alvotia.RestfulService.ServiceSession.ServerNow.AddSeconds(-1);
            AdTrackerComponent damaged = NewAdTracker();
            // A view time that cannot be parsed does not fail the load: the view is kept with the
            // current server time.
            Assert.True(damaged.LoadFromJsonString("{\"arrangements\":{\"a1\":[\"not a time\"]}}"));
            DateTime view = Assert.Single(damaged.adViewTracker.GetViewTimes("arrangements", "a1"));
            Assert.InRange(view, before, Alvotia.RestfulService.ServiceSession.ServerNow);
        }
    }
}
