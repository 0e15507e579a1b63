using System.Collections;
using System.Collections.Generic;
using Alvotia.SceneManagement;
using Nucleus.Hive;
using UnityEngine;
using Xunit;

namespace Beldabex.Tests
{
    public class StartTests : EngineTest
    {
        [Fact]
        public void KickstarterSwitchesToTheInitialScene()
        {
            UnityEngine.SceneManagement.SceneManager.RegisterScene(Host.Boot.InitialScene, () => new GameObject("Splash").AddComponent<DemoScene>());
            SceneManager manager = Host.Boot.CreateFirstScene().GetComponent<SceneManager>();
            string switched = null;
            manager.SceneSwitchCompleteEvent += name => switched = name;

            Assert.True(PlayerLoop.RunUntil(() => switched != null, 600));

            Assert.Equal(Host.Boot.InitialScene, switched);
            Assert.True(manager.IsSceneActive(Host.Boot.InitialScene));
            Assert.True(Object.FindObjectOfType<DemoScene>().IsLoaded);
            Assert.False(manager.IsLoadingScene);
        }

        private abstract class Step : HiveDrone
        {
            public static readonly List<string> Log = new List<string>();
            public System.Type[] dependencies = new System.Type[0];
            public int frames;
            private float m_progress;

            public override float processProgress
            {
                get { return m_progress; }
            }

            public override System.Type[] typeDependencies
            {
                get { return dependencies; }
            }

            public override IEnumerator ProcessNode(bool isRetrying)
            {
                Log.Add(GetType().Name + " start");
                for (int i = 0; i < frames; ++i)
                {
                    m_progress = (float)i / frames;
                    yield return null;
                }
                Log.Add(GetType().Name + " end");
            }
        }

        private sealed class Download : Step
        {
        }

        private sealed class Profile : Step
        {
        }

        [Fact]
        public void HiveManagerRunsANodeAfterItsDependenciesAndReportsTheQueueComplete()
        {
            Step.Log.Clear();
            Step slow = ScriptableObject.CreateInstance<Download>();
            slow.frames = 5;
            Step dependent = ScriptableObject.CreateInstance<Profile>();
            dependent.dependencies = new[] { typeof(Download) };
            dependent.frames = 1;

            GameObject go = new GameObject("Hive");
            go.SetActive(false);
            HiveManager hive = Host.Serialized.Set(go.AddComponent<HiveManager>(), "m_drones", new List<HiveDrone> { dependent, slow });
            bool completeRaised = false;
            float lastProgress = -1.0f;
            hive.onInitializationComplete += () => completeRaised = true;
            hive.onProcessProgressUpdated += p => lastProgress = p;
            go.SetActive(true);

            Assert.True(PlayerLoop.RunUntil(() => hive.queueComplete, 60));

            Assert.True(completeRaised);
            Assert.Equal(1.0f, lastProgress);
            Assert.Equal(new[] { "Download start", "Download end", "Profile start", "Profile end" }, Step.Log);
            Assert.Same(hive, HiveManager.instance);
        }
    }
}
