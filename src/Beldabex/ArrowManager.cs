/*
 * Shows one pointing arrow, with an optional text label, either on a screen-space canvas or on a
 * world-space canvas found by id. The plain Show methods set the offset, position and text once.
 * Update then keeps the arrow hidden until the input delay has passed. The scene-specific Show
 * methods instead start a coroutine that, every frame, finds the current target, moves the arrow
 * onto it and toggles it on or off. All of these paths share one lazily created arrow instance and
 * its state fields. Each Show call stops every running coroutine first, so only the newest request
 * keeps driving the arrow.
 */
using Alvotia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	public class ArrowManager : MonoBehaviour
	{
		// # Singleton
		public static ArrowManager Instance { get; private set; }
		/// <summary>
		/// Keeps only the first instance as the singleton and destroys the whole GameObject of any
		/// later one. m_arrowCanvas is resolved only for the surviving instance, and SetArrowOffset
		/// reads it without a null check.
		/// </summary>
		protected virtual void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
				m_arrowCanvas = m_arrowParent.GetComponentInParent<Canvas>();
			}
			else
			{
				Destroy(gameObject);
			}
		}
		private void OnDestroy()
		{
			// The check stops a destroyed duplicate from clearing the reference to the live
			// singleton.
			if (Instance == this)
			{
				Instance = null;
			}
		}

		// # Canvas
		//
		[SerializeField]
		private RectTransform m_arrowParent = null;
		/// <summary>
		/// Resolved in Awake as the nearest Canvas above m_arrowParent. Its render mode and scale
		/// factor decide how offsets are scaled.
		/// </summary>
		private Canvas m_arrowCanvas = null;
		public Canvas ArrowCanvas
		{
			get { return m_arrowCanvas; }
		}

		[SerializeField]
		private string m_worldCanvasId = "WorldArrowCanvs";
		private Canvas m_worldCanvas = null;
		/// <summary>
		/// Looks the canvas up through TargetId by m_worldCanvasId on first use. While nothing is
		/// found it returns null and tries again on the next access. An empty id keeps it null,
		/// which sends every arrow to the screen canvas.
		/// </summary>
		private Canvas WorldCanvas
		{
			get
			{
				if (m_worldCanvas == null && !string.IsNullOrEmpty(m_worldCanvasId))
				{
					GameObject worldCanvasInst = TargetId.Get(m_worldCanvasId);
					if(worldCanvasInst != null)
					{
						m_worldCanvas = worldCanvasInst.GetComponent<Canvas>();
					}
				}

				return m_worldCanvas;
			}
		}

		// # Arrow
		//
		[SerializeField]
		private RectTransform m_arrowPrefab = null;
		private RectTransform m_arrowInstance = null;
		/// <summary>
		/// When true, SetArrowPosition parents the arrow to the world canvas and places it at world
		/// coordinates. When false, it places the arrow in screen coordinates under m_arrowParent.
		/// </summary>
		private bool m_usingWorldCanvas = false;

		[SerializeField]
		private string m_dragParameterName = "drag";
		/// <summary>
		/// Drag arrows skip the offset-based rotation and set the animator's drag parameter to
		/// true.
		/// </summary>
		private bool m_dragArrow = false;

		private Animator m_arrowAnimator = null;
		private TMPro.TMP_Text m_arrowText = null;
		private Quaternion m_arrowTextRotation;

		/// <summary>
		/// Instantiates the prefab under m_arrowParent on first access and resets its local scale.
		/// It caches the Animator and TMP text found below this manager and hides the text until
		/// SetText supplies some. The text's rotation at that moment is kept so UpdateArrowRotation
		/// can restore it.
		/// </summary>
		private RectTransform Arrow
		{
			get
			{
				if (m_arrowInstance == null)
				{
					m_arrowInstance = Instantiate(m_arrowPrefab, m_arrowParent) as RectTransform;
					m_arrowInstance.localScale = Vector3.one;

					m_arrowAnimator = GetComponentInChildren<Animator>(true);
					
					m_arrowText = GetComponentInChildren<TMPro.TMP_Text>(true);
					if (m_arrowText != null)
					{
						m_arrowTextRotation = m_arrowText.transform.rotation;
						m_arrowText.gameObject.SetActive(false);
					}
				}

				return m_arrowInstance;
			}
		}

		/// <summary>
		/// Holds the offset already multiplied by the canvas scale factor, so it is in screen
		/// pixels for overlay canvases.
		/// </summary>
		private Vector2 m_arrowOffset = Vector2.zero;

		/// <summary>
		/// On an overlay canvas the offset is multiplied by scaleFactor. With a factor of 2, (0,
		/// 50) is stored as (0, 100). If the arrow already exists, it is shifted by the change from
		/// the old offset. Going from (0, 40) to (0, 100) moves it up 60 without needing the target
		/// again.
		/// </summary>
		private void SetArrowOffset(Vector2 offset)
		{
			if (m_arrowCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
			{
				offset *= m_arrowCanvas.scaleFactor;
			}

			if (m_arrowInstance != null)
			{
				Vector2 diff = offset - m_arrowOffset;
				m_arrowInstance.position = new Vector3(m_arrowInstance.position.x + diff.x, m_arrowInstance.position.y + diff.y, m_arrowInstance.position.z);
			}

			m_arrowOffset = offset;

			UpdateArrowRotation();
		}
		/// <summary>
		/// Places the arrow at the target plus m_arrowOffset, which callers must set first.
		/// Reparenting happens only when the parent changes, and the scale is reset because
		/// SetParent keeps the world scale.
		/// </summary>
		private void SetArrowPosition(Transform target)
		{
			if (m_usingWorldCanvas)
			{
				if (Arrow.parent != WorldCanvas)
				{
					Arrow.SetParent(WorldCanvas.transform);
					Arrow.localScale = Vector3.one;
				}

				// A null target anchors at the world origin. The offset is scaled by the world
				// canvas scale and by 640 divided by Screen.height. With a height of 1280, a scale
				// of 0.01 and an offset x of 100, the shift is 100 × 0.01 × 0.5 = 0.5 world units.
				Vector3 worldPosition = (target != null) ? target.position : Vector3.zero;
				float fixedResScaleFactor = ((float)640 / (float)Screen.height);
				worldPosition.x += m_arrowOffset.x * WorldCanvas.transform.localScale.x * fixedResScaleFactor;
				worldPosition.y += m_arrowOffset.y * WorldCanvas.transform.localScale.y * fixedResScaleFactor;
				Arrow.position = worldPosition;
			}
			else
			{
				if (Arrow.parent != m_arrowParent)
				{
					Arrow.SetParent(m_arrowParent.transform);
					Arrow.localScale = Vector3.one;
				}

				Vector2 arrowPosition = Vector2.zero;

				// A null target uses the centre of the arrow canvas. A RectTransform uses the
				// centre of its own screen rect. Any other transform is projected through
				// Camera.main, which must exist in that case. The arrow keeps its current z.
				if (target == null)
				{
					RectTransform rt = m_arrowCanvas.GetComponent<RectTransform>();
					Rect screenRect = rt.GetScreenRect(RectTransformExtension.OriginPosition.BottomLeft);
					arrowPosition = screenRect.center;
				}
				else if (target is RectTransform)
				{
					RectTransform rt = target as RectTransform;
					Rect screenRect = rt.GetScreenRect(RectTransformExtension.OriginPosition.BottomLeft);
					arrowPosition = screenRect.center;
				}
				else
				{
					arrowPosition = Camera.main.WorldToScreenPoint(target.position);
				}

				Vector2 offsetPosition = arrowPosition + m_arrowOffset;

				Arrow.position = new Vector3(offsetPosition.x, offsetPosition.y, Arrow.position.z);
			}

			UpdateArrowRotation();
		}

		/// <summary>
		/// Turns the arrow so it faces from the offset back toward the target, with angle =
		/// atan2(-y, -x). An offset of (0, 100) gives −90°, and (100, 0) gives 180°. Drag arrows
		/// and a zero offset get 0°. The label is then set back to its captured rotation so the
		/// arrow's spin does not tilt it.
		/// </summary>
		private void UpdateArrowRotation()
		{
			if (m_arrowInstance != null)
			{
				float angle = (!m_dragArrow && m_arrowOffset.sqrMagnitude > 0) ? (Mathf.Rad2Deg * Mathf.Atan2(-m_arrowOffset.y, -m_arrowOffset.x)) : 0.0f;
				m_arrowInstance.rotation = Quaternion.Euler(0, 0, angle);

				if (m_arrowText != null)
				{
					m_arrowText.transform.rotation = m_arrowTextRotation;
				}
			}
		}

		/// <summary>
		/// Null or empty text hides the label. Otherwise the label is shown with the text. Nothing
		/// happens if the prefab had no TMP text.
		/// </summary>
		private void SetText(string text)
		{
			if (m_arrowText != null)
			{
				if (string.IsNullOrEmpty(text))
				{
					m_arrowText.gameObject.SetActive(false);
				}
				else
				{
					m_arrowText.gameObject.SetActive(true);
					m_arrowText.text = text;
				}
			}
		}

		public void Show(Vector2 offset, string text, int inputDelay)
		{
			Show(null, offset, text, inputDelay);
		}
		/// <summary>
		/// Clears any map-entity subscription and running tracker before reconfiguring. The world
		/// canvas is used only for non-UI targets, and only when it is found. The offset must be
		/// set before the position, since SetArrowPosition adds it. A negative delay is clamped to
		/// 0. A delay of 0 shows the arrow at once. Any other delay leaves it hidden for Update to
		/// reveal.
		/// </summary>
		public void Show(Transform target, Vector2 offset, string text, int inputDelay)
		{
			TargetEntity = null;

			StopAllCoroutines();

			m_dragArrow = false;
			m_usingWorldCanvas = (target != null && !(target is RectTransform) && WorldCanvas != null);

			SetArrowOffset(offset);
			SetArrowPosition(target);
			SetText(text);

			m_inputDelay = Mathf.Max(0, inputDelay);
			m_timeSinceInput = 0.0f;

			// Update restarts the delay timer while this object is inactive in the hierarchy, so a
			// hidden target keeps the arrow hidden.
			m_delayedTarget = (target != null) ? target.gameObject : null;

			Arrow.gameObject.SetActive(m_inputDelay == 0.0f);
			if (Arrow.gameObject.activeInHierarchy)
			{
				// Every time the arrow becomes visible, here and in Update, the drag flag is
				// pushed to the animator.
				m_arrowAnimator.SetBool(m_dragParameterName, m_dragArrow);
			}
		}
		public void ShowDragArrow(Vector2 offset, string text, int inputDelay)
		{
			ShowDragArrow(null, offset, text, inputDelay);
		}
		/// <summary>
		/// Same flow as Show, except the drag flag is set. That flag makes UpdateArrowRotation
		/// leave the arrow at 0° and sets the animator's drag parameter to true.
		/// </summary>
		public void ShowDragArrow(Transform target, Vector2 offset, string text, int inputDelay)
		{
			TargetEntity = null;

			StopAllCoroutines();

			m_dragArrow = true;
			m_usingWorldCanvas = (target != null && !(target is RectTransform) && WorldCanvas != null);

			SetArrowOffset(offset);
			SetArrowPosition(target);
			SetText(text);

			m_inputDelay = Mathf.Max(0, inputDelay);
			m_timeSinceInput = 0.0f;

			m_delayedTarget = (target != null) ? target.gameObject : null;

			Arrow.gameObject.SetActive(m_inputDelay == 0.0f);
			if (Arrow.gameObject.activeInHierarchy)
			{
				m_arrowAnimator.SetBool(m_dragParameterName, m_dragArrow);
			}
		}
		/// <summary>
		/// Setting the delay to 0 stops Update from toggling the arrow again. Setting TargetEntity
		/// to null unsubscribes from the last entity's edit event.
		/// </summary>
		public void Hide()
		{
			StopAllCoroutines();

			m_dragArrow = false;
			m_inputDelay = 0f;
			m_delayedTarget = null;
			TargetEntity = null;

			Arrow.gameObject.SetActive(false);
		}

		//input delay
		private float m_inputDelay = 0.0f;
		private float m_timeSinceInput = 0.0f;
		private GameObject m_delayedTarget = null;
		/// <summary>
		/// Runs only while a delay is pending. The delay is in seconds because Time.deltaTime is
		/// added to the timer. Holding any key, or the delayed target being inactive, restarts the
		/// timer. With a delay of 2, the arrow appears after 2 seconds with no key held and the
		/// target active. Once it appears, it stays visible until the timer is reset again.
		/// </summary>
		private void Update()
		{
			if (m_inputDelay > 0)
			{
				if ((Input.anyKey) ||
					(m_delayedTarget != null && !m_delayedTarget.activeInHierarchy))
				{
					m_timeSinceInput = 0.0f;
				}
				else if (m_timeSinceInput < m_inputDelay)
				{
					m_timeSinceInput += Time.deltaTime;
				}

				Arrow.gameObject.SetActive(m_timeSinceInput >= m_inputDelay);
				if (Arrow.gameObject.activeInHierarchy)
				{
					m_arrowAnimator.SetBool(m_dragParameterName, m_dragArrow);
				}
			}
		}

		// # Scene specific

		// ## Map Entity
		//
		private MapEntityCtrl m_targetEntity = null;
		/// <summary>
		/// The setter unsubscribes the previous entity before subscribing the new one, so only one
		/// entity's edit event moves the arrow. Assigning the same entity again leaves exactly one
		/// subscription.
		/// </summary>
		private MapEntityCtrl TargetEntity
		{
			get { return m_targetEntity; }
			set
			{
				if (m_targetEntity != null)
				{
					m_targetEntity.EditEntityFinishedEvent -= handleEntityEdited;
				}

				m_targetEntity = value;

				if (m_targetEntity != null)
				{
					m_targetEntity.EditEntityFinishedEvent += handleEntityEdited;
				}
			}
		}
		/// <summary>
		/// Moves the arrow to the entity's transform after an edit, which keeps it on the entity if
		/// the entity was moved.
		/// </summary>
		private void handleEntityEdited(MapEntityCtrl entity)
		{
			SetArrowPosition(entity.transform);
		}
		public void ShowMapEntityArrow(MapEntityCtrl entity, Vector2 offset, string text, int inputDelay)
		{
			// Show sets TargetEntity to null, so the entity must be assigned after the call or its
			// subscription would be removed at once.
			Show(entity.transform, offset, text, inputDelay);

			TargetEntity = entity;
		}

		// ## FlowerShop
		//
		public void ShowArrangemetnFlowerArrow(Vector2 offset, string text, int inputDelay)
		{
			// Unlike Show, this and the other tracker-based Show methods store inputDelay without
			// clamping it. The coroutine chooses the arrow's visibility from the next frame
			// onward.
			Arrow.gameObject.SetActive(false);

			m_dragArrow = false;
			m_usingWorldCanvas = false;

			SetArrowOffset(offset);
			SetText(text);

			m_inputDelay = inputDelay;
			m_timeSinceInput = 0.0f;
			m_delayedTarget = null;

			StopAllCoroutines();
			StartCoroutine(UpdateArrangementFlowerTarget());
		}
		private ArrangementCtrl m_arrangementCtrl = null;
		private Transform m_flowerTransform = null;
		/// <summary>
		/// Finds the ArrangementCtrl once and then, every frame, points at the flower whose id is
		/// last in FlowerInstanceIds. An empty list hides the arrow. While the controller or its
		/// arrangement is missing, the last flower transform is kept.
		/// </summary>
		private IEnumerator UpdateArrangementFlowerTarget()
		{
			while (true)
			{
				if (m_arrangementCtrl == null)
				{
					m_arrangementCtrl = FindObjectOfType<ArrangementCtrl>();
				}

				if (m_arrangementCtrl != null && m_arrangementCtrl.arrangement != null)
				{
					if (m_arrangementCtrl.arrangement.FlowerInstanceIds.Count > 0)
					{
						int index = m_arrangementCtrl.arrangement.FlowerInstanceIds.Count - 1;
						string flowerInstanceId = m_arrangementCtrl.arrangement.FlowerInstanceIds[index];
						Transform flowerTransform = m_arrangementCtrl.arrangementView.GetFlowerTransform(flowerInstanceId);
						m_flowerTransform = flowerTransform;
						SetArrowPosition(m_flowerTransform);
					}
					else
					{
						m_flowerTransform = null;
					}
				}

				Arrow.gameObject.SetActive(m_flowerTransform != null);

				yield return null;
			}
		}

		// ## Planting
		//
		private MapCtrl m_mapCtrl = null;
		private PlanterCtrl m_harvestPlanter = null;
		public void ShowHarvestArrow(string planterId, Vector2 offset, string text, int inputDelay)
		{
			Arrow.gameObject.SetActive(false);

			m_dragArrow = false;
			m_usingWorldCanvas = (WorldCanvas != null);

			SetArrowOffset(offset);
			SetText(text);

			m_inputDelay = inputDelay;
			m_timeSinceInput = 0.0f;
			m_delayedTarget = null;

			StopAllCoroutines();
			StartCoroutine(UpdateHarvestTarget(planterId));
		}
		/// <summary>
		/// While there is no overworld controller, or an entity is in focus, no planter is
		/// targeted. Otherwise the current planter is kept until it is being map-edited or can no
		/// longer be harvested. Then the map entities are scanned in order for the first
		/// PlanterCtrl that can be harvested and is not being edited. An empty planterId matches
		/// any planter's ID.
		/// </summary>
		private IEnumerator UpdateHarvestTarget(string planterId)
		{
			while (true)
			{
				if (OverWorldScene.Instance == null || OverWorldScene.Instance.OverWorldCtrl == null || 
					OverWorldScene.Instance.OverWorldCtrl.EntityInFocus != null)
				{
					if (m_harvestPlanter != null)
					{
						m_harvestPlanter = null;
					}
				}
				else
				{
					if (m_mapCtrl == null)
					{
						// The MapCtrl found here is cached in a field shared by all planter
						// trackers, so the scene search runs only while it is null.
						m_mapCtrl = FindObjectOfType<MapCtrl>();
					}

					if (m_mapCtrl != null)
					{
						if (m_harvestPlanter == null || m_harvestPlanter.IsEditingMap || !m_harvestPlanter.CanHarvest)
						{
							m_harvestPlanter = null;

							for (int i = 0; i < m_mapCtrl.Entities.Count; i++)
							{
								PlanterCtrl planter = m_mapCtrl.Entities[i] as PlanterCtrl;
								if (planter == null) continue;

								if (string.IsNullOrEmpty(planterId) || planterId.Equals(planter.ID))
								{
									if (planter.CanHarvest && !planter.IsEditingMap && !planter.IsEditingEntity)
									{
										m_harvestPlanter = planter;
										break;
									}
								}
							}
						}
					}
				}

				if (m_harvestPlanter != null)
				{
					SetArrowPosition(m_harvestPlanter.transform);
				}

				Arrow.gameObject.SetActive(m_harvestPlanter != null);

				yield return null;
			}
		}

		private PlanterCtrl m_plantingPlanter = null;
		public void ShowPlantingArrow(string planterId, Vector2 offset, string text, int inputDelay)
		{
			Arrow.gameObject.SetActive(false);

			m_dragArrow = false;
			m_usingWorldCanvas = (WorldCanvas != null);

			SetArrowOffset(offset);
			SetText(text);

			m_inputDelay = inputDelay;
			m_timeSinceInput = 0.0f;
			m_delayedTarget = null;

			StopAllCoroutines();
			StartCoroutine(UpdatePlantingTarget(planterId));
		}
		/// <summary>
		/// Mirrors UpdateHarvestTarget, but chooses planters that can be planted (CanPlant) instead
		/// of harvestable ones.
		/// </summary>
		private IEnumerator UpdatePlantingTarget(string planterId)
		{
			while (true)
			{
				if (OverWorldScene.Instance == null || OverWorldScene.Instance.OverWorldCtrl == null || 
					OverWorldScene.Instance.OverWorldCtrl.EntityInFocus != null)
				{
					if (m_plantingPlanter != null)
					{
						m_plantingPlanter = null;
					}
				}
				else
				{
					if (m_mapCtrl == null)
					{
						m_mapCtrl = FindObjectOfType<MapCtrl>();
					}

					if (m_mapCtrl != null)
					{
						if (m_plantingPlanter == null || m_plantingPlanter.IsEditingMap || !m_plantingPlanter.CanPlant)
						{
							m_plantingPlanter = null;

							for (int i = 0; i < m_mapCtrl.Entities.Count; i++)
							{
								PlanterCtrl planter = m_mapCtrl.Entities[i] as PlanterCtrl;
								if (planter == null) continue;

								if (string.IsNullOrEmpty(planterId) || planterId.Equals(planter.ID))
								{
									if (planter.CanPlant && !planter.IsEditingMap && !planter.IsEditingEntity)
									{
										m_plantingPlanter = planter;
										break;
									}
								}
							}
						}
					}
				}

				if (m_plantingPlanter != null)
				{
					SetArrowPosition(m_plantingPlanter.transform);
				}

				Arrow.gameObject.SetActive(m_plantingPlanter != null);

				yield return null;
			}
		}

		private PlanterCtrl m_speedUpPlanter = null;
		private PlanterEntry m_speedUpPlanterEntry = null;
		private FlowerEntry m_speedUpFlowerEntry = null;
		private GrowthWidgetView m_speedUpWidgetView = null;
		private bool m_pointingToSpeedUpWidget = false;
		public void ShowGrowthSpeedUpArrow(string planterId, Vector2 offset, string text, int inputDelay)
		{
			Arrow.gameObject.SetActive(false);

			m_dragArrow = false;
			m_usingWorldCanvas = (WorldCanvas != null);

			SetArrowOffset(offset);
			SetText(text);

			m_inputDelay = inputDelay;
			m_timeSinceInput = 0.0f;
			m_delayedTarget = null;

			StopAllCoroutines();
			StartCoroutine(UpdateGrowthSpeedUpTarget(planterId));
		}
		/// <summary>
		/// Targets a planter that can neither be planted nor harvested and is not being map-edited.
		/// It matches on PlanterID rather than ID, and an empty planterId matches any planter. The
		/// search is redone whenever the cached planter or widget no longer fits the state checked
		/// below.
		/// </summary>
		private IEnumerator UpdateGrowthSpeedUpTarget(string planterId)
		{
			while (true)
			{
				if (OverWorldScene.Instance == null || OverWorldScene.Instance.OverWorldCtrl == null)
				{
					if (m_speedUpPlanter != null)
					{
						m_speedUpPlanter = null;
					}

					if (m_speedUpWidgetView != null)
					{
						m_speedUpWidgetView = null;
					}
				}
				else
				{
					if (m_mapCtrl == null)
					{
						m_mapCtrl = FindObjectOfType<MapCtrl>();
					}

					if (m_mapCtrl != null)
					{
						if (m_speedUpPlanter == null || !m_speedUpPlanter.isActiveAndEnabled || m_speedUpPlanter.IsEditingMap || m_speedUpPlanter.CanPlant || m_speedUpPlanter.CanHarvest ||
							m_speedUpWidgetView != GrowthWidgetView.Current ||
							(m_speedUpWidgetView && (m_speedUpWidgetView == null || !m_speedUpWidgetView.isActiveAndEnabled)) ||
							(!m_speedUpWidgetView && m_speedUpPlanter.GrowthWidget != null && m_speedUpPlanter.GrowthWidget.isActiveAndEnabled))
						{
							m_speedUpPlanter = null;
							m_speedUpWidgetView = null;
							m_pointingToSpeedUpWidget = false;

							for (int i = 0; i < m_mapCtrl.Entities.Count; i++)
							{
								PlanterCtrl planter = m_mapCtrl.Entities[i] as PlanterCtrl;
								if (planter == null) continue;

								if (!string.IsNullOrEmpty(planterId) && planter.PlanterID.Equals(planterId) == false) continue;

								// A planter with an open GrowthWidget wins at once. Failing that,
								// the first eligible planter is kept, but only when no
								// GrowthWidgetView is current.
								if (!planter.CanPlant && !planter.CanHarvest && !planter.IsEditingMap)
								{
									if (planter.GrowthWidget != null)
									{
										m_speedUpPlanter = planter;
										m_speedUpWidgetView = m_speedUpPlanter.GrowthWidget;
										m_pointingToSpeedUpWidget = true;
										break;
									}

									if (m_speedUpPlanter == null && GrowthWidgetView.Current == null)
									{
										m_speedUpPlanter = planter;
									}
								}
							}
						}
					}
				}

				Transform arrowTarget = null;

				if (m_speedUpPlanter != null)
				{
					// With a widget open, the arrow goes to the button registered as
					// "SpeedUpGrowthButton", or else the first Button under the widget, in screen
					// space. Otherwise it points at the planter on the world canvas when one
					// exists.
					if (m_speedUpWidgetView != null)
					{
						arrowTarget = TargetId.GetTransform("SpeedUpGrowthButton");
						if (arrowTarget == null)
						{
							arrowTarget = m_speedUpWidgetView.gameObject.GetComponentInChildren<Button>().transform;
						}
						m_usingWorldCanvas = false;
					}
					else
					{
						arrowTarget = m_speedUpPlanter.transform;
						m_usingWorldCanvas = (WorldCanvas != null);
					}
				}

				if (arrowTarget != null)
				{
					SetArrowPosition(arrowTarget);
				}

				Arrow.gameObject.SetActive(arrowTarget != null);
				
				yield return null;
			}
		}

		private GameObject m_speedUpDisplayStandButton = null;
		public void ShowArrangementSpeedUpArrow(Vector2 offset, string text, int inputDelay)
		{
			Arrow.gameObject.SetActive(false);

			m_dragArrow = false;
			m_usingWorldCanvas = (WorldCanvas != null);

			SetArrowOffset(offset);
			SetText(text);

			m_inputDelay = inputDelay;
			m_timeSinceInput = 0.0f;
			m_delayedTarget = null;

			StopAllCoroutines();
			StartCoroutine(UpdateArrangementSpeedUpTarget());
		}
		/// <summary>
		/// Re-searches only when no button is cached or the cached one is inactive. It picks the
		/// sell button of the first display stand, in list order, that holds an arrangement and has
		/// a view. Without a flower shop scene, the arrow is hidden.
		/// </summary>
		private IEnumerator UpdateArrangementSpeedUpTarget()
		{
			while (true)
			{
				if (FlowerShopScene.Instance == null || FlowerShopScene.Instance.FlowerShop == null)
				{
					if (m_speedUpDisplayStandButton != null)
					{
						m_speedUpDisplayStandButton = null;
					}
				}
				else if (m_speedUpDisplayStandButton == null || !m_speedUpDisplayStandButton.activeInHierarchy)
				{
					m_speedUpDisplayStandButton = null;

					FlowerShopCtrl flowerShop = FlowerShopScene.Instance.FlowerShop;
					DisplayStandViewCtrl displayStandViewCtrl = flowerShop.displayStandViewCtrl;

					for (int i = 0; i < flowerShop.displayStands.Count; i++)
					{
						if (flowerShop.displayStands[i].arrangement != null)
						{
							DisplayStandView displayStandView = displayStandViewCtrl.GetDisplayStandView(flowerShop.displayStands[i]);
							if (displayStandView != null && displayStandView.sellButtonGameObject != null)
							{
								m_speedUpDisplayStandButton = displayStandView.sellButtonGameObject;
								break;
							}
						}
					}
				}

				if (m_speedUpDisplayStandButton != null)
				{
					SetArrowPosition(m_speedUpDisplayStandButton.transform);
				}

				Arrow.gameObject.SetActive(m_speedUpDisplayStandButton != null);

				yield return null;
			}
		}

		private PlanterCtrl m_recipePlanter = null;
		private PlanterEntry m_recipePlanterEntry = null;
		private FlowerEntry m_recipeFlowerEntry = null;
		private SeedShopWidgetView m_recipeWidgetView = null;
		private bool m_pointingToRecipeWidget = false;
		/// <summary>
		/// An unknown recipeId only logs an error. In that case the arrow, its text and any running
		/// tracker stay as they were.
		/// </summary>
		public void ShowPurchaseRecipeArrow(string recipeId, Vector2 offset, string text, int inputDelay)
		{
			m_recipeFlowerEntry = null;
			if (BeldabexResources.FlowerCatalogue.TryGetValue(recipeId, out m_recipeFlowerEntry))
			{
				Arrow.gameObject.SetActive(false);

				m_dragArrow = false;
				m_usingWorldCanvas = (WorldCanvas != null);

				SetArrowOffset(offset);
				SetText(text);

				m_inputDelay = inputDelay;
				m_timeSinceInput = 0.0f;
				m_delayedTarget = null;

				StopAllCoroutines();
				StartCoroutine(UpdatePurchaseRecipeTarget());
			}
			else
			{
				Debug.LogError("Failed to ShowPurchaseRecipeArrow because Flower Catalogue Entry not found for recipeId: " + recipeId);
			}
		}
		private IEnumerator UpdatePurchaseRecipeTarget()
		{
			while(true)
			{
				if (OverWorldScene.Instance == null || OverWorldScene.Instance.OverWorldCtrl == null)
				{
					if (m_recipePlanter != null)
					{
						m_recipePlanter = null;
					}

					if (m_recipeWidgetView != null)
					{
						m_recipeWidgetView = null;
					}
				}
				else
				{
					if (m_mapCtrl == null)
					{
						m_mapCtrl = FindObjectOfType<MapCtrl>();
					}

					if (m_mapCtrl != null)
					{
						// Re-searches when the cached planter is disabled, being map-edited or
						// unable to plant. It also re-searches when the widget no longer matches
						// CultivationWidgetView.Current, or when the seed shop widget's open or
						// closed state differs from what is being pointed at.
						if (m_recipePlanter == null || !m_recipePlanter.isActiveAndEnabled || m_recipePlanter.IsEditingMap || !m_recipePlanter.CanPlant ||
							m_recipeWidgetView != CultivationWidgetView.Current ||
							(m_pointingToRecipeWidget && (m_recipeWidgetView == null || !m_recipeWidgetView.isActiveAndEnabled)) ||
							(!m_pointingToRecipeWidget && m_recipePlanter.SeedShopWidget.View != null && m_recipePlanter.SeedShopWidget.View.isActiveAndEnabled))
						{
							m_recipePlanter = null;
							m_recipeWidgetView = null;
							m_pointingToRecipeWidget = false;

							for (int i = 0; i < m_mapCtrl.Entities.Count; i++)
							{
								PlanterCtrl planter = m_mapCtrl.Entities[i] as PlanterCtrl;
								if (planter == null) continue;

								// Only plantable planters whose catalogue colour equals the
								// recipe's colour qualify. One with an open seed shop view is
								// taken at once. Otherwise the first match is kept only while no
								// cultivation widget is current.
								if (planter.CanPlant && !planter.IsEditingMap)
								{
									PlanterEntry entry = BeldabexResources.MapEntityCatalog[planter.PlanterID] as PlanterEntry;
									if (m_recipeFlowerEntry.Colour == entry.Colour)
									{
										if (planter.SeedShopWidget.View != null)
										{
											m_recipePlanter = planter;
											m_recipeWidgetView = (SeedShopWidgetView)m_recipePlanter.SeedShopWidget.View;
											m_pointingToRecipeWidget = true;
											break;
										}

										if (m_recipePlanter == null && CultivationWidgetView.Current == null)
										{
											m_recipePlanter = planter;
										}
									}
								}
							}
						}
					}
				}

				Transform arrowTarget = null;

				if (m_recipePlanter != null)
				{
					// With the seed shop open, the arrow points at the fan item for this recipe.
					// If that item has no view, it points at the page button instead. Both are
					// screen-space targets.
					if (m_recipeWidgetView != null)
					{
						FanWidgetItemView viewItem = m_recipePlanter.SeedShopWidget.GetFanWidgetItemView(m_recipeFlowerEntry.ID);
						if(viewItem != null)
						{
							arrowTarget = viewItem.transform;
							m_usingWorldCanvas = false;
						}
						else
						{
							arrowTarget = m_recipeWidgetView.PageBtn.transform;
							m_usingWorldCanvas = false;
						}
					}
					else
					{
						arrowTarget = m_recipePlanter.transform;
						m_usingWorldCanvas = (WorldCanvas != null);
					}
				}

				if (arrowTarget != null)
				{
					SetArrowPosition(arrowTarget);
				}

				Arrow.gameObject.SetActive(arrowTarget != null);
				
				yield return null;
			}
		}

		// ## Upgrade Order
		//
		List<OrderData> m_orders = new List<OrderData>();
		private OrderBoardCtrl m_orderBoardCtrl = null;
		public void ShowArrangementOrderArrow(Vector2 offset, string text, int inputDelay)
		{
			Arrow.gameObject.SetActive(false);

			m_dragArrow = false;
			m_usingWorldCanvas = false;

			SetArrowOffset(offset);
			SetText(text);

			m_inputDelay = inputDelay;
			m_timeSinceInput = 0.0f;
			m_delayedTarget = null;

			StopAllCoroutines();
			StartCoroutine(UpdateArrangementOrderTarget());
		}
		/// <summary>
		/// Each frame the list is rebuilt from the local player's order board. The arrow goes to
		/// the note of the first order with a non-empty type whose note view exists. If there is
		/// none, or no OrderBoardCtrl is found, the arrow is hidden.
		/// </summary>
		private IEnumerator UpdateArrangementOrderTarget()
		{
			while(true)
			{
				bool showArrow = false;

				if(OverWorldScene.Instance == null)
				{
					if(m_orderBoardCtrl != null)
					{
						m_orderBoardCtrl = null;
					}
				}
				else
				{
					if(m_orderBoardCtrl == null)
					{
						m_orderBoardCtrl = FindObjectOfType<OrderBoardCtrl>();
					}

					if(m_orderBoardCtrl != null)
					{
						m_orders.Clear();
						m_orders.AddRange(Singleton<PlayerManager>.Instance.LocalPlayer.OrderBoard.GetOrderData());

						for (int i = 0; i < m_orders.Count; i++)
						{
							if (!string.IsNullOrEmpty(m_orders[i].m_type))
							{
								OrderNoteView orderNoteView = m_orderBoardCtrl.DetailView.GetOrderNoteView(m_orders[i].m_index);
								if (orderNoteView != null)
								{
									SetArrowPosition(orderNoteView.transform);
									showArrow = true;
									break;
								}
							}
						}
					}
				}
				
				Arrow.gameObject.SetActive(showArrow);

				yield return null;
			}
		}

		// ## HUD
		public void ShowShopTabArrow(string shopType, Vector2 offset, string text, int inputDelay)
		{
			Arrow.gameObject.SetActive(false);

			m_dragArrow = false;
			m_usingWorldCanvas = false;

			SetArrowOffset(offset);
			SetText(text);

			m_inputDelay = inputDelay;
			m_timeSinceInput = 0.0f;
			m_delayedTarget = null;

			StopAllCoroutines();
			StartCoroutine(UpdateShopTabTarget(shopType));
		}
		/// <summary>
		/// Tracks the tab only while the shop is open. The arrow is shown only while a subshop is
		/// selected whose type, as a string, differs from shopType. It disappears once that tab is
		/// the current one.
		/// </summary>
		private IEnumerator UpdateShopTabTarget(string shopType)
		{
			while(true)
			{
				bool showArrow = false;

				if (HUDScene.Instance != null && HUDScene.Instance.shopCtrl != null && HUDScene.Instance.shopCtrl.IsShopOpen)
				{
					TabView tabView = HUDScene.Instance.shopCtrl.GetTab(shopType);
					if (tabView != null)
					{
						SetArrowPosition(tabView.transform);

						SubshopCtrl subshop = HUDScene.Instance.shopCtrl.GetCurrentSubShop();
						showArrow = subshop != null && !subshop.Type.ToString().Equals(shopType);
					}
				}

				Arrow.gameObject.SetActive(showArrow);

				yield return null;
			}
		}

		// ## Home Edit
		//
		public void ShowLayoutArrow(int index, string childName, Vector2 offset, string text, int inputDelay)
		{
			// Stops the current tracker and starts one that never moves or toggles the arrow.
			// Offset, text and visibility stay as the previous call left them.
			StopAllCoroutines();
			StartCoroutine(UpdateLayoutTarget());
		}
		private IEnumerator UpdateLayoutTarget()
		{
			while(true)
			{
				yield return null;
			}
		}
	}
}
