using System;
using System.Collections.Generic;
using UnityEngine;
using Alvotia.ResourceManagement;

namespace Beldabex {

	public class ArrangementCtrl : MonoBehaviour {

        #region Static Methods

		//! Handles arrangement changed.
		public delegate void ArrangementChangedDelegate(ArrangementCtrl sender, ArrangementData previousArrangement, ArrangementData currentArrangement);
		
		#endregion
        
        #region Private Variables
		
		//! A catalog containing arrangement path keys mapped to ArrangementPath objects.
		[SerializeField]
		private ArrangementPathCatalog m_arrangementPathCatalog;
		//! The current arrangement view path.
		private string m_arrangementViewPath;
		//! The current view of the arrangement.
		private ArrangementView m_arrangementView;

		private List<string> flowersToAdd = new List<string>();
		private List<string> flowersToRemove = new List<string>();

		#endregion

		#region Public Events

		//! Invoked when an ArrangementView is created.
		public Action<ArrangementView> OnArrangementViewCreated;
		
		//! Invoked when an ArrangementView is destroyed.
		public Action<ArrangementView> OnArrangementViewDestroyed;
		
		#endregion
		
		#region Inspector Private Variables
		
		[SerializeField]
		private bool m_allowDebug = true;
		
		//! The parent Transform for the spawned view.
		[SerializeField]
		private Transform m_arrangementViewParent;
		
		#endregion
		
		#region Public Properties

        public ArrangementPathCatalog arrangementPathCatalog {
			get {return m_arrangementPathCatalog; }
		}
		
		public ArrangementView arrangementView {
			get {return m_arrangementView; }
		}
		
		public Transform arrangementViewParent {
			// Falls back to this object's own transform when no parent is set in the inspector.
			get {return m_arrangementViewParent != null ? m_arrangementViewParent : transform; }
		}

        #endregion
        
        #region Events
		
		//! Invoked when the flower capacity is changed.
		public Action<ArrangementCtrl> OnFlowerCapacityChanged;
		
		#endregion
		
		#region Public Properties
		
        //! The maximum number of flowers allowed in the arrangement.
		private int m_flowerCapacity;
		public int FlowerCapacity {
			get {return m_flowerCapacity; }
			set {
				// Setting an unchanged value raises no event.
				if (m_flowerCapacity == value) return;
				m_flowerCapacity = value;
				if (OnFlowerCapacityChanged != null) OnFlowerCapacityChanged(this);
			}
		}

        //! The current size of the undo stack.
		public int UndoStackCount {
			// Reads as 0 before any arrangement has been assigned, since the stack is created
			// lazily.
			get {return m_undoStack != null ? m_undoStack.Count : 0; }
		}
		
		#endregion

        #region Public Methods

        public void RecordState ()
        {
			// Nothing is recorded before an arrangement exists, because the stack is created on
			// the first non-null assignment.
			if (m_undoStack == null) {
				return;
			}
			
			m_undoStack.PushState (arrangement);

			if (OnUndoStackCountChanged != null) OnUndoStackCountChanged ();
		}
		
		//! Undo the last change the to arrangement.
		public void Undo () {
			// An empty or missing history makes Undo a no-op, and no events fire.
			if (m_undoStack == null || m_undoStack.Count <= 0) {
				return;
			}
			
			// PopState takes m_arrangement by ref. ApplyStateData then diffs the popped state
			// against the current one, so the two must be separate objects for anything to change.
			ArrangementData targetState = m_undoStack.PopState (ref m_arrangement);
			ApplyStateData (targetState, false);
			
			if (OnUndo != null) OnUndo ();
			if (OnUndoStackCountChanged != null) OnUndoStackCountChanged ();
		}

		/// <summary>
		/// Restores the arrangement to targetState without recording undo, so replaying history
		/// never pushes new entries. Flowers present in both states with the same type are kept; a
		/// changed type is removed and re-added.
		/// </summary>
		void ApplyStateData (ArrangementData targetState, bool animate) {

			// Base and gift are set without recording undo. SetBase and SetGift return early when
			// the id is unchanged.
			SetBase (targetState.baseId, false);
			SetGift (targetState.giftId, false);

			flowersToAdd.Clear();
			flowersToRemove.Clear();
			// Every current flower starts out marked for removal, and the loop below unmarks those
			// the target keeps unchanged.
			flowersToRemove.AddRange(m_arrangement.FlowerInstanceIds);

			// Identify flower changes
			for (int i=0; i<targetState.FlowerInstanceIds.Count; ++i) {
				
				string flowerInstanceId = targetState.FlowerInstanceIds[i];

				// preserve the flowers that are already here
				if (m_arrangement.FlowerInstanceIds.Contains (flowerInstanceId)) {
					
					// the flower instance exists in both
					// make sure it's the same type...
					if (targetState.GetFlowerTypeId (flowerInstanceId).Equals (m_arrangement.GetFlowerTypeId (flowerInstanceId))) {

						// If both exist and are the same type, remove it from the removal list
						flowersToRemove.Remove (flowerInstanceId);
					}
					else {
						
						// If the target type needs to change, keep it in the removal list and add it to the adding list
						flowersToAdd.Add (flowerInstanceId);
					}
				}
				else {
					
					// flower doesn't exist in the current arrangement...  need to add it; put it in the
					// list of flowers to be added
					flowersToAdd.Add (flowerInstanceId);
				}
			}
			
			// Remove flowers
			while (flowersToRemove.Count>0) {
				// Works from the end of the list so each RemoveAt is cheap and the remaining
				// indices stay valid.
				int index = flowersToRemove.Count - 1;
				RemoveFlower (flowersToRemove[index], animate, false);
				flowersToRemove.RemoveAt(index);
			}

			// Add flowers
			while (flowersToAdd.Count>0) {

				int index = flowersToAdd.Count-1;
				ArrangementData.FlowerData newFlower = targetState.GetFlowerData (flowersToAdd[index]);
				int newFlowerOrder = targetState.GetFlowerOrder (flowersToAdd[index]);
				// The flower is added with its stored instance id rather than a new one, so later
				// undo entries that name this id still match.
				arrangement.AddFlower (newFlower.flowerInstanceId, newFlower.flowerTypeId, newFlower.position, newFlower.rotation, newFlower.scale);
				arrangementView.SetFlower (
					newFlower.flowerInstanceId,
					newFlower.flowerTypeId,
					newFlower.position,
					newFlower.rotation,
					newFlower.scale,
					animate
				);

				// The draw order is restored right after each add, because the view would
				// otherwise stack newly set flowers by insertion order.
				SetFlowerOrder (newFlower.flowerInstanceId, newFlowerOrder, false);

				flowersToAdd.RemoveAt(index);
			}

			// Apply changes to flower properties
			for (int i=0; i<targetState.FlowerInstanceIds.Count; ++i) {
				
				string flowerInstanceId = targetState.FlowerInstanceIds[i];
				
				Vector2 targetPosition = targetState.GetFlowerPosition (flowerInstanceId);
				if (!targetPosition.Equals (m_arrangement.GetFlowerPosition (flowerInstanceId))) {
					SetFlowerPosition (flowerInstanceId, targetPosition, false);
				}
				
				float targetRotation = targetState.GetFlowerRotation (flowerInstanceId);
				if (!targetRotation.Equals (m_arrangement.GetFlowerRotation (flowerInstanceId))) {
					SetFlowerRotation (flowerInstanceId, targetRotation, false);
				}
				
				Vector2 targetScale = targetState.GetFlowerScale (flowerInstanceId);
				if (!targetScale.Equals (m_arrangement.GetFlowerScale (flowerInstanceId))) {
					SetFlowerScale (flowerInstanceId, targetScale, false);
				}
				
				int targetOrder = targetState.GetFlowerOrder (flowerInstanceId);
				if (!targetOrder.Equals (m_arrangement.GetFlowerOrder (flowerInstanceId))) {
					SetFlowerOrder (flowerInstanceId, targetOrder, false);
				}
			}
		}

		//! The current arrangement data.
		private ArrangementData m_arrangement;

		/// <summary>
		/// Assigning a new arrangement clears the undo history and rebuilds the view. The view
		/// object is reused only when the resource path for the new typeId matches the old one.
		/// Assigning the same reference does nothing and raises no events.
		/// </summary>
		public ArrangementData arrangement {
			get {return m_arrangement; }
			set {
				
				if (m_arrangement == value) return;
				
				ArrangementData previousArrangement = m_arrangement;
				
				string path = value != null ? m_arrangementPathCatalog.GetPath(value.typeId, ArrangementPathCatalog.ArrangementResourceType.UI) : null;

				if (m_arrangementView != null) {
					m_arrangementView.DeselectFlower();
					
					// A path change, including a change to or from null, destroys the old view.
					// Listeners are told before Destroy so they can still reach it.
					if (string.Compare(m_arrangementViewPath, path) != 0) {
						
						// If we are switching to a different arrangement view, destroy the previous arrangement and trigger an event
						if (OnArrangementViewDestroyed != null) {
							OnArrangementViewDestroyed(m_arrangementView);
						}
						GameObject.Destroy(m_arrangementView.gameObject);
						m_arrangementView = null;
						m_arrangementViewPath = null;
					}
				}

				// Undo history belongs to one arrangement, and states from the old one must not be
				// applied to the new one.
				if (m_undoStack != null && m_undoStack.Count > 0) {
					m_undoStack.Clear ();
					
					// Trigger event for updated undo stack size
					if (OnUndoStackCountChanged != null) OnUndoStackCountChanged ();
				}
				
				// Update arrangement data
				m_arrangement = value;
				// The path is stored even when the view was kept, so the next comparison uses the
				// current type.
				m_arrangementViewPath = path;
				
				if (m_arrangement != null) {
					// Create undo stack
					if (m_undoStack == null) {
						m_undoStack = new ArrangementDataStack();
					}
					
					if (m_arrangementView == null) {

                        // When an Inventory is available the view is created through it. Otherwise
                        // it is loaded from Resources and parented with worldPositionStays false,
                        // so it takes the parent's local space.
                        if (ResourceManager.Inventory != null)
                        {
                            m_arrangementView = ResourceManager.Inventory.CreateResourceAtPathParentedTo(path, arrangementViewParent).GetComponent<ArrangementView>();
                        }
                        else
                        {
                            m_arrangementView = GameObject.Instantiate<ArrangementView>(Resources.Load<ArrangementView>(path));
                            m_arrangementView.transform.SetParent(arrangementViewParent, false);
                        }
					}

					// Verify transform scale...
					m_arrangementView.transform.localScale = Vector3.one;
					
					m_arrangementView.SetBase (m_arrangement.baseId, m_arrangement.baseVariant, true);
					m_arrangementView.SetGift (m_arrangement.giftId, true);
					// The reused view may still show the previous arrangement's flowers, so they
					// are cleared before the new ones are drawn.
					m_arrangementView.RemoveAllFlowers (true);
					
					for (int i=0; i<m_arrangement.FlowerInstanceIds.Count; ++i) {

						string flowerInstanceId = m_arrangement.FlowerInstanceIds[i];
						
						m_arrangementView.SetFlower(
							flowerInstanceId,
							m_arrangement.GetFlowerTypeId(flowerInstanceId),
							m_arrangement.GetFlowerPosition(flowerInstanceId),
							m_arrangement.GetFlowerRotation(flowerInstanceId), 
							m_arrangement.GetFlowerScale(flowerInstanceId), 
							true);
					}
					
					if (OnArrangementViewCreated != null) {
						OnArrangementViewCreated (m_arrangementView);
					}
				}
				
				// This also fires when the arrangement becomes null. In that case no view is
				// created and the old view may have been destroyed.
				if (OnArrangementChanged != null) OnArrangementChanged (this, previousArrangement, m_arrangement);
			}
		}

		/// <summary>
		/// Null and empty ids count as equal, so clearing an already-empty id records no undo
		/// state.
		/// </summary>
		static bool EqualIds (string id1, string id2) {
			if (string.IsNullOrEmpty (id1)) {
				return string.IsNullOrEmpty (id2);
			} else {
				return id1.Equals (id2);
			}
		}

		//! Sets the base type associated with the arrangement.
		public void SetBase(string baseId, bool recordState = true) {
			
			if (EqualIds (arrangement.baseId, baseId)) {
				return;
			}
			
			if (recordState) {
				RecordState ();
			}

			arrangement.baseId = baseId;
			arrangementView.SetBase (baseId, arrangement.baseVariant, true);
		}

		//! Removes the base associated with this arrangement.
		public void RemoveBase(bool recordState = true) {
			if (string.IsNullOrEmpty (arrangement.baseId)) {
				return;
			}
			
			if (recordState) {
				RecordState ();
			}

			// Removing the base falls back to defaultBaseId rather than null. It is skipped when
			// the base is already empty.
			arrangement.baseId = arrangement.defaultBaseId;
			arrangementView.SetBase (arrangement.defaultBaseId, arrangement.baseVariant, true);
		}

		//! Sets the gift type associated with the arrangement.
		public void SetGift(string giftId, bool recordState = true) {

			if (EqualIds (arrangement.giftId, giftId)) {
				return;
			}
			
			if (recordState) {
				RecordState ();
			}

			arrangement.giftId = giftId;
			arrangementView.SetGift (giftId, true);
		}

		//! Removes the gift associated with this arrangement.
		public void RemoveGift(bool recordState = true) {
			if (string.IsNullOrEmpty (arrangement.giftId)) {
				return;
			}
			
			if (recordState) {
				RecordState ();
			}

			arrangement.giftId = null;
			arrangementView.RemoveGift ();
		}

		//! Applies a default flower arrangement based on the current number of flowers provided.
		public void SetFlowers(IEnumerable<string> flowerTypeIds, bool animate)
		{
			List<ArrangementData.FlowerData> flowerData = new List<ArrangementData.FlowerData>();
			int i = 0;
			foreach (var flowerTypeId in flowerTypeIds)
			{
				if (i < arrangementView.RecommendedLayout.Count)
				{
					for (int j = 0; j < arrangementView.RecommendedLayout[i].Values.Count; j++)
					{
						var t = arrangementView.RecommendedLayout[i].Values[j];
						ArrangementData.FlowerData d;
						d = new ArrangementData.FlowerData();
						d.flowerTypeId = flowerTypeId;
						d.position = t.localPosition;
						d.rotation = t.localEulerAngles.z;
						d.scale = t.localScale;
						flowerData.Add(d);
					}
					++i;
				}
				else break;
			}
			// reverse the elements so we could set the first flower to be the first child...
			flowerData.Reverse();
			SetFlowers(flowerData, animate);
		}

		//! Applies the specified flowers to the arrangement if they differ from the current ones.
		public void SetFlowers(IEnumerable<ArrangementData.FlowerData> flowers, bool animate)
		{
			bool modified = false;
			int i = 0;
			foreach (var flower in flowers)
			{
				if (i < m_arrangement.GetFlowerCount())
				{
					var currData = m_arrangement.GetFlowerData(m_arrangement.FlowerInstanceIds[i]);
					if (!flower.Equals(currData))
					{
						// flower data is different from existing flower data at [i], so we need to reset
						modified = true;
						break;
					}
					++i;
				}
				else // new more flowers in new arrangement that doesn't exist in old, so we need to reset
				{
					modified = true;
					break;
				}
			}
			if (i < m_arrangement.GetFlowerCount()) modified = true;
			if (modified)
			{
				RecordState();
				m_arrangement.RemoveAllFlowers();
				m_arrangementView.RemoveAllFlowers(animate);
				// The flowers are enumerated a second time, so the source must yield the same
				// sequence twice. Each added flower gets a new instance id.
				foreach (var flower in flowers)
				{
					var instanceId = m_arrangement.AddFlower(flower.flowerTypeId, flower.position, flower.rotation, flower.scale);
					m_arrangementView.SetFlower(instanceId, flower.flowerTypeId, flower.position, flower.rotation, flower.scale, animate);
				}
			}
		}

        public bool AddFlower(
			string flowerTypeId, Vector2 screenPoint, out string flowerInstanceId, bool recordState = true)
		{
            flowerInstanceId = null;
			Vector2 localPosition = arrangementView.GetLocalPosition (screenPoint);

			// A flower is added only while the count is below FlowerCapacity. A capacity of 0 or
			// any negative value blocks every add. The out id stays null when the add is refused.
			if (FlowerCapacity >= 0 && arrangement.FlowerInstanceIds.Count < FlowerCapacity) {

				if (recordState) {
					RecordState ();
				}

	            flowerInstanceId = arrangement.AddFlower (flowerTypeId, localPosition);
				arrangementView.SetFlower (flowerInstanceId, flowerTypeId, localPosition, 0.0f, Vector2.one, true);
	            return true;
			}

			return false;
		}

		//! replaces all instances of flowers of type "flowerTypeId" with flowers of type "newFlowerTypeId"
		public void ReplaceFlowers(string flowerTypeId, string newFlowerTypeId, bool recordState = true)
		{
			// A null id list means the type is absent, and the method does nothing. The ids are
			// copied before replacing because the arrangement's list changes with the type.
			var instanceIds = arrangement.GetFlowerInstanceIds(flowerTypeId);
			if (instanceIds == null)
			{
				if (m_allowDebug)
				{
					Debug.Log(string.Format("ReplaceFlowers failed because the arrangement did not contains flowers of type {0}", flowerTypeId));
				}
				return;
			}
			List<string> ids = new List<string>(arrangement.GetFlowerInstanceIds(flowerTypeId));
			if (recordState)
			{
				RecordState();
			}
			arrangement.ReplaceFlowers(flowerTypeId, newFlowerTypeId);
			for (int i = 0; i < ids.Count; ++i)
			{
				arrangementView.SetFlowerType(ids[i], newFlowerTypeId);
			}
		}

		//! exchanges all instances of flowers of type "flowerTypeId1" with flowers of type "flowerTypeId2"
		public void SwapFlowers(string flowerTypeId1, string flowerTypeId2, bool recordState = true)
		{
			var instanceIds = arrangement.GetFlowerInstanceIds(flowerTypeId1);
			if (instanceIds == null)
			{
				if (m_allowDebug)
				{
					Debug.Log(string.Format("SwapFlowers failed because the arrangement did not contains flowers of type {0}", flowerTypeId1));
				}
				return;
			}
			instanceIds = arrangement.GetFlowerInstanceIds(flowerTypeId2);
			if (instanceIds == null)
			{
				if (m_allowDebug)
				{
					Debug.Log(string.Format("SwapFlowers failed because the arrangement did not contains flowers of type {0}", flowerTypeId2));
				}
				return;
			}
			// Both id lists are copied before the swap. After the swap they would hold the other
			// type's flowers, so the view updates would swap them back.
			List<string> ids1 = new List<string>(arrangement.GetFlowerInstanceIds(flowerTypeId1));
			List<string> ids2 = new List<string>(arrangement.GetFlowerInstanceIds(flowerTypeId2));
			if (recordState)
			{
				RecordState();
			}
			arrangement.SwapFlowers(flowerTypeId1, flowerTypeId2);
			for (int i = 0; i < ids1.Count; ++i)
			{
				arrangementView.SetFlowerType(ids1[i], flowerTypeId2);
			}
			for (int i = 0; i < ids2.Count; ++i)
			{
				arrangementView.SetFlowerType(ids2[i], flowerTypeId1);
			}
		}

		//! Removes the specified flower.
		public void RemoveFlower(string flowerInstanceId, bool animate, bool recordState) {
			
			if (recordState) {
				RecordState ();
			}
			
			arrangement.RemoveFlower (flowerInstanceId);
			arrangementView.RemoveFlower (flowerInstanceId, animate);
		}

		//! Removes all flowers with the specified type id.
		public void RemoveAllFlowers(string flowerTypeId, bool animate, bool recordState) {

			IList<string> flowerInstanceIds = arrangement.GetFlowerInstanceIds (flowerTypeId);

			if (flowerInstanceIds != null) {

				// copy the ids, since removing the flowers from the arrangement modifies the original list
				List<string> flowersCopy = new List<string> (flowerInstanceIds);

				if (flowersCopy.Count == 0) {
					return;
				}

				if (recordState) {
					RecordState ();
				}
			
				arrangement.RemoveAllFlowers (flowerTypeId);

				for (int i=0, n=flowersCopy.Count; i<n; ++i) {
					arrangementView.RemoveFlower (flowersCopy[i], animate);
				}
			}
		}

		//! Removes all flowers.
		public void RemoveAllFlowers(bool animate, bool recordState) {
			
			if (arrangement.GetFlowerCount () > 0) {
				if (recordState) {
					RecordState ();
				}
			
				arrangement.RemoveAllFlowers ();
				arrangementView.RemoveAllFlowers (animate);
			}
		}

		//! Sets the position of the specified flower.
		public void SetFlowerPosition(string flowerInstanceId, Vector2 localPosition, bool recordState = true) {
			
			if (recordState) {
				RecordState ();
			}
			
			// Here the view is updated before the data. The Move, Rotate, Scale and Flip methods
			// below instead let the view compute and validate the new value, and record state only
			// when it reports a change.
			arrangementView.SetFlowerPosition (flowerInstanceId, localPosition);
			arrangement.SetFlowerPosition (flowerInstanceId, localPosition);
		}

		//! Sets the rotation of the specified flower.
		public void SetFlowerRotation(string flowerInstanceId, float angle, bool recordState = true) {

			if (recordState) {
				RecordState ();
			}
			
			arrangementView.SetFlowerRotation (flowerInstanceId, angle);
			arrangement.SetFlowerRotation (flowerInstanceId, angle);
		}

		//! Sets the scale of the specified flower.
		public void SetFlowerScale(string flowerInstanceId, Vector2 scale, bool recordState = true) {
			
			if (recordState) {
				RecordState ();
			}

			arrangementView.SetFlowerScale (flowerInstanceId, scale);
			arrangement.SetFlowerScale (flowerInstanceId, scale);
		}

		//! Sets the depth index of the specified flower.
		public void SetFlowerOrder(string flowerInstanceId, int order, bool recordState = true) {
			
			if (recordState) {
				RecordState ();
			}

			arrangementView.SetFlowerOrder (flowerInstanceId, order);
			arrangement.SetFlowerOrder (flowerInstanceId, order);
		}

		//! Modifies the position of the specified flower.
		public void MoveFlower(string flowerInstanceId, Vector2 deltaPosition, bool recordState = true) {
			
			Vector2 localPosition = Vector2.zero;
			// State is recorded after the view has already moved the flower, but the arrangement
			// data still holds the old position at that point, so the undo entry keeps the value
			// before the move.
			if (arrangementView.MoveFlower (flowerInstanceId, deltaPosition, out localPosition)) {
				if (recordState) {
					RecordState ();
				}
				arrangement.SetFlowerPosition (flowerInstanceId, localPosition);
			}
		}

		//! Modifies the rotation of the specified flower.
		public void RotateFlower(string flowerInstanceId, float deltaAngle, bool recordState = true) {
			
			float angle = 0.0f;
			if (arrangementView.RotateFlower (flowerInstanceId, deltaAngle, out angle)) {
				if (recordState) {
					RecordState ();
				}

				arrangement.SetFlowerRotation (flowerInstanceId, angle);
			}
		}

		//! Modifies the scale of the specified flower.
		public void ScaleFlower(string flowerInstanceId, float deltaScale, bool recordState = true) {
			
			Vector2 scale = Vector2.zero;
			if (arrangementView.ScaleFlower (flowerInstanceId, deltaScale, out scale)) {
				
				if (recordState) {
					RecordState ();
				}
				
				arrangement.SetFlowerScale (flowerInstanceId, scale);
			}
		}

		//! Flips the specified flower.
		public void FlipFlower(string flowerInstanceId, bool recordState = true) {
			
			Vector2 scale = Vector2.zero;
			if (arrangementView.FlipFlower (flowerInstanceId, out scale)) {
				
				if (recordState) {
					RecordState ();
				}
				
				arrangement.SetFlowerScale (flowerInstanceId, scale);
			}
		}

		#endregion
		
		#region Private Variables
		
		//! A stack of historical state data that can be used for undoing changes made to the arrangement.
		private ArrangementDataStack m_undoStack;
		
		#endregion
		
		#region Public Events

		//! Invoked when the undo stack size is changed from adding or removing elements.
		public Action OnUndoStackCountChanged;

		//! Invoked when an undo action is triggered.
		public Action OnUndo;
		
		//! Invoked when the current arrangement is changed.
		public ArrangementChangedDelegate OnArrangementChanged;

		#endregion

	}
}
