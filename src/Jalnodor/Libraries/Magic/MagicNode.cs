/*
 * Hive startup step that initializes the Magic SDK with the game ID, tokens, version and debug
 * flag from V5Configs, plus any user ID stored in PlayerPrefs. ProcessNode sets the progress that
 * processProgress reports, and typeDependencies controls when the step runs.
 */
using UnityEngine;
using Nucleus.Hive;
using System.Collections;
using System.Collections.Generic;
using Alvotia.RestfulService;

namespace Jalnodor.Libraries.Magic
{
    [CreateAssetMenu(menuName = "Managers/Magic/MagicCore", fileName = "Magic")]
    [System.Serializable]
    public class MagicNode : HiveDrone
    {
        private const string k_userId = "userId";

        /// <summary>
        /// Not serialized, so the asset never saves progress; ProcessNode resets it to 0 at the
        /// start of each run, retries included.
        /// </summary>
        [System.NonSerialized]
        float m_Progress;

        public override IEnumerator ProcessNode(bool isRetrying)
        {
            m_Progress = 0.0f;

            string userId = string.Empty;
            if(PlayerPrefs.HasKey(k_userId))
            {
                userId = PlayerPrefs.GetString(k_userId);
            }

           // Runs in a single frame; progress goes straight from 0 to 1, and failures are not seen
           // by this step.
           Magic.InitializeMagic(V5Configs.GameID, userId, V5Configs.DevToken, V5Configs.ProdToken, 
               V5Configs.Version, V5Configs.IsDebug);

            m_Progress = 1.0f;

            // A single yield, so the coroutine finishes on the next frame.
            yield return null;
        }

        public override float processProgress
        {
            get
            {
                return m_Progress;
            }
        }

        public override System.Type[] typeDependencies
        {
            get
            {
                // Runs only after Beldabex.MasterNode.
                return new System.Type[] { typeof(Beldabex.MasterNode) };
            }
        }
    }
}
