/*
 * Defines a startup node that waits until the scene named BeldabexMasterScene is loaded, then runs
 * the scene manager's initial-scene routine and waits for it to finish, reporting progress 0 then
 * 1.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

using Nucleus.Hive;
using Alvotia;
using Alvotia.SceneManagement;

namespace Beldabex
{
    [CreateAssetMenu(fileName = "Master", menuName = "Managers/Beldabex/Master")]
    [Serializable]
    public class MasterNode : HiveDrone
    {
        [NonSerialized]
        private float       m_Progress;

        public override float processProgress
        {
            get
            {
                return m_Progress;
            }
        }

        public override void OnInitialize()
        {
        }

        public override IEnumerator ProcessNode(bool isRetrying)
        {
            // Progress keeps its previous value during this wait, because it is set to 0 only
            // after the scene check passes.
            yield return new WaitUntil(() => UnityEngine.SceneManagement.SceneManager.GetSceneByName("BeldabexMasterScene").isLoaded);

            Debug.Log("MasterNode.ProcessNode");
            m_Progress = 0f;

            yield return Alvotia.SceneManagement.SceneManager.Instance.RunWithIntialScene();

            m_Progress = 1f;
        }
    }
}
