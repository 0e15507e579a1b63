/*
 * Defines a startup node, created as an asset, that loads BeldabexResources and lists ManifestNode
 * as its only type dependency. ProcessNode sets progress to 0 before the load and to 1 after a
 * one-frame yield.
 */
using System;
using System.Collections;

using UnityEngine;
using Jalnodor.Libraries.Magic;
using Nucleus.Hive;
using Alvotia;

namespace Beldabex 
{
    [CreateAssetMenu(fileName = "BeldabexResources", menuName = "Managers/Beldabex/BeldabexResources")]
    [Serializable]
    public class BeldabexResourcesNode : HiveDrone {
        /// <summary>
        /// NonSerialized keeps progress out of the saved asset, and each run resets it to 0.
        /// </summary>
        [NonSerialized]
        private float       m_Progress;

        public override float processProgress {
            get {
                return m_Progress;
            }
        }
        
        public override Type[] typeDependencies {
            get {
                return new Type[]{ typeof(ManifestNode)  };
            }
        }

        public override void OnInitialize() {
        }
        
        public override IEnumerator ProcessNode(bool isRetrying) {
            Debug.Log("BeldabexResourcesNode.ProcessNode: Started");
            m_Progress = 0f;

            // The load runs within this frame, so the yield below only delays completion by one
            // frame.
            BeldabexResources.Load();
            yield return null;

            m_Progress = 1f;
            Debug.Log("BeldabexResourcesNode.ProcessNode: Complete");
        }
    }
}
