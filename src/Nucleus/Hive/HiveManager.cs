/*
 * Schedules the inspector-listed drones as coroutines in dependency order, tracked in two sets,
 * and forwards Unity's frame and application callbacks to every drone in list order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Nucleus.Hive
{
	/// <summary>
	/// Runs the startup drones: OnInitialize on each, then each drone's ProcessNode once the drones
	/// it depends on are done. Progress is the mean of the drones' processProgress; queueComplete is
	/// set and onInitializationComplete raised when every drone has finished.
	/// </summary>
	public class HiveManager : MonoBehaviour
	{
		[SerializeField] protected List<HiveDrone> m_drones = new List<HiveDrone>();
		[SerializeField] protected string m_bundleVersion = string.Empty;

		/// <summary>
		/// A drone sits in m_running from launch until its ProcessNode enumerator ends, and then
		/// moves to m_finished.
		/// </summary>
		private readonly HashSet<HiveDrone> m_finished = new HashSet<HiveDrone>();
		private readonly HashSet<HiveDrone> m_running = new HashSet<HiveDrone>();

		public event Action<float> onProcessProgressUpdated;
		public event Action onInitializationComplete;

		public static HiveManager instance { get; private set; }

		public bool queueComplete { get; private set; }

		public string bundleVersion
		{
			get
			{
				return string.IsNullOrEmpty(m_bundleVersion) ? Application.version : m_bundleVersion;
			}
		}

		public bool IsRegistered(HiveDrone drone)
		{
			return m_drones.Contains(drone);
		}

		private void Awake()
		{
			// The first manager to wake keeps the static instance; later ones never replace it.
			if (instance == null)
			{
				instance = this;
			}
		}

		private IEnumerator Start()
		{
			foreach (HiveDrone drone in m_drones)
			{
				drone.OnInitialize();
			}

			// Rechecked once a frame; drones that depend on each other's types never start, so
			// this loop and queueComplete never finish.
			while (m_finished.Count < m_drones.Count)
			{
				foreach (HiveDrone drone in m_drones)
				{
					if (!m_finished.Contains(drone) && !m_running.Contains(drone) && DependenciesDone(drone))
					{
						m_running.Add(drone);
						StartCoroutine(Process(drone));
					}
				}

				ReportProgress();
				yield return null;
			}

			ReportProgress();
			queueComplete = true;
			if (onInitializationComplete != null)
			{
				onInitializationComplete();
			}
		}

		private IEnumerator Process(HiveDrone drone)
		{
			yield return drone.ProcessNode(false);
			m_running.Remove(drone);
			m_finished.Add(drone);
		}

		private bool DependenciesDone(HiveDrone drone)
		{
			// A dependency type counts as done when every other registered drone of that type or a
			// subtype has finished; a type that no drone has counts as done at once.
			foreach (Type dependency in drone.typeDependencies)
			{
				foreach (HiveDrone other in m_drones)
				{
					if (other != drone && dependency.IsInstanceOfType(other) && !m_finished.Contains(other))
					{
						return false;
					}
				}
			}
			return true;
		}

		private void ReportProgress()
		{
			float total = 0.0f;
			foreach (HiveDrone drone in m_drones)
			{
				// With 4 drones, 2 finished, one at 0.5 and one at 0, the reported progress is
				// (1+1+0.5+0)/4 = 0.375; an empty list reports 1.
				total += m_finished.Contains(drone) ? 1.0f : drone.processProgress;
			}
			if (onProcessProgressUpdated != null)
			{
				onProcessProgressUpdated(m_drones.Count > 0 ? total / m_drones.Count : 1.0f);
			}
		}

		private void Update()
		{
			foreach (HiveDrone drone in m_drones)
			{
				drone.Update();
			}
		}

		private void LateUpdate()
		{
			foreach (HiveDrone drone in m_drones)
			{
				drone.LateUpdate();
			}
		}

		private void OnApplicationPause(bool pauseState)
		{
			foreach (HiveDrone drone in m_drones)
			{
				drone.OnApplicationPause(pauseState);
			}
		}

		private void OnApplicationQuit()
		{
			foreach (HiveDrone drone in m_drones)
			{
				drone.OnApplicationQuit();
			}
		}
	}
}
