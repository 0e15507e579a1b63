using Alvotia.Tutorials;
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
        private static Player JoinPlayer(string resourceEntries)
        {
            new GameObject("SceneManager").AddComponent<Alvotia.SceneManagement.SceneManager>();
            new GameObject("Analytics").AddComponent<BeldabexAnalytics>();
            GameObject managers = new GameObject("PlayerManager");
            managers.AddComponent<PlayerManager>();

            GameObject go = new GameObject("Player");
            go.SetActive(false);
            go.transform.SetParent(managers.transform);
            Player player = go.AddComponent<Player>();
            ResourcesComponent resources = Host.Serialized.Set(go.AddComponent<ResourcesComponent>(), "m_serializationKey", "resources");
            GreenhouseComponent greenhouse = Host.Serialized.Set(go.AddComponent<GreenhouseComponent>(), "m_serializationKey", "greenhouse");
            DecorInventoryComponent decor = Host.Serialized.Set(go.AddComponent<DecorInventoryComponent>(), "m_serializationKey", "decor");
            go.SetActive(true);

            resources.LoadFromJsonNode(JSON.Parse("{\"entries\":[" + resourceEntries + "]}"));
            greenhouse.LoadFromJsonNode(JSON.Parse("{\"entries\":[],\"size\":\"500\"}"));
            decor.LoadFromJsonNode(JSON.Parse("{\"entries\":[],\"size\":\"50\"}"));
            PlayerManager.Instance.CurrentPlayer = player;

            GameObject tutorials = new GameObject("TutorialManager");
            tutorials.SetActive(false);
            tutorials.AddComponent<BeldabexTutorialManager>();
            tutorials.SetActive(true);
            return player;
        }

        private static string Entry(string id, string tag, int count)
        {
            return "{\"id\":\"" + id + "\",\"tag\":\"" + tag + "\",\"count\":\"" + count + "\"}";
        }

        private const string Certificate = "{\"id\":\"tutorial_cert\",\"tag\":\"certificate\",\"count\":\"1\"}";

        [Fact]
        public void LoadedTutorialWaitsOnItsConditionsThenRunsBeginStepAndCompleteInOrder()
        {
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

            PlayerLoop.RunFrames(3);
            Assert.False(player.Resources.Contains("gems"));
            Assert.True(TutorialManager.Instance.GetTutorial("Welcome").CurrentStep < 0);

            player.Resources.SetCount("coins", 100);
            Assert.True(PlayerLoop.RunUntil(() => TutorialManager.Instance.GetTutorialComplete("Welcome"), 10));

            Assert.Equal(3, player.Resources.GetCount("gems"));
            Assert.Equal(120, player.Resources.GetCount("coins"));
            Assert.Equal(1, player.Resources.GetCount("TutorialComplete_Welcome"));
            Assert.Null(TutorialManager.Instance.GetTutorial("Welcome"));
        }
    }
}
