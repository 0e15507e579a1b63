/*
 * Exercises the progression, experience, economy and word-filter code through xUnit facts, each
 * building its objects from literals and checking the results after a fixed sequence of calls. The
 * progress facts share one builder that makes an aggregate of three keyed trackers and records its
 * completion events into a list the caller owns, so a fact can compare the exact order of events.
 * The experience facts pair an ExperienceManager with a level data provider, and they set the
 * provider and call Initialize before any experience is added. The economy facts build converters
 * either from JSON or through setters. The last facts cover the word filter and the whitelist
 * validator.
 */
using System.Collections.Generic;
using Alvotia;
using Alvotia.Economy;
using Alvotia.Progression;
using Alvotia.Progression.Experience;
using Alvotia.Utils;
using Beldabex;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    public class AlvotiaProgressTests : EngineTest
    {
        /// <summary>
        /// Builds an aggregate of three trackers, id_aggregate_1 to id_aggregate_3, with targets 2,
        /// 4 and 6 (12 in all). Each tracker's verification key is its own ID, so a keyed
        /// LogProgress moves only the matching child. A child completion is logged as "child
        /// &lt;id&gt;" and the aggregate's own completion as "complete aggregate_tracker".
        /// </summary>
        private static AggregateProgressTracker<ProgressTracker> Aggregate(List<string> log)
        {
            AggregateProgressTracker<ProgressTracker> aggregate = new AggregateProgressTracker<ProgressTracker>("aggregate_tracker");
            for (int i = 1; i <= 3; ++i)
            {
                string id = "id_aggregate_" + i;
                aggregate.AddTracker(new ProgressTracker(id, i * 2, id));
            }
            aggregate.ProgressCompleteEvent += t => log.Add("complete " + t.ID);
            aggregate.TrackerProgressCompleteEvent += (a, t) => log.Add("child " + t.ID);
            return aggregate;
        }

        [Fact]
        public void AggregateSumsItsTrackersAndCompletesWhenTheLastOneDoes()
        {
            List<string> log = new List<string>();
            AggregateProgressTracker<ProgressTracker> aggregate = Aggregate(log);

            // Child 1 is clamped at its target 2 and completes, child 3 takes 3 of its 6, and
            // child 2 reaches exactly 4 and completes. The sum is 2 + 4 + 3 = 9 of 12, with two
            // child events logged in the order the children completed.
            aggregate.LogProgress(5, "id_aggregate_1");
            aggregate.LogProgress(3, "id_aggregate_3");
            aggregate.LogProgress(4, "id_aggregate_2");
            Assert.Equal(new[] { "child id_aggregate_1", "child id_aggregate_2" }, log);
            Assert.Equal(9.0f, aggregate.Progress);
            Assert.Equal(12.0f, aggregate.ProgressTarget);
            Assert.False(aggregate.IsComplete);

            // The second 3 brings child 3 to 6, so the last child completes. The aggregate fires
            // its own completion only after that child event.
            aggregate.LogProgress(3, "id_aggregate_3");

            Assert.Equal(new[] { "child id_aggregate_1", "child id_aggregate_2", "child id_aggregate_3", "complete aggregate_tracker" }, log);
            Assert.True(aggregate.IsComplete);
            Assert.Equal(1.0f, aggregate.CompletionRatio);
        }

        [Fact]
        public void LinearTrackerFillsItsTrackersInTurnCarryingTheSurplus()
        {
            LinearProgressTracker<ProgressTracker> linear = new LinearProgressTracker<ProgressTracker>("linear_tracker");
            for (int i = 1; i <= 3; ++i)
            {
                linear.AddTracker(new ProgressTracker("linear_aggregate_" + i, i * 2));
            }
            List<string> log = new List<string>();
            linear.ProgressCompleteEvent += t => log.Add("complete " + t.ID);
            linear.TrackerProgressCompleteEvent += (a, t) => log.Add("child " + t.ID);
            // Called once the trackers are added and before the first LogProgress, which then
            // starts at linear_aggregate_1.
            linear.RefreshActiveTracker();

            // The 5 fills linear_aggregate_1 (target 2) and carries the surplus 3 into
            // linear_aggregate_2, which becomes the active tracker.
            linear.LogProgress(5);
            Assert.Equal("linear_aggregate_2", linear.ActiveTracker.ID);
            Assert.Equal(3.0f, linear.ActiveTracker.Progress);
            // A negative amount empties only the active tracker, to 0 rather than -7. The
            // completed first tracker is not reopened and keeps its 2.
            linear.LogProgress(-10);
            Assert.Equal(0.0f, linear.ActiveTracker.Progress);
            Assert.Equal(2.0f, linear.Trackers["linear_aggregate_1"].Progress);

            // The 10 exactly covers the remaining 4 of tracker 2 and 6 of tracker 3, so both
            // complete in one call. The linear tracker then completes with 2 + 4 + 6 = 12.
            linear.LogProgress(10);

            Assert.Equal(new[] { "child linear_aggregate_1", "child linear_aggregate_2", "child linear_aggregate_3", "complete linear_tracker" }, log);
            Assert.Equal(12.0f, linear.Progress);
        }

        [Fact]
        public void TrackerTakesOnlyVerifiedProgressClampsItAndCompletesOnceEachTimeItReachesTheTarget()
        {
            // The target is 4 and the verification key is "orders"; only calls that carry that key
            // count.
            ProgressTracker tracker = new ProgressTracker("daily", 4, "orders");
            int completions = 0;
            tracker.ProgressCompleteEvent += t => ++completions;

            // Neither the keyless call nor the call keyed "harvest" changes the progress.
            tracker.LogProgress(3);
            tracker.LogProgress(3, "harvest");
            Assert.Equal(0.0f, tracker.Progress);
            // Negative progress is clamped at 0.
            tracker.LogProgress(-2, "orders");
            Assert.Equal(0.0f, tracker.Progress);
            // With 3 of 4, the tracker has 1 left and a ratio of 3 / 4 = 0.75.
            tracker.LogProgress(3, "orders");
            Assert.Equal(1.0f, tracker.ProgressLeft);
            Assert.Equal(0.75f, tracker.CompletionRatio);
            // The 9 is clamped to the target 4 and completes once. The further 1 finds the tracker
            // already at 4 and fires no second completion.
            tracker.LogProgress(9, "orders");
            tracker.LogProgress(1, "orders");
            Assert.Equal(4.0f, tracker.Progress);
            Assert.Equal(1, completions);
            // Dropping below the target and then setting it again counts as a new completion,
            // which raises the count to 2.
            tracker.SetProgress(1, "orders");
            tracker.SetProgress(4, "orders");
            Assert.Equal(2, completions);
        }

        [Fact]
        public void AggregateStorageSavesEachTrackerAndLoadsItBack()
        {
            AggregateLocalStorageHandler<AggregateProgressTracker<ProgressTracker>> storage = new AggregateLocalStorageHandler<AggregateProgressTracker<ProgressTracker>>();
            AggregateProgressTracker<ProgressTracker> saved = Aggregate(new List<string>());
            // Child 1 is saved at 1 of 2 and child 3 at 6 of 6, complete; child 2 stays at 0.
            saved.LogProgress(1, "id_aggregate_1");
            saved.LogProgress(6, "id_aggregate_3");
            storage.Save(saved);

            List<string> log = new List<string>();
            // A fresh aggregate with its own log receives the saved values. Restoring child 3 at
            // its target fires its child event during the load. The aggregate itself stays
            // incomplete and logs no completion.
            AggregateProgressTracker<ProgressTracker> loaded = Aggregate(log);
            storage.Load(loaded);

            Assert.Equal(1.0f, loaded.Trackers["id_aggregate_1"].Progress);
            Assert.Equal(0.0f, loaded.Trackers["id_aggregate_2"].Progress);
            Assert.Equal(6.0f, loaded.Trackers["id_aggregate_3"].Progress);
            Assert.Equal(new[] { "child id_aggregate_3" }, log);
        }

        [Fact]
        public void ExperienceLevelsUpFromTheProvidersLevelTable()
        {
            // As these facts expect, the provider's targets are 500 from level 1, 1000 from level
            // 2, 1500 from level 3 and 2000 from level 4.
            TestLevelDataProvider provider = new TestLevelDataProvider();
            ExperienceManager<LevelData> xp = new ExperienceManager<LevelData>();
            xp.LevelDataProvider = provider;
            List<int> levels = new List<int>();
            // The handler is subscribed before Initialize, so the 1 in the expected levels comes
            // from Initialize itself.
            xp.LevelReachedEvent += (manager, data, diff) => levels.Add(data.Level);
            xp.Initialize(0, provider.GetLevelData(1), provider.GetLevelData(2));

            // The 600 passes the 500 threshold, giving level 2 with 600 - 500 = 100 carried toward
            // the next target of 1000.
            xp.IncrementExperience(600);

            Assert.Equal(new[] { 1, 2 }, levels);
            Assert.Equal(2, xp.Level);
            Assert.Equal(100.0f, xp.Experience);
            Assert.Equal(1000.0f, xp.ExperienceTarget);
            Assert.Equal(3, xp.NextLevelData.Level);
        }

        [Fact]
        public void ExperienceLevelsUpAtTheExactThresholdAndCrossesSeveralLevelsInOneGain()
        {
            TestLevelDataProvider provider = new TestLevelDataProvider();
            ExperienceManager<LevelData> xp = new ExperienceManager<LevelData>();
            xp.LevelDataProvider = provider;
            xp.Initialize(0, provider.GetLevelData(1), provider.GetLevelData(2));
            List<int> levels = new List<int>();
            List<int> gains = new List<int>();
            // The handler is subscribed after Initialize, so level 1 is not reported here.
            xp.LevelReachedEvent += (manager, data, diff) => levels.Add(data.Level);
            xp.ExperienceGainedEvent += (manager, gained, origin) => gains.Add(gained);

            // The 499 stays one short of 500. The extra 1 reaches it exactly, which levels up with
            // nothing carried over.
            xp.IncrementExperience(499);
            Assert.Equal(1, xp.Level);
            xp.IncrementExperience(1);
            Assert.Equal(2, xp.Level);
            Assert.Equal(0.0f, xp.Experience);
            // Zero and negative gains raise no gain event and leave the experience at 0; otherwise
            // the 200 checked below would be 150.
            xp.IncrementExperience(0);
            xp.IncrementExperience(-50);

            // The 2700 covers 1000 to reach level 3 and 1500 to reach level 4, leaving 200 toward
            // 2000. The jump is reported as one level event for level 4, not one event per level.
            xp.IncrementExperience(1000 + 1500 + 200);

            Assert.Equal(new[] { 2, 4 }, levels);
            Assert.Equal(new[] { 499, 1, 2700 }, gains);
            Assert.Equal(4, xp.Level);
            Assert.Equal(200.0f, xp.Experience);
            Assert.Equal(2000.0f, xp.ExperienceTarget);
            Assert.Equal(5, xp.NextLevelData.Level);
        }

        [Fact]
        public void LevelUpReportsWhatTheNewLevelUnlocksFromTheFactoredConfig()
        {
            // Entry n of level_factors describes level n. The first factor 1.5 gives level 1 a
            // target of 100 × 1.5 = 150, and the entries for levels 2 and 3 unlock planter_b with
            // counts 1 and 2.
            string config = "{\"base_xp\":100,\"level_factors\":[{\"xp_factor\":1.5},{\"xp_factor\":2,\"data\":[{\"id\":\"planter_b\",\"tag\":\"\",\"val\":1}]},{\"xp_factor\":2,\"data\":[{\"id\":\"planter_b\",\"tag\":\"\",\"val\":2}]}]}";
            FactoredXpDataProvider provider = new FactoredXpDataProvider(config);
            ExperienceManager<BeldabexLevelData> xp = new ExperienceManager<BeldabexLevelData>();
            xp.LevelDataProvider = provider;
            xp.Initialize(0, provider.GetLevelData(1), provider.GetLevelData(2));
            Dictionary<string, StateData> unlocked = null;
            xp.LevelReachedEvent += (manager, data, diff) => unlocked = diff;
            int unlockLevel;

            Assert.Equal(150.0f, xp.ExperienceTarget);
            // At level 1 planter_b is locked, and the out value names level 2, the first level
            // that unlocks it.
            Assert.False(xp.IsUnlocked("planter_b", out unlockLevel));
            Assert.Equal(2, unlockLevel);

            // Exactly 150 reaches level 2, whose target is 300 (150 × the second factor 2). The
            // diff passed to LevelReachedEvent carries planter_b with count 1.
            xp.IncrementExperience(150);

            Assert.Equal(2, xp.Level);
            Assert.Equal(300.0f, xp.ExperienceTarget);
            Assert.Equal(1, unlocked["planter_b"].Count);
            Assert.True(xp.IsUnlocked("planter_b", out unlockLevel));
            // GetUnlockLevel takes a count: one planter_b unlocks at level 2 and two at level 3.
            Assert.Equal(2, provider.GetUnlockLevel("planter_b", 1));
            Assert.Equal(3, provider.GetUnlockLevel("planter_b", 2));

            // The 300 reaches level 3, and that level's diff reports the count 2 from the third
            // entry.
            xp.IncrementExperience(300);

            Assert.Equal(3, xp.Level);
            Assert.Equal(2, unlocked["planter_b"].Count);
        }

        [Fact]
        public void EconomyConverterGoesThroughPointsAndAppliesTheHighestReachedThreshold()
        {
            // The ratios are 2 for coins and 0.5 for gems, and the flowers thresholds are
            // deliberately listed out of order.
            EconomyConverter converter = EconomyConverterJsonSerializer.CreateConverter(
                "{\"coins\":2,\"gems\":0.5,\"dep_ratios\":[{\"tag\":\"flowers\",\"ratios\":[[500,1.25],[0,1],[100,1.1]]}]}");

            // Points to value multiplies by the ratio (20 × 2 = 40), and value to points divides
            // by it (20 / 2 = 10). Value to value goes through points: 20 coins → 10 points → 10 ×
            // 0.5 = 5 gems.
            Assert.Equal(40.0f, converter.PointsToValue("coins", 20));
            Assert.Equal(10.0f, converter.ValueToPoints("coins", 20));
            Assert.Equal(5.0f, converter.ValueToValue("coins", 20, "gems"));
            // The 100 meets the 100 threshold exactly, so 100 × 1.1 = 110, compared to three
            // decimals. The 499 stays under 500 and keeps 1.1. The 600 takes the highest threshold
            // it reaches, so 600 × 1.25 = 750, whatever the order in the JSON.
            Assert.Equal(110.0f, converter.ManipulatePoints("flowers", 100), 3);
            Assert.Equal(1.1f, converter.GetManipulationRatio("flowers", 499));
            Assert.Equal(750.0f, converter.ManipulatePoints("flowers", 600));
        }

        [Fact]
        public void EconomyConverterGivesNothingForUnknownEconomiesAndRefusesAnEmptyKey()
        {
            EconomyConverter converter = new EconomyConverter();
            converter.SetEconomyRatio("coins", 2);
            converter.SetEconomyRatio("debt", -1);
            converter.SetManipulationRatio("boost", 10, 2);
            // A second ratio for the same boost threshold replaces the first, so 3 applies below.
            converter.SetManipulationRatio("boost", 10, 3);

            // Unknown economies convert to 0 in every direction. Value to points with the negative
            // debt ratio also gives 0.
            Assert.Equal(0.0f, converter.PointsToValue("tokens", 5));
            Assert.Equal(0.0f, converter.ValueToPoints("tokens", 5));
            Assert.Equal(0.0f, converter.ValueToPoints("debt", 5));
            Assert.Equal(0.0f, converter.ValueToValue("tokens", 5, "coins"));
            // Below the only threshold the ratio is 1. At 10 it is 3, giving 30, and an unknown
            // tag returns the points unchanged.
            Assert.Equal(1.0f, converter.GetManipulationRatio("boost", 9));
            Assert.Equal(30.0f, converter.ManipulatePoints("boost", 10));
            Assert.Equal(7.0f, converter.ManipulatePoints("none", 7));
            // An empty economy key is rejected with ArgumentException.
            Assert.Throws<System.ArgumentException>(() => converter.SetEconomyRatio("", 1));
        }

        [Fact]
        public void WordFilterFindsBannedWordsUnlessTheWholeWordIsAllowed()
        {
            WordFilter filter = new WordFilter();
            // The first JSON lists the banned words and the second lists the allowed words.
            new WordFilterSerializer().Deserialize(ref filter, "{\"words\":[\"ass\",\"bad word\"]}", "{\"words\":[\"class\"]}");

            // verifyString returns the banned word it finds, or "" when there is none. "Class"
            // matches the allowed "class" regardless of case, so the "ass" inside it is ignored.
            Assert.Equal("", filter.verifyString("My Class garden"));
            // Banned words match inside other words and regardless of case. An allowed word only
            // exempts a whole word, so "classy" still yields "ass".
            Assert.Equal("ass", filter.verifyString("a BADASS garden"));
            Assert.Equal("ass", filter.verifyString("classy"));
            // A banned phrase needs its space: "bad word" matches, but "badword" does not.
            Assert.Equal("bad word", filter.verifyString("what a bad word"));
            Assert.Equal("", filter.verifyString("what a badword"));
            // With the second argument false, the uppercase "ASS" gives no match. An empty string
            // gives "".
            Assert.Equal("", filter.verifyString("ASS", false));
            Assert.Equal("", filter.verifyString(""));
        }

        [Fact]
        public void WhitelistValidatorAcceptsListedItemsOrRejectsThemAsABlacklist()
        {
            WhitelistValidator<string> validator = new WhitelistValidator<string>();
            validator.m_list = new List<string> { "level_up", "purchase" };

            // By default the validator accepts only the listed items. Clearing m_isWhitelist
            // inverts it into a blacklist.
            Assert.True(validator.IsWhitelisted("purchase"));
            Assert.False(validator.IsWhitelisted("tap"));
            validator.m_isWhitelist = false;
            Assert.False(validator.IsWhitelisted("purchase"));
            Assert.True(validator.IsWhitelisted("tap"));
        }
    }
}
