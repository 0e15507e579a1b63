/*
 * Sets up an analytics API held as a serialized asset field and runs it as a hive drone.
 * OnInitialize pre-initializes the API. The ProcessNode coroutine packs the environment variables
 * and manifest into MagicData, waits for RegistrationTask to finish, and only then initializes the
 * API. It reports progress in thirds through processProgress. After that, the pause, quit, Update
 * and LateUpdate callbacks are forwarded to the API unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalnodor.Libraries.Magic.Configuration;

namespace Jalnodor.Libraries.Magic.Analytics
{
	[Serializable]
	[CreateAssetMenu(menuName = "Managers/Magic/Analytics", fileName = "Analytics")]
	public class AnalyticsNode : global::Nucleus.Hive.HiveDrone
	{
		[SerializeField]
		AnalyticsAPI m_AnalyticsAPI;

		/// <summary>
		/// Not serialized, so progress is not saved into the asset.
		/// </summary>
		[NonSerialized]
		float m_Progress;


		public override float processProgress => m_Progress;


		public override void OnInitialize()
		{
			m_AnalyticsAPI.PreInitialize();
		}

		public override IEnumerator ProcessNode(bool isRetrying)
		{
			// Progress steps 1/3, 2/3 and 1 mark the start, the end of packing data and the end of
			// initialization.
			m_Progress = 1 / 3f;

			EnvironmentVariables variables = EnvironmentVariables.Instance;
			Manifest manifest = Manifest.Instance;

			MagicData data = new MagicData();
			data.Add(MagicData.Serialize(variables, isRetrying));
			data.Add(MagicData.Serialize(manifest, isRetrying));
			m_Progress = 2 / 3f;
			// Initialize runs only after the registration task has finished.
			yield return RegistrationTask();

			// The API gets the hive manager's StartCoroutine as its way to run its own coroutines.
			m_AnalyticsAPI.Initialize(global::Nucleus.Hive.HiveManager.instance.StartCoroutine);

			m_Progress = 1;
			yield break;
		}

		/// <summary>
		/// ProcessNode reads Manifest.Instance, and this declares the ManifestNode dependency.
		/// </summary>
		public override Type[] typeDependencies => new Type[] { typeof(ManifestNode) };


        public override void OnApplicationPause(bool pauseState)
        {
            m_AnalyticsAPI.OnApplicationPause(pauseState);
        }
        public override void OnApplicationQuit()
        {
            m_AnalyticsAPI.OnApplicationQuit();
        }

		public override void Update()
		{
			m_AnalyticsAPI.Update(); 
		}

		public override void LateUpdate()
		{
			m_AnalyticsAPI.LateUpdate(); 
		}
	}
}
