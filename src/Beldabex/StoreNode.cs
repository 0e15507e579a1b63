/*
 * Defines a startup node that initialises the Store singleton with a null argument after declaring
 * BeldabexResourcesNode as its dependency. It reports progress 0 and then 1 around a one-frame
 * yield.
 */
using System;
using System.Collections;
using UnityEngine;
using Nucleus.Hive;
using Alvotia.Store;

namespace Beldabex 
{
	[CreateAssetMenu(fileName = "Store", menuName = "Managers/Beldabex/Store")]
	[Serializable]
	public class StoreNode : HiveDrone 
	{
		[NonSerialized]
		private float       m_progress;

		public override float processProgress
		{
			get
			{
				return m_progress;
			}
		}

		public override Type[] typeDependencies 
		{
			get 
			{
				return new Type[]{ typeof(BeldabexResourcesNode) };
			}
		}

		public override void OnInitialize() 
		{
		}

		public override IEnumerator ProcessNode(bool isRetrying) 
		{
			Debug.Log("StoreNode.ProcessNode: Started");
			m_progress = 0f;

            // Init runs within this frame, and the yield below only pushes completion to the next
            // frame.
            Store.Instance.Init(null);
	        yield return null;

			m_progress = 1f;
			Debug.Log("StoreNode.ProcessNode: Complete");
		}
	}
}
