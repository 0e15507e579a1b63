/*
 * Exercises library code the game uses: the WELRIVEX state machine, catalogue loaders, the trie
 * lexicon, and the analytics event manager. The state tests build their machine on an inactive
 * GameObject, set private fields through Serialized.Set, then activate it and run frames. The
 * loader tests write JSON into the test's resources folder through Resource, which points
 * UNITY_RESOURCES_PATH at it. The explicit Dispose clears that variable again. The analytics tests
 * run inside WithManifest, which swaps in a fresh Manifest, and read the saved queue back out of
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Beldabex;
using Jalnodor.Libraries.Magic;
using Jalnodor.Libraries.Magic.Analytics;
using TinyJSON;
using UnityEngine;
using WELRIVEX;
using WELRIVEX.WordUtilities;
using Xunit;

namespace Beldabex.Tests
{
    public class LibrariesTests : EngineTest, IDisposable
    {
        /// <summary>
        /// An explicit interface method cannot be called by its simple name, so the call below
        /// reaches the inherited Dispose, not this one.
        /// </summary>
        void IDisposable.Dispose()
        {
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", null);
            Dispose();
        }

        /// <summary>Puts a text asset where Resources.Load finds it, under this test's own resources folder.</summary>
        private void Resource(string path, string text)
        {
            // Files land at <data path>/Resources/<path>.json. Every call points the variable at
            // the same root.
            string root = Path.Combine(DataPath, "Resources");
            string file = Path.Combine(root, path + ".json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", root);
        }

        // ---- WELRIVEX state machine ----

        private abstract class TestState : State
        {
            /// <summary>
            /// Records enter and exit in the order the machine calls them.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public int id = 0;
            public float updated;

            protected override void SetStateID()
            {
                // The ID comes from the id field, which the tests set before the machine is
                // activated.
                StateID = id;
            }

            public override void OnEnter()
            {
                Calls.Add("enter");
            }

            public override void OnExit()
            {
                Calls.Add("exit");
            }

            public override void UpdateState(float deltaTime)
            {
                // Accumulates elapsed time, so any positive value shows the state was updated.
                updated += deltaTime;
            }
        }

        private sealed class IdleState : TestState
        {
        }

        private sealed class RunState : TestState
        {
        }

        private sealed class Machine : StateMachine<TestState>
        {
        }

        private static Machine BuildMachine(int initial, params TestState[] states)
        {
            // The machine goes on the first state's GameObject, so every state passed in is
            // expected to share that object.
            Machine machine = states[0].gameObject.AddComponent<Machine>();
            Serialized.Set(machine, "m_states", states.ToList());
            // The value is matched against state IDs: the first test passes 20 with two states and
            // gets the state whose id is 20.
            Serialized.Set(machine, "m_initialStateIndex", initial);
            return machine;
        }

        [Fact]
        public void StateMachineEntersItsInitialStateUpdatesItAndSwitches()
        {
            GameObject go = new GameObject("Machine");
            // Inactive until the states and the machine are wired.
            go.SetActive(false);
            IdleState idle = Serialized.Set(go.AddComponent<IdleState>(), "id", 10);
            RunState run = Serialized.Set(go.AddComponent<RunState>(), "id", 20);
            Machine machine = BuildMachine(20, idle, run);
            go.SetActive(true);

            PlayerLoop.RunFrames(2);

            Assert.Same(run, machine.CurrentState);
            Assert.Equal(new[] { "enter" }, run.Calls);
            Assert.True(run.updated > 0.0f);
            // Only the current state is updated.
            Assert.Equal(0.0f, idle.updated);

            machine.SwitchState(10);

            Assert.Same(idle, machine.CurrentState);
            // PrevStateID holds the ID of the state just left.
            Assert.Equal(20, machine.PrevStateID);
            Assert.Equal(new[] { "enter", "exit" }, run.Calls);
            Assert.Equal(new[] { "enter" }, idle.Calls);
        }

        [Fact]
        public void StateMachineKeepsTheFirstOfTwoIdsAndIgnoresUnknownOrCurrentSwitches()
        {
            GameObject go = new GameObject("Machine");
            go.SetActive(false);
            IdleState first = Serialized.Set(go.AddComponent<IdleState>(), "id", 1);
            // A second state with the same ID as the first, which the machine is shown not to
            // take.
            IdleState twin = Serialized.Set(go.AddComponent<IdleState>(), "id", 1);
            RunState run = Serialized.Set(go.AddComponent<RunState>(), "id", 2);
            Machine machine = BuildMachine(1, first, twin, run);
            go.SetActive(true);
            PlayerLoop.RunFrame();

            Assert.Same(first, machine.CurrentState);
            // The run state is already in the machine, so adding it again is refused.
            Assert.False(machine.AddState(run));

            // An unknown ID, then the current ID: neither switch runs any exit or enter.
            machine.SwitchState(99);
            machine.SwitchState(1);

            Assert.Same(first, machine.CurrentState);
            Assert.Equal(new[] { "enter" }, first.Calls);
            Assert.Empty(twin.Calls);
            // No switch ever happened, so the previous ID is still 0.
            Assert.Equal(0, machine.PrevStateID);
        }

        // ---- Catalog<T> through Loader<T> ----

        private const string SeedsPath = "Data/Beldabex/Cataloging/Seeds";

        [Fact]
        public void SeedCatalogueLoaderFillsTheCatalogueFromItsDataFile()
        {
            // The lotus entry has no Description or Value, and its Stats give only Rarity.
            Resource(SeedsPath, @"[
                {""ID"": ""rose"", ""Name"": ""Rose"", ""Description"": ""Red"", ""Tag"": ""seed"", ""Value"": 40, ""Terrain"": 5,
                 ""Stats"": {""Fragrance"": 3, ""Brilliance"": 4, ""Presence"": 2, ""Longevity"": 1, ""Rarity"": 2}},
                {""ID"": ""lotus"", ""Name"": ""Lotus"", ""Tag"": ""seed"", ""Terrain"": 8, ""Stats"": {""Rarity"": 5}}
            ]");
            SeedCatalogue<SeedEntry_Depricated> catalogue = new SeedCatalogue<SeedEntry_Depricated>();
            SeedCatalogueLoader<SeedEntry_Depricated> loader = new SeedCatalogueLoader<SeedEntry_Depricated>();
            loader.m_filePath = SeedsPath;

            Assert.True(loader.Load(catalogue));

            Assert.Equal(new[] { "rose", "lotus" }, catalogue.Keys);
            SeedEntry_Depricated rose = catalogue["rose"];
            Assert.Equal("Rose", rose.Name);
            Assert.Equal("Red", rose.Description);
            Assert.Equal((int)BeldabexResources.BeldabexTag.Seed, rose.Tag);
            Assert.Equal(new[] { 3, 4, 2, 1, 2 }, new[] { rose.Fragrance, rose.Brilliance, rose.Presence, rose.Longevity, rose.Rarity });
            Assert.Equal(40, rose.Value);
            // Terrain 5 is read as the flags Soil | Rock.
            Assert.Equal(SeedEntry_Depricated.Terrain.Soil | SeedEntry_Depricated.Terrain.Rock, rose.TerrainType);
            // A missing Description becomes an empty string, not null.
            Assert.Equal(string.Empty, catalogue["lotus"].Description);

            List<SeedEntry_Depricated> byRarity = new List<SeedEntry_Depricated>(catalogue.Values);
            SeedCatalogue<SeedEntry_Depricated>.SortByStat(ref byRarity, SeedEntry_Depricated.Stat.Rarity);
            // The sort orders by rarity, highest first: lotus (5) before rose (2).
            Assert.Equal(new[] { "lotus", "rose" }, byRarity.Select(e => e.ID));
        }

        [Fact]
        public void SimpleLoaderAddsNothingForAMissingOrNonArrayFileAndStopsAtADuplicateId()
        {
            // A single object rather than an array.
            Resource("Data/Libraries/Object", @"{""ID"": ""rose""}");
            Resource("Data/Libraries/Twice", @"[{""ID"": ""rose"", ""Name"": ""First""}, {""ID"": ""rose"", ""Name"": ""Second""}, {""ID"": ""tulip""}]");
            SeedCatalogue<SeedEntry_Depricated> catalog = new SeedCatalogue<SeedEntry_Depricated>();
            SeedCatalogueLoader<SeedEntry_Depricated> loader = new SeedCatalogueLoader<SeedEntry_Depricated>();

            loader.m_filePath = "Data/Libraries/Missing";
            // A missing file and a non-array file both return false and add nothing.
            Assert.False(loader.Load(catalog));
            loader.m_filePath = "Data/Libraries/Object";
            Assert.False(loader.Load(catalog));
            Assert.Empty(catalog);

            loader.m_filePath = "Data/Libraries/Twice";
            // The second "rose" throws, leaving the first entry in place and never reaching
            // "tulip".
            Assert.Throws<ArgumentException>(() => loader.Load(catalog));
            Assert.Equal("First", Assert.Single(catalog.Values).Name);
        }

        // ---- trie word search ----

        [Fact]
        public void LexiconMatchesExactlyOnlyAWholeWord()
        {
            string[] words = { "rose", "primrose", "tulip" };
            Lexicon infix = new Lexicon(LexicalSearchType.Infix);
            infix.Populate(words);
            Lexicon prefix = new Lexicon(LexicalSearchType.Prefix);
            prefix.Populate(words);

            // The infix lexicon matches "rose" as a whole word, while the prefix lexicon's "pri"
            // is only the start of "primrose".
            Assert.True(infix.Search("rose").ExactMatch);
            Assert.False(prefix.Search("pri").ExactMatch);
        }

        // ---- analytics event queue ----

        private const string QueueKey = "Jalnodor.Libraries.Magic.Analytics.PendingEvents";

        /// <summary>
        /// Runs the body with a Manifest of its own as Manifest.Instance (the program has exactly
        /// one), loaded from the manifest saved in this test's data folder, and puts the previous
        /// instance back afterwards.
        /// </summary>
        private static void WithManifest(string manifestJson, Action body)
        {
            // The private static field behind Manifest.Instance is read by reflection, so it can
            // be cleared and later restored.
            FieldInfo instance = typeof(Manifest).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            object previous = instance.GetValue(null);
            instance.SetValue(null, null);
            try
            {
                if (manifestJson != null)
                {
                    // The manifest file is written to persistent data, and a stored hash is set
                    // alongside it.
                    Directory.CreateDirectory(Application.persistentDataPath);
                    File.WriteAllText(Path.Combine(Application.persistentDataPath, "Jalnodor.Libraries.Magic.Manifest"), manifestJson);
                    PlayerPrefs.SetString("Jalnodor.Libraries.Magic.Manifest.Hash", "h");
                }
                Manifest manifest = new Manifest();
                // Set before initialising, so no check runs on launch.
                manifest.autoCheckOnLaunch = false;
                manifest.PreInitialize();
                manifest.Initialize(null);
                EventProperties.InitializeProperties();
                body();
            }
            finally
            {
                // Restored in finally, so a failing body still puts the previous instance back.
                instance.SetValue(null, previous);
            }
        }

        private static EventProperties Event(string name)
        {
            return EventProperties.CreateEvent(name, "garden", null, null, "1");
        }

        private static string[] SavedEventNames()
        {
            // Turns the saved queue JSON back into events and lists their names in queue order.
            return JSON.Load(PlayerPrefs.GetString(QueueKey)).Make<List<MagicEvent>>().Select(e => e.eventProps.Name).ToArray();
        }

        [Fact]
        public void EventManagerSavesQueuedAnalyticsEventsAndLoadsThemBack()
        {
            WithManifest(null, () =>
            {
                EventManager events = new EventManager();
                events.Initialize(null);

                Assert.True(events.AddEvent(Event("tap")));
                Assert.True(events.AddEvent(Event("hint"), EventFlags.DISPOSABLE));
                // LateUpdate saves the queue: only "tap" is written, and the disposable "hint" is
                // left out.
                events.LateUpdate();

                ProxyObject saved = (ProxyObject)Assert.Single((ProxyArray)JSON.Load(PlayerPrefs.GetString(QueueKey)));
                Assert.Equal((int)MagicEventType.ANALYTICS_EVENT, (int)saved["type"]);
                Assert.Equal("tap", (string)((ProxyObject)saved["eventProps"])["n"]);
                Assert.Equal("3.0.0.0", PlayerPrefs.GetString(QueueKey + ".Version"));

                // A new manager loads the saved "tap", then adds "buy" after it.
                EventManager relaunched = new EventManager();
                relaunched.Initialize(null);
                relaunched.AddEvent(Event("buy"));
                relaunched.LateUpdate();
                Assert.Equal(new[] { "tap", "buy" }, SavedEventNames());
            });
        }

        [Fact]
        public void EventManagerReplacesReplaceableEventsKeepsCriticalOnesWhenFullAndDropsAllWhenTrackingStops()
        {
            // The queue holds at most three events.
            WithManifest(@"{""analytics"": {""maxqueuesize"": 3}}", () =>
            {
                EventManager events = new EventManager();
                events.Initialize(null);

                events.AddEvent(Event("critical"), EventFlags.CRITICAL);
                events.AddEvent(Event("normal1"), EventFlags.NORMAL);
                events.AddEvent(Event("normal2"), EventFlags.NORMAL);
                events.AddEvent(Event("normal3"), EventFlags.NORMAL);
                events.SaveQueueNow();
                // The fourth event pushes out the oldest normal one, "normal1", while the critical
                // event stays.
                Assert.Equal(new[] { "critical", "normal2", "normal3" }, SavedEventNames());

                events.AddEvent(Event("level1"), EventFlags.REPLACEABLE);
                events.AddEvent(Event("level2"), EventFlags.REPLACEABLE);
                events.SaveQueueNow();
                // "level2" replaces "level1", and "normal2" is dropped to keep the queue at three.
                Assert.Equal(new[] { "critical", "normal3", "level2" }, SavedEventNames());

                events.trackingEvents = false;
                // Stopping tracking deletes the saved queue and makes AddEvent refuse new events.
                Assert.False(PlayerPrefs.HasKey(QueueKey));
                Assert.False(events.AddEvent(Event("late")));
            });
        }
    }
}
