using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Alvotia;
using Alvotia.ResourceManagement;


namespace Beldabex
{
	public class ArrangementView : MonoBehaviour
	{
		private const string SHOW = "Show";
		private const string REMOVE = "Remove";

		[SerializeField]
		private bool m_showLogs = false;

		[SerializeField]
		[Header("Catalogs")]
		private ArrangementBasePathCatalog m_basePathCatalog;

		[SerializeField]
		private ArrangementGiftPathCatalog m_giftPathCatalog;

		[SerializeField]
		private FlowerPathCatalog m_flowerPathCatalog;

		[Header("Child References")]
		[SerializeField]
		private CanvasGroup m_foliage;

		[SerializeField]
		private bool m_alwaysShowFoliage;

		[SerializeField]
		private float m_foliageFadeTime = 0.25f;

		[SerializeField]
		private Animator m_baseAnimator;

		private string m_baseInstanceId;

		[SerializeField]
		private Animator m_giftAnimator;

		private string m_giftInstanceId;

		[SerializeField]
		private RectTransform m_flowerInstanceParent;

		[SerializeField]
		private Animator m_flowerAnimatorTemplate;
		private List<Animator> m_flowerAnimatorInstances = new List<Animator>();
		private Transform m_flowerAnimatorPoolParent;
		private Stack<Animator> m_flowerAnimatorPool = new Stack<Animator>();
		private Dictionary<string, Animator> m_flowerAnimatorLookup = new Dictionary<string, Animator>();
		private Dictionary<int, string> m_flowerInstanceIdLookup = new Dictionary<int, string>();
		private Dictionary<int, GameObject> m_flowerInstances = new Dictionary<int, GameObject>();
		private Dictionary<int, UnityEngine.UI.Image> m_flowerImageInstances = new Dictionary<int, UnityEngine.UI.Image>();
		private Dictionary<int, UnityEngine.UI.Shadow> m_flowerShadowInstances = new Dictionary<int, UnityEngine.UI.Shadow>();
		private Dictionary<int, Vector2> m_flowerShadowInstanceDistances = new Dictionary<int, Vector2>();
		private List<Animator> m_removeAnimators = new List<Animator>();
		private Dictionary<int, Coroutine> m_removeAnimations = new Dictionary<int, Coroutine>();

		//To restore rotation after remove animation, else left side flowers pop off when moved
		private List<Transform> restoreRotation = new List<Transform> ();

		[SerializeField]
		private List<TransformList> m_recommendedLayout;

		private Canvas m_canvas;
		private RectTransform m_rectTransform;

		[Header("Flower Selection UI")]
		[SerializeField]
		private string m_selectionHighlightPrefabPath = "Prefabs/Beldabex/Arrangements/UI/Flower Highlighter";

		private List<RaycastResult> raycastResults = new List<RaycastResult>();
		private Vector2 m_selectionHighlightDefaultSize;

		private bool m_shadowsHidden;

		public delegate void FlowerSelectionDelegate(ArrangementView sender, Transform selectedTransform, string selectedFlowerInstanceId);
		public event FlowerSelectionDelegate OnFlowerSelected;
		public event FlowerSelectionDelegate OnFlowerDeselected;

		private PolygonCollider2D[] m_movementColliders;
		private LayerMask m_movementLayerMask;

		#region Foliage Exposure

		public CanvasGroup foliage { get{ return m_foliage; }}

		private void SetFoliageAlpha(float a)
		{
			if (m_foliage != null)
			{
				m_foliage.alpha = Mathf.Clamp01(a);
			}
		}

		#endregion

		#region Flower Animators and Instances

		// Get a possible parent gameobject/transform for the specified flower animator instance
		public Transform getParentTransform(Animator animator)
		{
			if(animator == null)
			{
				return null;
			}

			// A single child is treated as the animated holder that content gets parented into.
			// Any other child count falls back to the animator itself.
			if(animator.transform.childCount == 1)
			{
				// If it has one child, return it as the parent
				return animator.transform.GetChild(0);
			}
			else
			{
				// Otherwise, return the animator itself
				return animator.transform;
			}
		}


		public Animator baseAnimator { get{ return m_baseAnimator; }}

		public GameObject baseInstance { get; private set; }

		public Animator giftAnimator { get{ return m_giftAnimator; }}

		public GameObject giftInstance { get; private set; }

		public IList<TransformList> RecommendedLayout { get{ return m_recommendedLayout.AsReadOnly();} }

		public Canvas canvas { 
			get { 
				if (m_canvas == null) {
					m_canvas = GetComponentInParent<Canvas>();
				}
				return m_canvas;
			}
		}

		public RectTransform rectTransform {
			get {
				if (m_rectTransform == null) {
					m_rectTransform = transform as RectTransform;
				}
				return m_rectTransform;
			}
		}

		/// <summary>
		/// Converts a screen position to a local position inside the flowers container.
		/// </summary>
		/// <param name="screenPoint">Screen point.</param>
		public Vector2 GetLocalPosition(Vector2 screenPoint) {
			Vector2 localPosition = Vector2.zero;
			// Screen space overlay canvases convert with a null camera. Other render modes need
			// the canvas camera.
			Camera eventCamera = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(m_flowerInstanceParent, screenPoint, eventCamera, out localPosition);
			return localPosition;
		} 

		/// <summary>
		/// Create a flower animator instance.
		/// </summary>
		private Animator GetOrCreateAnimator() 
		{
			if (m_flowerAnimatorPool.Count > 0) {
				Animator a = m_flowerAnimatorPool.Pop();
				a.gameObject.SetActive(true);
				return a;
			}

			Animator newAnimatorInstance = (Animator)Instantiate(m_flowerAnimatorTemplate);
			return newAnimatorInstance;
		}

		private void RecycleAnimator(Animator animator) {
			m_flowerAnimatorPool.Push(animator);
			// Pooled animators go back under the template's parent, inactive, so they do not show
			// or block raycasts among the active flowers.
			animator.transform.SetParent(m_flowerAnimatorTemplate.transform.parent);
			animator.gameObject.SetActive(false);
		}

		/// <summary>
		/// Create a flower instance.
		/// </summary>
		/// <param name="localPosition">Local position relative to the parent.</param>
		/// <param name="rotation">Rotation.</param>
		/// <param name="scale">Scale.</param>
		private Animator CreateFlowerAnimatorInstance(string flowerInstanceId, Vector2 localPosition, float rotation, Vector2 scale)
		{
			Animator newFlowerAnimator = GetOrCreateAnimator();
			// Unity instance ids are the keys shared by every per-flower dictionary. They stay the
			// same while a pooled animator is reused.
			int instanceId = newFlowerAnimator.GetInstanceID();
			newFlowerAnimator.transform.SetParent(m_flowerInstanceParent);
			newFlowerAnimator.transform.localPosition = localPosition;
			newFlowerAnimator.transform.localEulerAngles = new Vector3(0, 0, rotation);
			newFlowerAnimator.transform.localScale = scale;
			m_flowerAnimatorInstances.Add(newFlowerAnimator);
			// Dictionary.Add throws on a duplicate flowerInstanceId. SetFlower avoids this by
			// checking the lookup first.
			m_flowerAnimatorLookup.Add(flowerInstanceId, newFlowerAnimator);
			m_flowerInstanceIdLookup.Add(instanceId, flowerInstanceId);


			return newFlowerAnimator;
		}

		private void CreateFlowerInstance(Animator flowerAnimatorInstance, string flowerTypeId)
		{
			
			// Any previous flower graphic is cleared first, so the dictionaries that take Add
			// calls below never hit a duplicate key for this animator.
			DestroyFlowerInstance(flowerAnimatorInstance);
			if (string.IsNullOrEmpty(flowerTypeId))
			{
				return;
			}
			// Get the path for the flower prefab
			string path = m_flowerPathCatalog.GetPath(flowerTypeId, FlowerPathCatalog.FlowerResourceType.Shop);
			if (!string.IsNullOrEmpty (path)) {
				//Create ui element
				GameObject flowerInstance = BeldabexUIFactory.Instance.CreateUI(flowerTypeId, m_flowerPathCatalog).GetUI();
				if (flowerInstance != null)
				{
					// Set the parent for the instance
					flowerInstance.transform.SetParent(getParentTransform(flowerAnimatorInstance), false);
					flowerInstance.transform.localPosition = Vector3.zero;
					flowerInstance.transform.localScale = Vector3.one;
					flowerInstance.transform.localRotation = Quaternion.identity;

					// Add it to the instance dictionary.
					int flowerAnimatorInstanceId = flowerAnimatorInstance.GetInstanceID();
					m_flowerInstances.Add(flowerAnimatorInstanceId, flowerInstance);

					// If the flower instance has a image component on it, add it to the image instance dictionary.
					UnityEngine.UI.Image flowerImage = flowerInstance.GetComponent<UnityEngine.UI.Image>();
					if (flowerImage != null)
					{
						m_flowerImageInstances.Add(flowerAnimatorInstanceId, flowerImage);
					}

					// If the flower instance has a shadow component on it, add it to the shadow instances dictionaries.
					UnityEngine.UI.Shadow flowerShadow = flowerInstance.GetComponent<UnityEngine.UI.Shadow>();
					if (flowerShadow != null)
					{
						// Add the shadow to the shadow dictionary.
						m_flowerShadowInstances.Add(flowerAnimatorInstanceId, flowerShadow);

						// Add the start shadow distance to the dictionary.  This is used when the flower is rotated
						// to update the position of the shadow effect.
						m_flowerShadowInstanceDistances.Add(flowerAnimatorInstanceId, flowerShadow.effectDistance);

						// Turn off the shadow if needed.
						flowerShadow.enabled = !m_shadowsHidden;

						// Rotate the shadow effect for rotations that have already been made.
						UpdateShadowRotation(flowerAnimatorInstance);
					}
				}
			}
		}

		private void DestroyFlowerInstance(Animator flowerAnimatorInstance)
		{

			int flowerAnimatorInstanceId = flowerAnimatorInstance.GetInstanceID();

			// The shadow offset goes back to its starting value before the entry is dropped. A
			// recycled flower graphic therefore keeps the start distance that will be read when it
			// is added again.
			if (m_flowerShadowInstances.ContainsKey(flowerAnimatorInstanceId) && m_flowerShadowInstanceDistances.ContainsKey(flowerAnimatorInstanceId)) {
				// Reset the shadow rotation to allow for the dictionary entry to be re-added when needed.
				m_flowerShadowInstances[flowerAnimatorInstanceId].effectDistance = m_flowerShadowInstanceDistances[flowerAnimatorInstanceId];
			}
			if (m_flowerShadowInstanceDistances.ContainsKey (flowerAnimatorInstanceId)) {
				m_flowerShadowInstanceDistances.Remove(flowerAnimatorInstanceId);
			}
			if (m_flowerShadowInstances.ContainsKey(flowerAnimatorInstanceId)) {
				m_flowerShadowInstances.Remove(flowerAnimatorInstanceId);
			}
			if (m_flowerImageInstances.ContainsKey(flowerAnimatorInstanceId)) {
				m_flowerImageInstances.Remove(flowerAnimatorInstanceId);
			}
			if (m_flowerInstances.ContainsKey(flowerAnimatorInstanceId)) {
				// Recycle the flower instance
				GameObject flowerInstance = m_flowerInstances[flowerAnimatorInstanceId];
				m_flowerInstances.Remove(flowerAnimatorInstanceId);
				flowerInstance.Recycle();
			}
		}
		private void DestroyFlowerAnimatorInstance(Animator flowerAnimatorInstance)
		{
			DestroyFlowerInstance(flowerAnimatorInstance);

			// Get the flower instance id for the instance. 
			string flowerInstanceId = m_flowerInstanceIdLookup[flowerAnimatorInstance.GetInstanceID()];

			// Remove the flower animator instance from all the dictionaries.
			m_removeAnimators.Remove(flowerAnimatorInstance);
			m_flowerAnimatorInstances.Remove(flowerAnimatorInstance);
			m_flowerAnimatorLookup.Remove(flowerInstanceId);
			m_flowerInstanceIdLookup.Remove(flowerAnimatorInstance.GetInstanceID());

			// Recycle the flower animator
			RecycleAnimator(flowerAnimatorInstance);
		}

		private IEnumerator RemoveAnimateCoroutine(Animator flowerAnimatorInstance) 
		{

			// Trigger the removal animation
			flowerAnimatorInstance.SetTrigger(REMOVE);
			int instanceId = flowerAnimatorInstance.GetInstanceID();
			// Zero out transform rotation in default section (for the arrangement animator instance)
			// Transfer rotation to child flower instance, so removal animation (e.g. falling off the left arm of the couple)
			// Does not result in the flowers (or the illusion of it) falling off the arrangement
			if(m_flowerInstances.ContainsKey(instanceId))
			{
				// The animator's z rotation moves onto the child flower, and the animator itself
				// goes back to zero, so the removal animation plays in unrotated space while the
				// flower still looks the same.
				m_flowerInstances[instanceId].transform.localEulerAngles = new Vector3(0, 0, flowerAnimatorInstance.transform.localEulerAngles.z);
				flowerAnimatorInstance.transform.localEulerAngles = Vector3.zero;

				// Every transform added here must be reset to zero rotation in
				// CompleteRemoveAnimation before the flower is reused. Otherwise the leftover
				// child rotation adds to the animator rotation the next time the flower is set.
				restoreRotation.Add(m_flowerInstances[instanceId].transform);
			}

			// Temporarily set the parent to this view so that it is removed when it is destroyed.
			// The flower can maintain it's position if the position is set before the animator is removed.
			flowerAnimatorInstance.transform.SetParent(transform, true);

			// Give the animator a frame to update before checking it's length for the coroutine.
			yield return null;

			// Wait the amount of time that the animation plays
			yield return new WaitForSeconds(flowerAnimatorInstance.GetCurrentAnimatorStateInfo(0).length);

			CompleteRemoveAnimation(flowerAnimatorInstance);
		}

		private void CompleteRemoveAnimation(Animator flowerAnimatorInstance) 
		{
			// Remove the animator from the pending removals list.
			m_removeAnimators.Remove(flowerAnimatorInstance);

			int flowerAnimatorInstanceId = flowerAnimatorInstance.GetInstanceID();

			m_removeAnimations.Remove(flowerAnimatorInstanceId);

			// Reset the main flower's rotation so that it's set for the next shake
			if(m_flowerInstances.ContainsKey(flowerAnimatorInstanceId))
			{
				if(restoreRotation.Contains(m_flowerInstances[flowerAnimatorInstanceId].transform))
				{
					m_flowerInstances[flowerAnimatorInstanceId].transform.localEulerAngles = Vector3.zero;
					restoreRotation.Remove(m_flowerInstances [flowerAnimatorInstanceId].transform);
				}
			}

			// Move the flower animator back to the parent within the flower pool.
			flowerAnimatorInstance.transform.SetParent(m_flowerAnimatorTemplate.transform.parent, true);

			// Destroy the flower animator
			DestroyFlowerAnimatorInstance(flowerAnimatorInstance);
		}

		private void ClearRemovalAnimations()
		{
			// Remove the remaining items that are pending removal.
			while (m_removeAnimators.Count > 0)
			{
				// Get the most recent animator (the list is being removed from)
				Animator flowerAnimatorInstance = m_removeAnimators[m_removeAnimators.Count - 1];
				int instanceId = flowerAnimatorInstance.GetInstanceID();

				// Cancel the removal coroutine.
				if (m_removeAnimations.ContainsKey(instanceId))
				{
					// The coroutine is stopped before completion is forced, so it can never call
					// CompleteRemoveAnimation a second time on an animator that has already been
					// recycled.
					StopCoroutine(m_removeAnimations[instanceId]);
					m_removeAnimations.Remove(instanceId);
				}

				// Trigger the removal completion step
				CompleteRemoveAnimation(flowerAnimatorInstance);
			}
		}

		#endregion

		#region Selection

		// The instance of the highlighter.
		public Image selectionHighlightInstance { get; private set; }

		/// <summary>
		/// Create an instance of the piece of UI used to highlight the selected flower.
		/// </summary>
		private void CreateSelectionHighlightInstance()
		{
			// If an instance already exists, remove it.  This can happen if this
			// method is called after the designer has changed the UI prefab at
			// runtime.
			if (selectionHighlightInstance != null)
			{
				// Any existing highlighter is replaced, so only one ever exists under this view.
				Destroy(selectionHighlightInstance.gameObject);
			}

			// Load the prefab.
			Image prefab = Resources.Load<Image>(m_selectionHighlightPrefabPath);

			if (prefab != null)
			{
				// Store the default size so that it can be reset later if the
				// scale of the flower changes.
				RectTransform myTransform = prefab.transform as RectTransform;
				// The size is read from the prefab, not the instance, so it stays the same
				// whatever the instance is later resized to.
				m_selectionHighlightDefaultSize = myTransform.sizeDelta;

				// Instantiate and parent the instance.
				selectionHighlightInstance = Instantiate(prefab, transform) as Image;
				selectionHighlightInstance.transform.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// Scales the selection highlight instance to fit around the flower instance.
		/// </summary>
		/// <param name="selectedTransform">Selected transform.</param>
		private void ScaleSelectionHighlightInstance(Transform selectedTransform)
		{
			if (selectionHighlightInstance != null && selectedTransform != null)
			{
				// Get the main image instance if it exists so that we can size the highlighter to the same size.
				Image flowerImage = selectedTransform.GetComponentInChildren(typeof(Image)) as Image;
				if (flowerImage != null)
				{
					// Absolute scale keeps the highlighter size positive when a flower is
					// mirrored.
					selectionHighlightInstance.rectTransform.sizeDelta = new Vector2(
						flowerImage.rectTransform.sizeDelta.x * Mathf.Abs(selectedTransform.localScale.x),
						flowerImage.rectTransform.sizeDelta.y * Mathf.Abs(selectedTransform.localScale.y)
					);
				}
				else
				{
					selectionHighlightInstance.rectTransform.sizeDelta = new Vector2(
						m_selectionHighlightDefaultSize.x * Mathf.Abs(selectedTransform.localScale.x),
						m_selectionHighlightDefaultSize.y * Mathf.Abs(selectedTransform.localScale.y)
					);
				}
			}
		}

		public void UpdateSelectionHighlightInstance()
		{
			if (selectionHighlightInstance != null)
			{
				if (SelectedFlowerTransform != null)
				{
					selectionHighlightInstance.transform.position = SelectedFlowerTransform.position;
					selectionHighlightInstance.transform.rotation = SelectedFlowerTransform.rotation;
					ScaleSelectionHighlightInstance(SelectedFlowerTransform);
					selectionHighlightInstance.gameObject.SetActive(true);
				}
				else
				{
					selectionHighlightInstance.gameObject.SetActive(false);
				}
			}
		}

		#endregion

		#region Base

		public void SetBase(string baseId, ArrangementData.BaseVariantType baseVariant, bool animate)
		{
			// Remove the currently instantiated base (if any)
			RemoveBase();

			// Load the prefab
			if (!string.IsNullOrEmpty(baseId))
			{
				string path = m_basePathCatalog.GetPath(baseId, ArrangementBasePathCatalog.VariantToResourceIndex(baseVariant));
				if (!string.IsNullOrEmpty(path))
				{
					if(ResourceManager.Inventory != null)
					{
						// The inventory path is used when a resource manager exists. Otherwise the
						// prefab is loaded straight from Resources.
						baseInstance = ResourceManager.Inventory.CreateResourceAtPathParentedTo (path, getParentTransform(m_baseAnimator));
					}
					else
					{
						GameObject baseResource = Resources.Load<GameObject>(path);
						if(baseResource != null)
						{
							// Create an instance within the base transform
							baseInstance = Instantiate(baseResource);
							baseInstance.transform.SetParent (getParentTransform(m_baseAnimator), false);
						}
						else if(m_showLogs) Debug.LogError("Cannot find base prefab: " + path);
					}

					// Only continue if the prefab was instantiated
					if (baseInstance != null)
					{
						m_baseInstanceId = baseId;
						baseInstance.transform.localScale = Vector3.one;
						// Putting the base first makes it draw behind the other children of its
						// holder.
						baseInstance.transform.SetAsFirstSibling();
						if (animate) 
						{
							baseAnimator.SetTrigger(SHOW);
						}
					}
				}
				else
				{
					if(m_showLogs) Debug.LogError("Cannot find resource path for base: " + baseId);
				}
			}
		}

		public void RemoveBase()
		{
			// Remove the currently instantiated base (if any)
			if (baseInstance != null)
			{
				Destroy(baseInstance);
				baseInstance = null;
				m_baseInstanceId = null;
			}
		}

		#endregion

		#region Gift Box

		public void SetGift(string giftId, bool animate)
		{
			// Remove the currently instantiated gift box (if any)
			RemoveGift();

			// Load the prefab
			if (!string.IsNullOrEmpty(giftId))
			{
				string path = m_giftPathCatalog.GetPath(giftId, ArrangementGiftPathCatalog.ArrangementGiftResourceType.Arrangement);
				if (!string.IsNullOrEmpty(path))
				{
					if(ResourceManager.Inventory != null)
					{
						giftInstance = ResourceManager.Inventory.CreateResourceAtPathParentedTo (path, getParentTransform(m_giftAnimator));
					}
					else
					{
						GameObject giftResource = Resources.Load<GameObject>(path);
						if(giftResource != null)
						{
							// Create an instance within the gift box transform
							giftInstance = Instantiate(giftResource);
							giftInstance.transform.SetParent (getParentTransform(m_giftAnimator), false);
						}
						else if(m_showLogs) Debug.LogError("Cannot find gift prefab: " + path);
					}

					// Only continue if the prefab was instantiated
					if (giftInstance != null)
					{
						m_giftInstanceId = giftId;
						giftInstance.transform.localScale = Vector3.one;

						if (animate)
						{
							giftAnimator.SetTrigger(SHOW);
						}
					}
				}
				else
				{
					if(m_showLogs) Debug.LogError("Cannot find resource path for gift: " + giftId);
				}
			}
		}

		public void RemoveGift()
		{
			// Remove the currently instantiated gift box (if any)
			if (giftInstance != null)
			{
				Destroy(giftInstance);

				giftInstance = null;
				m_giftInstanceId = null;
			}
		}

		#endregion

		#region Flower & Foliage

		#region External


		public void SetFlower(string flowerInstanceId, string flowerTypeId, Vector2 localPosition, float rotation, Vector2 scale, bool animate)
		{
			Animator flowerAnimator = null;
			if(m_flowerAnimatorLookup.ContainsKey(flowerInstanceId) && m_removeAnimators.Contains(m_flowerAnimatorLookup[flowerInstanceId]))
			{
				// A pending removal is finished first so the flower is set on a fresh animator.
				RemoveFlower(flowerInstanceId, false);
			}
			if(m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				flowerAnimator = m_flowerAnimatorLookup[flowerInstanceId];
				DestroyFlowerInstance(flowerAnimator);
			}
			else
			{
				flowerAnimator = CreateFlowerAnimatorInstance(flowerInstanceId, localPosition, rotation, scale);
			}

			CreateFlowerInstance(flowerAnimator, flowerTypeId);

			if (animate)
			{
				flowerAnimator.SetTrigger(SHOW);
			}
		}

		public void RemoveFlower(string flowerInstanceId, bool animate)
		{
			if (!m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				return;
			}

			// If the flower is selected, deselect it before removing it.
			if (flowerInstanceId.Equals(SelectedFlowerInstanceId))
			{
				DeselectFlower();
			}

			Animator flowerAnimatorInstance = m_flowerAnimatorLookup[flowerInstanceId];
			int instanceId = flowerAnimatorInstance.GetInstanceID();
			if (animate)
			{
				// Only begin the animation if it isn't already in pending removals.  This prevents
				// the coroutine from being started again while still waiting for the previous one.
				// This could be accomplished with a Contains check at the beginning of the method
				// as well; however, that would cause a skip when the flower is flagged as removed
				// on the models.
				if (!m_removeAnimators.Contains(flowerAnimatorInstance))
				{
					m_removeAnimators.Add(flowerAnimatorInstance);
					// The removal stays in m_flowerAnimatorLookup until the animation finishes, so
					// SetFlower with the same id finishes the removal first during that time.
					m_removeAnimations.Add(instanceId, StartCoroutine(RemoveAnimateCoroutine(flowerAnimatorInstance)));
				}
				else
				{
					// If the removal is being triggered again before the previous one has completed, ignore
					// it for now until after we determine if any ill effects result from this.
				}
			}
			else
			{
				// If the animator isn't in the list of pending removals, do a straight removal; otherwise,
				// clean it up manually since it's already in the middle of being removed.
				if (!m_removeAnimators.Contains(flowerAnimatorInstance))
				{
					DestroyFlowerAnimatorInstance(flowerAnimatorInstance);
				}
				else
				{
					// An animated removal is already running, so a non-animated request finishes
					// it immediately. The coroutine is stopped and its entry is dropped from
					// m_removeAnimations.
					if (m_removeAnimations.ContainsKey(instanceId))
					{
						StopCoroutine(m_removeAnimations[instanceId]);
					}
					CompleteRemoveAnimation(flowerAnimatorInstance);
				}
			}
		}

		public void RemoveAllFlowers(bool animate)
		{
			// The loop runs backwards because RemoveFlower without animation removes entries from
			// this list.
			for (int i = m_flowerAnimatorInstances.Count - 1; i >= 0; i--)
			{
				Animator flowerAnimator = m_flowerAnimatorInstances[i];
				string flowerInstanceId = m_flowerInstanceIdLookup[flowerAnimator.GetInstanceID()];
				RemoveFlower(flowerInstanceId, animate);
			}
		}

		#endregion

		#region Child Setting Functions

		/// <summary>
		/// Sets whether to shadows on the flowers are hidden.
		/// </summary>
		public bool ShadowsHidden
		{
			get
			{
				return m_shadowsHidden;
			}
			set
			{
				// Returning early avoids walking every shadow when the value has not changed. New
				// flowers read the flag in CreateFlowerInstance.
				if (m_shadowsHidden == value)
				{
					return;
				}

				m_shadowsHidden = value;

				// Loop through all the stored shadow effect instances and enable/disable as needed.
				foreach (int Key in m_flowerShadowInstances.Keys)
				{
					UnityEngine.UI.Shadow flowerShadow = m_flowerShadowInstances[Key];
					flowerShadow.enabled = !m_shadowsHidden;
				}
			}
		}

		private void UpdateShadowRotation(Animator flowerAnimatorInstance)
		{
			// Get the start values for the shadow distance element.
			int flowerAnimatorInstanceId = flowerAnimatorInstance.GetInstanceID();
			UnityEngine.UI.Shadow shadow = m_flowerShadowInstances[flowerAnimatorInstanceId];
			Vector2 shadowEffectDistance = m_flowerShadowInstanceDistances[flowerAnimatorInstanceId];
			float x = shadowEffectDistance.x;
			float y = shadowEffectDistance.y;

			// Convert the rotation of the flower to a rotation that makes sense for the start shadow values and normalize it.
			float rotationRadian = -shadow.transform.eulerAngles.z * Mathf.Deg2Rad;

			// Flip the shadow if the flower was scaled so that it faces the opposite of the current x scale.  This
			// is because the rotation of the shadow is opposite of the transform already.
			if (flowerAnimatorInstance.transform.localScale.x < 0)
			{
				// A negative x scale mirrors the graphic, so the shadow offset has to turn the
				// other way to stay consistent with it.
				rotationRadian *= -1f;
			}

			// Calculate the new x and y values for the shadow distance.
			float cos = Mathf.Cos (rotationRadian);
			float sin = Mathf.Sin (rotationRadian);
			// This is a standard 2D rotation of the shadow's starting offset. For example, a start
			// of (2, -2) at a z rotation of 90 degrees gives a radian of -pi/2, so cos is 0 and
			// sin is -1, and the new distance is (-2, -2).
			shadow.effectDistance = new Vector2(x * cos - y * sin, y * cos + x * sin);
		}

		#endregion

		#region Movement Colliders

		public bool IsValidFlowerPosition(Vector2 position)
		{
			// In the case there are no colliders, all point are valid.
			if (m_movementColliders.Length == 0)
			{
				return true;
			}

			// Return true if the point is within any of the polygons.
			for (int i = 0; i < m_movementColliders.Length; i++)
			{
				if (m_movementColliders[i].OverlapPoint(position))
				{
					return true;
				}
			}

			// Return false since the point wasn't within any collider.
			return false;
		}

		/// <summary>
		/// Clamps the position within the movement areas or the closest point if not inside.
		/// </summary>
		/// <param name="targetPosition">Target position.</param>
		public Vector2 ClampFlowerPosition(Vector2 targetPosition)
		{
			// In the case there are no colliders, the point is valid.
			if (m_movementColliders.Length == 0)
			{
				return targetPosition;
			}

			// Return the point if it's within any of the colliders
			for (int i = 0; i < m_movementColliders.Length; i++)
			{
				if (m_movementColliders[i].OverlapPoint(targetPosition))
				{
					return targetPosition;
				}
			}

			// Since the point wasn't inside a collider, move it to the closest point on a collider.
			return GetClosestPoint(targetPosition);
		}

		private void InitMovementColliders()
		{
			// Find all the polygon colliders within this view.
			m_movementColliders = gameObject.GetComponentsInChildren<PolygonCollider2D>(true);

			// Warn the user if no polygons were found.
			if (m_movementColliders.Length == 0)
			{
				Debug.LogWarning("No Polygon colliders were found on the arrangement view.  Movement will not be restricted.", this);
			}
			else
			{
				// Create a layer mask that represents everything on the movement colliders.
				m_movementLayerMask.value = 0;
				for (int i = 0; i < m_movementColliders.Length; i++)
				{
					m_movementLayerMask |= m_movementColliders[i].gameObject.layer;
				}
			}
		}

		private Vector2 GetClosestPoint(Vector2 outsidePoint)
		{
			// Loop through all the colliders to determine the closest point on all the colliders.
			// Conserve that point and it's distance from the outside point.
			Vector2 closestPoint = outsidePoint;
			// A value of -1 marks that nothing has been measured yet. If every collider has fewer
			// than 2 points, the outside point comes back unchanged.
			float closestDistance = -1f;
			for (int i = 0; i < m_movementColliders.Length; i++)
			{
				if (m_movementColliders[i].points.Length < 2)
				{
					continue;
				}

				// Loop through the edges within the collider to get the closest point on each edge.
				// Conserve the closest point over all the edges.
				for (int j = 0; j < m_movementColliders[i].points.Length; j++)
				{
					// Get the current and next point in the collider.  Because this is a closed polygon, make the assumption that last point
					// connects to the first point.
					int lastIndex = j == 0 ? m_movementColliders[i].points.Length - 1 : j - 1;
					// Collider points are in local space and are moved to world space, the same
					// space as the positions MoveFlower passes in.
					Vector2 startPoint = m_movementColliders[i].transform.TransformPoint(m_movementColliders[i].points[j]);
					Vector2 endPoint = m_movementColliders[i].transform.TransformPoint(m_movementColliders[i].points[lastIndex]);

					Vector2 closePointOnSegment = GetPointOnLineSegment(outsidePoint, startPoint, endPoint);
					float sqrDistance = GetSquareDistance(closePointOnSegment, outsidePoint);

					// Remember if the distance was smaller than any others.
					if (closestDistance < 0f || sqrDistance < closestDistance)
					{
						closestDistance = sqrDistance;
						closestPoint = closePointOnSegment;
					}
				}
			}

			// Return the closest point to the outside edge.
			return closestPoint;
		}

		#endregion

		#region Helpers

		// Given a line segment from segmentPoint1 to segmentPoint2, this function will return the closest point on that segment
		// relative to the point.
		private Vector2 GetPointOnLineSegment(Vector2 point, Vector2 segmentPoint1, Vector2 segmentPoint2)
		{
			// Make sure the segment line isn't a stationary point.
			if (segmentPoint1 == segmentPoint2)
			{
				return segmentPoint1;
			}

			// Get the direction vector of the line segment.
			float dx = segmentPoint2.x - segmentPoint1.x;
			float dy = segmentPoint2.y - segmentPoint1.y;

			// Determine what percentage of the way the point is from the segment and convert that
			// to a percentage along the segment.
			float percent = ((point.x - segmentPoint1.x) * dx + (point.y - segmentPoint1.y) * dy) / (dx * dx + dy * dy);

			// If the distance along the line is negative, then the first segment point is the closest.
			if (percent < 0f)
			{
				return segmentPoint1;
			}

			// If the distance along the line is more than 1, then the second  segment point is the
			// closest.
			if (percent > 1f)
			{
				return segmentPoint2;
			}

			// Otherwise, add the distance to the first segment, and return that as the closest point.
			return new Vector2(segmentPoint1.x + percent * dx, segmentPoint1.y + percent * dy);
		}

		/// <summary>
		/// Squared distance is enough for comparing which point is closest, and it avoids a square
		/// root.
		/// </summary>
		private float GetSquareDistance(Vector2 p1, Vector2 p2)
		{
			return (p2.x - p1.x) * (p2.x - p1.x) + (p2.y - p1.y) * (p2.y - p1.y);
		}

		#endregion

		#region Customization

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Beldabex.ArrangementView"/> is locked.
		/// </summary>
		public bool LockSelection { get; set; }

		public Transform SelectedFlowerTransform
		{
			get
			{
				return SelectedFlowerAnimator != null ? SelectedFlowerAnimator.transform : null;
			}
		}

		public Animator SelectedFlowerAnimator { get; private set; }

		public string SelectedFlowerInstanceId { get; private set; }

		public void SelectFlowerAt(Vector2 screenPoint)
		{
			if (LockSelection)
			{
				return;
			}

			// Loop through all the flowers and check if they were clicked on.
			Transform deepestChild = GetChildAt(screenPoint);

			if (deepestChild != null)
			{
				for (int i = 0; i < m_flowerAnimatorInstances.Count; i++)
				{
					Animator flowerAnimator = m_flowerAnimatorInstances[i];
					// IsChildOf also returns true for the transform itself, so a hit on the
					// animator counts as a hit on that flower.
					if (flowerAnimator != null && deepestChild.IsChildOf(flowerAnimator.transform))
					{
						SelectFlower(flowerAnimator);
						return;
					}
				}
			}

			// Deselect if nothing selectable was found.
			DeselectFlower();
		}

		public void SelectFlower(string flowerInstanceId)
		{
			if (LockSelection)
			{
				return;
			}

			// This throws if the id is unknown. Callers must pass a flower that is currently set.
			Animator flowerAnimator = m_flowerAnimatorLookup[flowerInstanceId];
			SelectFlower(flowerAnimator);
		}

		private void SelectFlower(Animator flowerAnimator)
		{
			if (LockSelection)
			{
				return;
			}

			// Make sure any previously selected flower is deselected.
			DeselectFlower();

			int instanceId = flowerAnimator.GetInstanceID();
			SelectedFlowerAnimator = flowerAnimator;
			SelectedFlowerInstanceId = m_flowerInstanceIdLookup[instanceId];

			// Ensure there is an instance of the selection highlighter.
			if (selectionHighlightInstance == null)
			{
				CreateSelectionHighlightInstance();
			}

			// Position the selection highlighter.
			UpdateSelectionHighlightInstance();

			// Notify of the flower selection
			if (OnFlowerSelected != null)
			{
				OnFlowerSelected(this, SelectedFlowerTransform, SelectedFlowerInstanceId);
			}
		}

		public void DeselectFlower()
		{
			// Do nothing if a flower isn't currently selected or this arrangement view is locked.
			if (SelectedFlowerTransform == null || LockSelection)
			{
				return;
			}

			if (OnFlowerDeselected != null)
			{
				OnFlowerDeselected(this, SelectedFlowerTransform, SelectedFlowerInstanceId);
			}

			SelectedFlowerAnimator = null;
			SelectedFlowerInstanceId = null;

			// Position the selection highlighter.
			UpdateSelectionHighlightInstance();
		}

		public Transform GetFlowerTransform(string flowerInstanceId)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				return m_flowerAnimatorLookup[flowerInstanceId].transform;
			}
			return null;
		}

		public void SetFlowerType(string flowerInstanceId, string flowerTypeId)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				int animatorInstanceId = m_flowerAnimatorLookup[flowerInstanceId].GetInstanceID();
				DestroyFlowerInstance(m_flowerAnimatorLookup[flowerInstanceId]);
				CreateFlowerInstance(m_flowerAnimatorLookup[flowerInstanceId], flowerTypeId);
			}
		}

		public bool SetFlowerPosition(string flowerInstanceId, Vector2 localPosition)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				Animator flowerAnimator = m_flowerAnimatorLookup[flowerInstanceId];
				Transform flowerTransform = flowerAnimator.transform;
				flowerTransform.localPosition = localPosition;

				// If the acted upon flower is selected, update the selection
				// highlighter's position.
				if (flowerInstanceId == SelectedFlowerInstanceId)
				{
					UpdateSelectionHighlightInstance();
				}

				return true;
			}
			return false;
		}

		public bool SetFlowerRotation(string flowerInstanceId, float angle)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				Animator flowerAnimator = m_flowerAnimatorLookup[flowerInstanceId];
				Transform flowerTransform = flowerAnimator.transform;
				flowerTransform.localEulerAngles = new Vector3(0, 0, angle);

				// If the acted upon flower is selected, update the selection
				// highlighter's position.
				if (flowerInstanceId == SelectedFlowerInstanceId)
				{
					UpdateSelectionHighlightInstance();
				}

				return true;
			}
			return false;
		}

		public bool SetFlowerScale(string flowerInstanceId, Vector2 scale)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				Animator flowerAnimator = m_flowerAnimatorLookup[flowerInstanceId];
				Transform flowerTransform = flowerAnimator.transform;
				flowerTransform.localScale = scale;

				// If the acted upon flower is selected, update the selection
				// highlighter's position.
				if (flowerInstanceId == SelectedFlowerInstanceId)
				{
					UpdateSelectionHighlightInstance();
				}

				return true;
			} 
			return false;
		}


		public bool SetFlowerOrder(string flowerInstanceId, int order)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				Animator flowerAnimator = m_flowerAnimatorLookup[flowerInstanceId];
				Transform flowerTransform = flowerAnimator.transform;
				// Sibling order under the flower parent sets the draw order. Later siblings draw
				// on top.
				flowerTransform.SetSiblingIndex(order);
				return true;
			} 
			return false;
		}

		public bool MoveFlower(string flowerInstanceId, Vector2 deltaPosition, out Vector2 clampedLocalPosition)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				Animator flowerAnimator = m_flowerAnimatorLookup[flowerInstanceId];
				Transform flowerTransform = flowerAnimator.transform;
				// The clamp works in world space, and the result comes back in local space for the
				// caller to store.
				Vector3 clampedPosition = ClampFlowerPosition(flowerTransform.position + (Vector3)deltaPosition);
				flowerTransform.position = clampedPosition;
				clampedLocalPosition = flowerTransform.localPosition;

				// If the acted upon flower is selected, update the selection
				// highlighter's position.
				if (flowerInstanceId == SelectedFlowerInstanceId)
				{
					UpdateSelectionHighlightInstance();
				}

				return true;
			}

			clampedLocalPosition = Vector2.zero;
			return false;
		}

		public bool RotateFlower(string flowerInstanceId, float deltaAngle, out float angle)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				Animator flowerAnimator = m_flowerAnimatorLookup[flowerInstanceId];
				Transform flowerTransform = flowerAnimator.transform;
				// localEulerAngles.z is read back between 0 and 360, so the angle returned is the
				// normalised angle plus the delta, not a running total.
				angle = flowerTransform.localEulerAngles.z + deltaAngle;
				flowerTransform.localEulerAngles = new Vector3(0, 0, angle);

				// If the acted upon flower is selected, update the selection
				// highlighter's position.
				if (flowerInstanceId == SelectedFlowerInstanceId)
				{
					UpdateSelectionHighlightInstance();
				}

				return true;
			}

			angle = 0f;
			return false;
		}

		public bool ScaleFlower(string flowerInstanceId, float deltaScale, out Vector2 clampedScale)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				Animator flowerAnimator = m_flowerAnimatorLookup[flowerInstanceId];
				Transform flowerTransform = flowerAnimator.transform;

				// Use the y scale since we are always scaling on rotated flowers, and thus use the x to modify the y value
				float currentYAbsScale = flowerTransform.localScale.y;

				/* Clamp this way since it can accomodate differing scaleMax or scaleMin arguments */
				float newAbsScale = Mathf.Clamp(currentYAbsScale + deltaScale, BeldabexResources.FlowerShopConfig.m_customizationScaleMin, BeldabexResources.FlowerShopConfig.m_customizationScaleMax);

				// The ratio applies the clamped y change to both axes, so the aspect ratio and the
				// sign of x (a mirrored flower) carry over. For example, a scale of (-0.5, 0.5)
				// with a delta of 0.25 and a max of 1 gives a ratio of 0.75 / 0.5 = 1.5, and the
				// result is (-0.75, 0.75).
				float newScaleRatio = newAbsScale / currentYAbsScale;
				clampedScale = flowerTransform.localScale * newScaleRatio;

				flowerTransform.localScale = new Vector3(clampedScale.x, clampedScale.y, flowerTransform.localScale.z);

				// If the acted upon flower is selected, update the selection
				// highlighter's position.
				if (flowerInstanceId == SelectedFlowerInstanceId)
				{
					UpdateSelectionHighlightInstance();
				}

				return true;
			}

			clampedScale = Vector2.zero;
			return false;
		}

		//! Mirrors the flower by negating its x scale; scale is the new scale.
		public bool FlipFlower(string flowerInstanceId, out Vector2 scale)
		{
			if (m_flowerAnimatorLookup.ContainsKey(flowerInstanceId))
			{
				Transform flowerTransform = m_flowerAnimatorLookup[flowerInstanceId].transform;
				Vector3 localScale = flowerTransform.localScale;

				flowerTransform.localScale = new Vector3(-localScale.x, localScale.y, localScale.z);
				scale = flowerTransform.localScale;

				if (flowerInstanceId == SelectedFlowerInstanceId)
				{
					UpdateSelectionHighlightInstance();
				}

				return true;
			}

			scale = Vector2.zero;
			return false;
		}

		#endregion

		#endregion

		#region Event Cascade

		private void Awake()
		{
			SelectedFlowerAnimator = null;
			SelectedFlowerInstanceId = null;
			InitMovementColliders();
		}

		private void LateUpdate()
		{
			if (m_foliage != null)
			{
				// Fade-in the foliage if any flowers are visible or if the designer has
				// specified that it should always show when this component is enabled.
				if (m_alwaysShowFoliage || m_flowerAnimatorInstances.Count > 0)
				{
					// The fade moves by deltaTime over m_foliageFadeTime each frame. With 0.25
					// seconds at 60 frames per second, that is about 0.067 per frame, so the fade
					// finishes in about 15 frames. A fade time of zero or less switches the
					// foliage at once.
					if (m_foliage.alpha < 1f)
					{
						if (m_foliageFadeTime > 0f)
						{
							SetFoliageAlpha(Mathf.Clamp01(m_foliage.alpha + Time.deltaTime / m_foliageFadeTime));
						}
						else
						{
							SetFoliageAlpha( 1f);
						}
					}
				}
				else if (m_foliage.alpha > 0f)
				{
					if (m_foliageFadeTime > 0f)
					{
						SetFoliageAlpha(Mathf.Clamp01(m_foliage.alpha - Time.deltaTime / m_foliageFadeTime));
					}
					else
					{
						SetFoliageAlpha(0f);
					}
				}
			}
		}

		private void OnDisable()
		{
			// Unity stops coroutines when this component is disabled, so any pending removals are
			// completed here. Otherwise those animators would stay out of the pool and stay
			// listed.
			ClearRemovalAnimations();
		}

		#endregion

		#region Helper Functions

		public bool IsChildAt(Vector2 screenPoint){
			PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
			pointerEventData.position = screenPoint;
			// Pointer id -1 stands for the left mouse button in EventSystems.
			pointerEventData.pointerId = -1;
			return IsChildAt(pointerEventData);
		}

		public bool IsChildAt(PointerEventData pointerEventData)
		{
			raycastResults.Clear();
			EventSystem.current.RaycastAll(pointerEventData, raycastResults);
			for (int i = 0; i < raycastResults.Count; i++)
			{
				if (raycastResults[i].gameObject.transform.IsChildOf(transform))
				{
					return true;
				}
			}

			// If the event system doesnt see it, use the movement colliders to assest it.
			for (int i = 0; i < m_movementColliders.Length; i++)
			{
				// The collider test uses the screen position directly, which only lines up with
				// the colliders when screen and world positions match.
				if (m_movementColliders[i].OverlapPoint(pointerEventData.position))
				{
					return true;
				}
			}

			return false;
		}

		// Gets the top most child at a screen position.  Uses the Event System to determine
		// which UI element is result.
		public Transform GetChildAt(Vector2 screenPoint)
		{
			PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
			pointerEventData.position = screenPoint;
			pointerEventData.pointerId = -1;
			return GetChildAt(pointerEventData);
		}

		// Gets the top most child at a PointerEventData event.  Uses the Event System to determine
		// which UI element is result.
		public Transform GetChildAt(PointerEventData pointerEventData)
		{
			// Get UI results from the event system.
			raycastResults.Clear();
			EventSystem.current.RaycastAll(pointerEventData, raycastResults);

			// Sort the list with the children furtherest (as children)
			// as the first objects in the list.
			if (raycastResults.Count > 0)
			{
				// Sorting by descending depth puts the most deeply nested UI element first, so the
				// first match that belongs to this view is the most specific one.
				raycastResults.Sort(delegate(RaycastResult a, RaycastResult b)
					{
						return b.depth.CompareTo(a.depth);
					});
			}

			// Pull results that are on a child of this view out of the result list.
			for (int i = 0; i < raycastResults.Count; i++)
			{
				if (raycastResults[i].gameObject.transform.IsChildOf(transform))
				{
					return raycastResults[i].gameObject.transform;
				}
			}

			// If the event system doesnt see it, use the movement colliders to assest it.
			for (int i = 0; i < m_movementColliders.Length; i++)
			{
				if (m_movementColliders[i].OverlapPoint(pointerEventData.position))
				{
					// A hit inside a movement area that the UI raycast did not report counts as
					// foliage, so a tap there deselects instead of doing nothing.
					return foliage.transform;
				}
			}

			// Otherwise, the result wasn't related to this view.
			return null;
		}

		public bool IsBase(Transform child)
		{
			return child != null && baseInstance != null && child.IsChildOf(baseInstance.transform);
		}

		public bool IsGift(Transform child)
		{
			return child != null && giftInstance != null && child.IsChildOf(giftInstance.transform);
		}

		public bool IsFlower(Transform child, out string flowerInstanceId)
		{
			if (child != null)
			{
				for (int i = 0; i < m_flowerAnimatorInstances.Count; i++)
				{
					if (child.IsChildOf(m_flowerAnimatorInstances[i].transform))
					{
						flowerInstanceId = m_flowerInstanceIdLookup[m_flowerAnimatorInstances[i].GetInstanceID()];
						return true;
					}
				}
			}
			flowerInstanceId = null;
			return false;
		}

		public bool IsFoliage(Transform child)
		{
			return child != null && child.IsChildOf(foliage.transform);
		}

		public bool IsFlowerOrFoliage(Transform child)
		{
			if (child == null)
			{
				return false;
			}

			if (IsFoliage(child))
			{
				return true;
			}

			string flowerInstanceId = null;
			if (IsFlower(child, out flowerInstanceId))
			{
				return true;
			}

			return false;
		}

		public bool IsFlowerOrFoliageAt(Vector2 screenPoint)
		{
			Transform child = GetChildAt(screenPoint);
			return child != null && IsFlowerOrFoliage(child);
		}
		#endregion
	}
}
