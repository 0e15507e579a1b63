/*
 * Editor helper that saves a MapCtrl's entities as JSON through MapEntitySerializer and edits them
 * from two staging transforms. Entities under m_addNode are added and reparented to the map, and
 * those under m_removeNode are removed and destroyed; either change is saved right away. When no
 * MapCtrl is assigned, an error naming the calling method is logged.
 */
using System.IO;
using UnityEngine;

namespace Beldabex
{
	public class MapBuilder : MonoBehaviour
	{
		protected const string k_noMapCtrlErrorMsg = "{0}.{1}: No MapCtrl assigned. Operation canceled.";

		public MapCtrl m_mapCtrl;
		public string m_filePath = @"./";
		public string m_fileName = @"map.json";

		/// <summary>
		/// Plain concatenation, so m_filePath needs its trailing separator; the defaults give
		/// ./map.json.
		/// </summary>
		public string CompletePath { get { return m_filePath + m_fileName; } }

		[SerializeField]
		protected Transform m_addNode;
		[SerializeField]
		protected Transform m_removeNode;

		MapEntitySerializer m_serializer = new MapEntitySerializer();

		public void SaveMap()
		{
			if (Application.isEditor && m_mapCtrl != null)
			{
				if (m_mapCtrl != null)
				{
					string data = m_serializer.SaveMap(m_mapCtrl).ToString();
					using (StreamWriter sw = new StreamWriter(CompletePath))
					{
						sw.Write(data);
					}

					Debug.LogFormat("Map Saved to \"{0}\"\n{1}", CompletePath, data);
				}
			}
			else
			{
				LogNoMapCtrlError();
			}
		}

		public void LoadMap()
		{
			if (m_mapCtrl != null)
			{
				string data = string.Empty;

				if (Application.isEditor)
				{
					using (StreamReader sr = new StreamReader(CompletePath))
					{
						data = sr.ReadToEnd();
					}
				}

				m_serializer.LoadMap(SimpleJSON.JSON.Parse(data), m_mapCtrl);

				Debug.LogFormat("Map Loaded from \"{0}\"\n{1}", CompletePath, data); 
			}
			else
			{
				LogNoMapCtrlError();
			}
		}

		public void AddToMap()
		{
			if (m_mapCtrl != null)
			{
				// This overload returns only active objects, and includes m_addNode itself if it
				// has the component.
				var entities = m_addNode.GetComponentsInChildren<MapEntityCtrl>();

				foreach (var entity in entities)
				{
					m_mapCtrl.AddEntity(entity);
					entity.transform.SetParent(m_mapCtrl.transform);
				}

				SaveMap();
			}
			else
			{
				LogNoMapCtrlError();
			}
		}

		public void RemoveFromMap()
		{
			if (m_mapCtrl != null)
			{
				var entities = m_removeNode.GetComponentsInChildren<MapEntityCtrl>();

				foreach (var entity in entities)
				{
					m_mapCtrl.RemoveEntity(entity);
					// Removal from the manager comes first; Destroy only takes effect at the end
					// of the frame.
					GameObject.Destroy(entity.gameObject);

				}

				SaveMap();
			}
			else
			{
				LogNoMapCtrlError();
			}
		}

		public void Reset()
		{
			if (m_mapCtrl != null)
				m_mapCtrl.Unload();
		}

		protected void LogNoMapCtrlError()
		{
			var st = new System.Diagnostics.StackTrace();
			// Frame 1 is the caller, so the message names the public method, e.g. AddToMap.
			var sf = st.GetFrame(1);

			Debug.LogErrorFormat(k_noMapCtrlErrorMsg, "MapBuilder", sf.GetMethod().Name);
		}
	}
}
