/*
 * Wraps a serialized LormeVelAdAPI as a Hive startup node. OnInitialize pre-initializes the API
 * object, ProcessNode initializes it, and pause changes are passed on to it. ManifestNode is
 * declared as the node's type dependency.
 */
using System.Collections;
using Nucleus.Hive;

namespace Jalnodor.Libraries.Magic.LormeVelAdAPI
{
    [UnityEngine.CreateAssetMenu(menuName = "Managers/Magic/LormeVelAdAPI", fileName = "LormeVelAdAPI")]
    [System.Serializable]
    public class LormeVelAdAPINode : HiveDrone
    {
        [UnityEngine.SerializeField]
        LormeVelAdAPI m_LormeVelAdAPI;

        [System.NonSerialized]
        float m_Progress;

        public override float processProgress
        {
            get
            {
                return m_Progress;
            }
        }

        public override void OnInitialize()
        {
            m_LormeVelAdAPI.PreInitialize();
        }

        public override IEnumerator ProcessNode(bool isRetrying)
        {
            // Both progress values are set in the same frame around the synchronous Initialize
            // call, and isRetrying is not read.
            m_Progress = 0.0f;

            m_LormeVelAdAPI.Initialize();

            m_Progress = 1.0f;

            yield return null;
        }

        public override System.Type[] typeDependencies
        {
            get
            {
                return new System.Type[] { typeof(ManifestNode) };
            }
        }

        public override void OnApplicationPause(bool pauseState)
        {
            m_LormeVelAdAPI.OnApplicationPause(pauseState);
        }
    }
}
