using System;
using System.Collections;

using UnityEngine;

namespace Nucleus.Hive
{
	/// <summary>
	/// One startup step run by the HiveManager. OnInitialize is called on every registered drone
	/// first; ProcessNode runs once the drones of the types in typeDependencies have finished.
	/// </summary>
	public abstract class HiveDrone : ScriptableObject
	{
		public abstract float processProgress { get; }

		public virtual Type[] typeDependencies
		{
			get
			{
				return new Type[0];
			}
		}

		public virtual void OnInitialize()
		{
		}

		public abstract IEnumerator ProcessNode(bool isRetrying);

		public virtual void OnApplicationPause(bool pauseState)
		{
		}

		public virtual void OnApplicationQuit()
		{
		}

		public virtual void Update()
		{
		}

		public virtual void LateUpdate()
		{
		}

		/// <summary>
		/// Waits until the HiveManager holds this drone in its queue.
		/// </summary>
		protected IEnumerator RegistrationTask()
		{
			yield return new WaitUntil(() => HiveManager.instance != null && HiveManager.instance.IsRegistered(this));
		}
	}
}
