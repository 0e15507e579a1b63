/*
 * Lets a map object be dragged by the pointer and snapped to the isometric tile under the mouse,
 * with z derived from y. While a drag runs, a cell view is spawned on each tagged marker child.
 * Overlapping 2D triggers are collected in m_colliders, and views on tiles covered by an
 * overlapping Footprint's markers are tinted blocked. Pointer down records the start position, and
 * if any overlap remains at release the object returns there.
 */
using System.Collections.Generic;
using TouchScript;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Beldabex
{
	public class Footprint : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
	{
		public bool m_allowDebug;
		[SerializeField]
		protected List<Transform> m_footprintMarkers = new List<Transform>();

		protected List<FootprintCellView> m_footprintViews = new List<FootprintCellView>();

		public LongPressGesture m_longpressGesture;
		private bool IsDragging;
		/// <summary>
		/// True while at least one trigger collider overlaps; drives both the cell tinting and the
		/// snap-back on release.
		/// </summary>
		public bool IsBlocked { get { return m_colliders.Count > 0; } }

		List<Collider2D> m_colliders = new List<Collider2D>();
		Vector3 m_origPosition = Vector3.zero;

		void Start()
		{
			SyncZAxis();
		}

		private void OnEnable()
		{
			if (m_longpressGesture != null)
				m_longpressGesture.LongPressed += LongPressHandler;

		}

		private void OnDisable()
		{
			if (m_longpressGesture != null)
				m_longpressGesture.LongPressed -= LongPressHandler;
		}

		void SyncZAxis()
		{
			// Depth follows height: y = 2 gives z = 0.002, so objects lower on screen get a
			// smaller z.
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y * 0.001f);
		}

		// START DRAG
		public void OnPointerDown(PointerEventData eventData)
		{
			IsDragging = true;
			AddMarkerViews();
			m_origPosition = transform.position;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			IsDragging = false;
			RemoveMarkerViews();

			if (IsBlocked)
				transform.position = m_origPosition;
		}

		public void OnDrag(PointerEventData eventData)
		{
			Vector2 v = Vector2.zero;

			if (Input.GetMouseButton(0))
			{
				v = Input.mousePosition;
				v = Camera.main.ScreenToWorldPoint(v);
				// Converting to tile coordinates and back snaps to the nearest tile centre; world
				// (0.3, 0.4) becomes coord (2, 1) and then world (0.25, 0.375).
				v = Beldabex.Map.WorldToCoord(v);
				v = Beldabex.Map.CoordToWorld(v);

				var origPos = transform.position;
				transform.position = new Vector3(v.x, v.y);

				SyncZAxis();
				// Views are only recomputed when the snapped position actually changed.
				if (!origPos.Equals(transform.position))
					RefreshFootprintViews();
			}
			else
			{
				// The button was released away from the object, so the drag is ended here; the
				// event data is not read.
				OnPointerUp(null);
			}
		}

		public void RefreshFootprintViews()
		{
			// Every view is reset to open first, so tiles no longer covered lose their blocked
			// tint.
			foreach (var cell in m_footprintViews)
				cell.SetOpen();

			if (IsBlocked && m_colliders.Count > 0)
			{
				foreach (var c in m_colliders)
				{
					HashSet<Vector2> coords;
					Footprint footprint = c.GetComponent<Footprint>();

					if (footprint != null)
					{
						footprint.GetFootprintCoords(out coords);

						HashSet<FootprintCellView> cells = new HashSet<FootprintCellView>();
						foreach (var cell in m_footprintViews)
						{
							foreach (var c1 in coords)
							{
								var currentCoord = Map.WorldToCoord(cell.transform.position);
								if (currentCoord.Equals(c1))
									cells.Add(cell);
							}

						}
						foreach (var blockedCell in cells)
						{
							blockedCell.SetBlocked();
						}
					}
				}
			}
		}

		public void GetFootprintCoords(out HashSet<Vector2> coords)
		{
			// The set merges markers that sit on the same tile.
			coords = new HashSet<Vector2>();
			foreach (var marker in m_footprintMarkers)
			{
				coords.Add(Map.WorldToCoord(marker.transform.position));
			}
		}

		private void AddMarkerViews()
		{
			foreach (var t in m_footprintMarkers)
			{
				// Only markers tagged FootprintMarker get a view; it is parented to the marker at
				// zero local offset so it sits on the marker's tile.
				if (t.CompareTag("FootprintMarker"))
				{
					GameObject go = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(BeldabexResources.FootprintCell);
					go.transform.SetParent(t.transform);
					go.transform.localPosition = Vector3.zero;
					m_footprintViews.Add(go.GetComponent<FootprintCellView>());
				}
			}
		}

		private void RemoveMarkerViews()
		{
			foreach (var markerView in m_footprintViews)
			{
				GameObject.Destroy(markerView.gameObject);
			}
			m_footprintViews.Clear();
		}

		void OnTriggerEnter2D(Collider2D collider)
		{
			// Skipping duplicates keeps one entry per collider, so a single exit clears it.
			if (!m_colliders.Contains(collider))
			{
				m_colliders.Add(collider);
			}

			RefreshFootprintViews();
		}

		void OnTriggerExit2D(Collider2D collider)
		{
			if (m_allowDebug)
				Debug.LogFormat("Intersection finished between {0} and {1} ", this.name, collider.name);

			if (m_colliders.Contains(collider))
			{
				m_colliders.Remove(collider);
			}

			RefreshFootprintViews();
		}

		public void SyncMarkers()
		{
			m_footprintMarkers.Clear();

			var transforms = GetComponentsInChildren<Transform>();
			foreach (var t in transforms)
			{
				if (t.tag == "FootprintMarker")
				{
					m_footprintMarkers.Add(t);
				}
			}
		}

		void LongPressHandler(object sender, System.EventArgs e)
		{
			if (m_allowDebug)
				Debug.LogFormat("Long press occured on: {0}", this.name);
		}
		//END DRAG
	}
}
