/*
 * Tests the Beldabex tutorial system: tutorials loaded from JSON through BeldabexTutorialLoader,
 * played against a local player, and single conditions evaluated on their own. JoinPlayer builds
 * the small scene every test needs and fills the player's stores from JSON entry strings built
 * with Entry and Certificate; Holds builds one condition through the same loader and evaluates it
 * at once against that player. The play tests pump the player loop and change resource counts to
 * drive a tutorial through begin, steps and complete. The condition tests check inclusive bounds,
 * the val inversion, the order stores are searched in, and the order tutorials are listed in.
 */
using Alvotia.Tutorials;
using Jalnodor.Libraries.Magic;
using SimpleJSON;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    public class TutorialTests : EngineTest
    {
        /// <summary>
        /// The scene the tutorials run in: the scene manager and analytics the tutorial manager's
        /// Update and completion reach, the PlayerManager with the loaded local player (its
        /// resources, greenhouse and decor inventories filled from saved data as Player.Load hands
        /// it to each component), and the BeldabexTutorialManager.
        /// </summary>
        private static Player JoinPlayer(string resourceEntries, string greenhouseEntries = "", string decorEntries = "", string experience = null)
        {
            // The scene manager and analytics objects are created before the player and tutorial
            // manager.
            new GameObject("SceneManager").AddComponent<Alvotia.SceneManagement.SceneManager>();
            new GameObject("Analytics").AddComponent<BeldabexAnalytics>();
            // The experience component takes its level provider from the manifest when it wakes;
            // the manifest node has set one up by then.
            if (experience != null && Manifest.Instance == null)
            {
                // Made only when experience data is loaded and no manifest is live, so an existing
                // manifest is left in place.
                new Manifest().PreInitialize();
            }
            // The player is instantiated as a child of a new PlayerManager object.
            Player player = PlayerPrefab.Create(new GameObject("PlayerManager").AddComponent<PlayerManager>().transform);
            // Entries are joined into an "entries" array, so an empty string gives an empty array;
            // counts and sizes are strings, as in saved data.
            player.GetComponent<ResourcesComponent>().LoadFromJsonNode(JSON.Parse("{\"entries\":[" + resourceEntries + "]}"));
            player.GetComponent<GreenhouseComponent>().LoadFromJsonNode(JSON.Parse("{\"entries\":[" + greenhouseEntries + "],\"size\":\"500\"}"));
            player.GetComponent<DecorInventoryComponent>().LoadFromJsonNode(JSON.Parse("{\"entries\":[" + decorEntries + "],\"size\":\"50\"}"));
            if (experience != null)
            {
                // The experience JSON is passed whole, unlike the entry lists wrapped above.
                player.GetComponent<ExperienceComponent>().LoadFromJsonNode(JSON.Parse(experience));
            }
            // Registers the loaded player with the manager before the tutorial manager exists.
            PlayerManager.Instance.CurrentPlayer = player;

            GameObject tutorials = new GameObject("TutorialManager");
            // Unity defers Awake for a component added to an inactive object, so
            // BeldabexTutorialManager wakes only when the object is activated, with the component
            // already attached.
            tutorials.SetActive(false);
            tutorials.AddComponent<BeldabexTutorialManager>();
            tutorials.SetActive(true);
            return player;
        }

        private static string Entry(string id, string tag, int count)
        {
            // Count is written as a quoted string: Entry("coins", "econ", 80) gives
            // {"id":"coins","tag":"econ","count":"80"}.
            return "{\"id\":\"" + id + "\",\"tag\":\"" + tag + "\",\"count\":\"" + count + "\"}";
        }

        /// <summary>
        /// One tutorial_cert entry tagged certificate with count 1, given to the player in both
        /// play tests.
        /// </summary>
        private const string Certificate = "{\"id\":\"tutorial_cert\",\"tag\":\"certificate\",\"count\":\"1\"}";

        [Fact]
        public void LoadedTutorialWaitsOnItsConditionsThenRunsBeginStepAndCompleteInOrder()
        {
            // The player starts on 80 coins, below the begin condition's 100.
            Player player = JoinPlayer(Certificate + "," + Entry("coins", "econ", 80));
            // Each segment's condition only holds once the previous segment's action has run.
            const string json = @"{
                ""Welcome"": {
                    ""begin"": { ""conditions"": [ { ""name"": ""ResourceCount"", ""id"": ""coins"", ""min"": 100 } ],
                               ""actions"": [ { ""name"": ""AddResource"", ""id"": ""gems"", ""tag"": ""econ"", ""count"": 3 } ] },
                    ""steps"": [ { ""conditions"": [ { ""name"": ""ResourceCount"", ""id"": ""gems"", ""min"": 3 } ],
                                 ""actions"": [ { ""name"": ""AddResource"", ""id"": ""coins"", ""tag"": ""econ"", ""count"": 20 } ] } ],
                    ""complete"": { ""conditions"": [ { ""name"": ""ResourceCount"", ""id"": ""coins"", ""min"": 120 } ] }
                }
            }";
            TutorialManager.Instance.Load(BeldabexTutorialLoader.Get(), json);
            Assert.True(TutorialManager.Play());

            // With 80 coins nothing has begun after 3 frames: no gems and no current step.
            PlayerLoop.RunFrames(3);
            Assert.False(player.Resources.Contains("gems"));
            Assert.True(TutorialManager.Instance.GetTutorial("Welcome").CurrentStep < 0);

            // Trace: 100 coins lets begin add 3 gems; gems at 3 lets the step add 20 coins; 120
            // coins meets the complete condition.
            player.Resources.SetCount("coins", 100);
            Assert.True(PlayerLoop.RunUntil(() => TutorialManager.Instance.GetTutorialComplete("Welcome"), 10));

            Assert.Equal(3, player.Resources.GetCount("gems"));
            Assert.Equal(120, player.Resources.GetCount("coins"));
            // Completion stores a TutorialComplete_Welcome resource of 1 and removes the tutorial
            // from GetTutorial.
            Assert.Equal(1, player.Resources.GetCount("TutorialComplete_Welcome"));
            Assert.Null(TutorialManager.Instance.GetTutorial("Welcome"));
        }

        [Fact]
        public void ATutorialBegunByItsEventWithNoBypassConditionsRunsItsBeginActions()
        {
            // With no coins the only step (coins at least 1) never holds, so the tutorial cannot
            // complete.
            Player player = JoinPlayer(Certificate);
            TutorialManager.Instance.Load(BeldabexTutorialLoader.Get(), @"{
                ""Shop"": {
                    ""begin"": { ""event"": { ""name"": ""ShopOpened"" },
                               ""actions"": [ { ""name"": ""AddResource"", ""id"": ""gems"", ""tag"": ""econ"", ""count"": 3 } ] },
                    ""steps"": [ { ""conditions"": [ { ""name"": ""ResourceCount"", ""id"": ""coins"", ""min"": 1 } ] } ]
                }
            }");
            Assert.True(TutorialManager.Play());
            PlayerLoop.RunFrames(3);

            // Begin has an event and no conditions, so pushing the event runs its actions: 3 gems.
            Alvotia.EventDispatcher.EventDispatcher.PushEvent("ShopOpened");
            PlayerLoop.RunFrames(3);

            Assert.False(TutorialManager.Instance.GetTutorialComplete("Shop"));
            Assert.Equal(3, player.Resources.GetCount("gems"));
        }

        private static bool Holds(string conditionJson)
        {
            // The condition is created from the loader and evaluated once, against the player
            // JoinPlayer set up.
            return BeldabexTutorialLoader.Get().CreateCondition(JSON.Parse(conditionJson)).Evaluate();
        }

        [Fact]
        public void InventoryConditionsSearchEveryStoreAndHonourBoundsAndInvert()
        {
            // Resources hold rose_seed 1; the greenhouse holds rose_seed 5 and pot 4; decor holds
            // bench 2.
            JoinPlayer(Entry("rose_seed", "seed", 1),
                "{\"id\":\"rose_seed\",\"tag\":\"seed\",\"count\":\"5\",\"purch\":\"True\"}," +
                "{\"id\":\"pot\",\"tag\":\"pltr\",\"count\":\"4\",\"purch\":\"True\"}",
                Entry("bench", "dcr_base", 2));

            // Greenhouse counts are read when resources lack the id; bounds are inclusive.
            Assert.True(Holds("{\"name\":\"InventoryCount\",\"id\":\"pot\",\"min\":4,\"max\":4}"));
            // Pot's count of 4 is below a minimum of 5.
            Assert.False(Holds("{\"name\":\"InventoryCount\",\"id\":\"pot\",\"min\":5}"));
            // Bench is found in the decor inventory, with count 2 meeting a maximum of 2.
            Assert.True(Holds("{\"name\":\"InventoryCount\",\"id\":\"bench\",\"max\":2}"));
            // The first store holding the id gives the count: resources' 1, not the greenhouse's 5.
            Assert.True(Holds("{\"name\":\"InventoryCount\",\"id\":\"rose_seed\",\"max\":1}"));
            // An id held nowhere counts 0.
            Assert.True(Holds("{\"name\":\"InventoryCount\",\"id\":\"tulip_seed\",\"max\":0}"));

            // With no val the condition asks for the id to be held; val false asks for it to be
            // absent.
            Assert.True(Holds("{\"name\":\"InventoryContains\",\"id\":\"bench\"}"));
            Assert.False(Holds("{\"name\":\"InventoryContains\",\"id\":\"bench\",\"val\":false}"));
            Assert.True(Holds("{\"name\":\"InventoryContains\",\"id\":\"tulip_seed\",\"val\":false}"));
            // ResourcesContains looks in resources only.
            Assert.False(Holds("{\"name\":\"ResourcesContains\",\"id\":\"pot\"}"));
            // Pot is held only in the greenhouse, so resources lack it.
            Assert.True(Holds("{\"name\":\"ResourcesContains\",\"id\":\"pot\",\"val\":false}"));
        }

        [Fact]
        public void PlayerLevelConditionChecksTheLoadedLevelAgainstInclusiveBounds()
        {
            // The level comes from data.lvl, here 3.
            JoinPlayer("", experience: "{\"xp\":\"10\",\"data\":{\"lvl\":\"3\",\"trgt\":\"90\"},\"next_data\":{\"lvl\":\"4\",\"trgt\":\"135\"}}");

            // Level 3 passes a minimum of 3 and a maximum of 3, so both bounds are inclusive.
            Assert.True(Holds("{\"name\":\"PlayerLevel\",\"min\":3}"));
            Assert.False(Holds("{\"name\":\"PlayerLevel\",\"min\":4}"));
            Assert.True(Holds("{\"name\":\"PlayerLevel\",\"max\":3}"));
            Assert.False(Holds("{\"name\":\"PlayerLevel\",\"max\":2}"));
            // A range holds only when both bounds do: 2 to 5 contains 3, 4 to 5 does not.
            Assert.True(Holds("{\"name\":\"PlayerLevel\",\"min\":2,\"max\":5}"));
            Assert.False(Holds("{\"name\":\"PlayerLevel\",\"min\":4,\"max\":5}"));
        }

        [Fact]
        public void TutorialCompleteConditionsReadTheStoredFlagsInListOrder()
        {
            JoinPlayer("");
            // The listed order Intro, Shop, Garden is what the "previous" conditions follow.
            TutorialManager.Instance.Load(BeldabexTutorialLoader.Get(), @"{ ""Intro"": {}, ""Shop"": {}, ""Garden"": {} }");
            // Only Intro is marked complete here.
            TutorialManager.Instance.SetTutorialComplete("Intro");

            Assert.True(Holds("{\"name\":\"TutorialComplete\",\"tutorialName\":\"Intro\"}"));
            Assert.False(Holds("{\"name\":\"TutorialComplete\",\"tutorialName\":\"Shop\"}"));
            Assert.True(Holds("{\"name\":\"TutorialComplete\",\"tutorialName\":\"Shop\",\"val\":false}"));

            // Only tutorials listed before the named one count, less the exceptions.
            Assert.True(Holds("{\"name\":\"AllPreviousTutorialsComplete\",\"tutorialName\":\"Shop\"}"));
            // Shop, listed before Garden, is incomplete; excepting Shop makes the check pass.
            Assert.False(Holds("{\"name\":\"AllPreviousTutorialsComplete\",\"tutorialName\":\"Garden\"}"));
            Assert.True(Holds("{\"name\":\"AllPreviousTutorialsComplete\",\"tutorialName\":\"Garden\",\"except\":[\"Shop\"]}"));
            // All others but the named one.
            Assert.False(Holds("{\"name\":\"AllOtherTutorialsComplete\",\"tutorialName\":\"Garden\"}"));
            // With Shop done, every tutorial but Garden is complete.
            TutorialManager.Instance.SetTutorialComplete("Shop");
            Assert.True(Holds("{\"name\":\"AllOtherTutorialsComplete\",\"tutorialName\":\"Garden\"}"));

            // "or" passes on any child, fails when none holds or it has none.
            Assert.True(Holds("{\"or\":[{\"name\":\"TutorialComplete\",\"tutorialName\":\"Garden\"},{\"name\":\"TutorialComplete\",\"tutorialName\":\"Shop\"}]}"));
            // Neither child holds: Garden is incomplete, and Intro is complete, so its val false
            // fails.
            Assert.False(Holds("{\"or\":[{\"name\":\"TutorialComplete\",\"tutorialName\":\"Garden\"},{\"name\":\"TutorialComplete\",\"tutorialName\":\"Intro\",\"val\":false}]}"));
            Assert.False(Holds("{\"or\":[]}"));
        }
    }
}
