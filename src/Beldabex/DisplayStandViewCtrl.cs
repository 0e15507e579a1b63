/*
 * Manages a horizontally scrolling row of display stand views, plus three placeholder slots
 * (unpurchased, locked and gem) and a scrolling background. CreateDisplayStandView clones a
 * template view per stand and indexes it by stand index, and the handlers re-raise each view's tap
 * events through this class's own actions. A screen capture starts in
 * HandleArrangementScreenCapture, which hides unrelated objects and starts three coroutines that
 * run together. TakeScreenShot_cr waits until StartScreenCapture, CameraFlash_cr and
 * FocusOnArrangement_cr have each set their flag, then captures and calls OnCaptureScreenComplete,
 * which restores everything recorded in m_enabledObjects. Awake must have run before any centering
 * or capture, because it resolves m_scrollToContent.
 */
using System.Collections;
using System.Collections.Generic;
using Alvotia;
using Alvotia.EventDispatcher;
using Alvotia.UserInterface;
using Alvotia.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex {
/// <summary>
/// This class represents a Display Stand (Building) in the game
/// </summary>
#region CLASS_BEGIN
public class DisplayStandViewCtrl : MonoBehaviour
#endregion
{
	#region CONSTANTS
		/// <summary>
		/// Trigger set on the placeholder animators by the PlayShow...Animation methods.
		/// </summary>
		private const string k_ShowTriggerName = "Show";

		/// <summary>
		/// Application.CaptureScreenshot receives this bare name, and m_screenshotFilePath joins it
		/// to persistentDataPath so TakeScreenShot_cr can poll for the written file.
		/// </summary>
		private const string k_screenshotFileName = "gardenguru_screenshot.png";
		/// <summary>
		/// The arrangement and debug IDs are toggled off at the start of a capture and toggled back
		/// on in OnCaptureScreenComplete.
		/// </summary>
		private const string k_arrangementToggleID = "Arrangement_Toggle";
		private const string k_hudToggleID = "HUD_Toggle";
		private const string k_shopToggleID = "Shop_Toggle";
		private const string k_debugToggle = "Debug_Toggle";
		private const string k_screenCapDialog = "Prefabs/Beldabex/Dialogs/ScreenCapturedDlg";
        /// <summary>
        /// handleEvent is registered for this event in Start.
        /// </summary>
        private const string k_eventName = "Arrangement_OnComplete";
	#endregion
		#region DEBUG
		/// <summary>
		/// Gates the Debug logging in the capture path.
		/// </summary>
		public bool m_allowDebug;
		#endregion
		#region VARS_SERIALIZED
		[SerializeField]
		private ScrollRect m_scrollRect;
		/// <summary>
		/// Resolved in Awake, and added to the scroll rect's object if missing; it supplies
		/// centering plus the scroll ended and cancelled events.
		/// </summary>
		private ScrollToContent m_scrollToContent;
		[SerializeField]
		private RectTransform m_scrollingBackground;
		/// <summary>
		/// Resolved lazily in LateUpdate, always as the root canvas, whose scaleFactor converts
		/// rect widths into screen units.
		/// </summary>
		private Canvas m_scrollingBackgroundCanvas;
		[SerializeField]
		private DisplayStandView m_displayStandViewTemplate;

		[Header("Unpurchased")]
		[SerializeField]
		private GameObject m_unpurchasedDisplayStand;
		[SerializeField]
		private Animator m_unpurchasedDisplayStandAnimator;
		[SerializeField]
		private Text m_coinCostText;
		[SerializeField]
		private TMP_Text m_coinCostTMP;

		[Header("Locked")]
		[SerializeField]
		private GameObject m_lockedDisplayStand;
		[SerializeField]
		private Animator m_lockedDisplayStandAnimator;
		[SerializeField]
		private Text m_lockedLevelText;
		[SerializeField]
		private TMP_Text m_lockedLevelTMP;

		[Header("Gem")]
		[SerializeField]
		private GameObject m_gemDisplayStand;
		[SerializeField]
		private Animator m_gemDisplayStandAnimator;
		[SerializeField]
		private Text m_gemCostText;
		[SerializeField]
		private TMP_Text m_gemCostTMP;

		[Header("Screenshot")]
		[SerializeField]
		private GameObject m_inputBlocker;
		[SerializeField]
		private GameObject m_screenShotBG;
		[SerializeField]
		private GameObject m_screenShopBorder;
		[SerializeField]
		private CanvasGroup m_cameraView;
		[SerializeField]
		private AnimationCurve m_flashCurve;
		#endregion

		#region VARS_PRIVATE
		[Multiline]
		[SerializeField]
		string m_lockedLevelString = "UNLOCK AT\nLEVEL {0}";

		/// <summary>
		/// Holds views in creation order; the capture flow deactivates and reactivates whole stand
		/// objects through this list.
		/// </summary>
		private List<DisplayStandView> m_displayStandViews = new List<DisplayStandView>();
		/// <summary>
		/// Keyed by DisplayStand.index, and used for lookups, centering and the sell-button check.
		/// </summary>
		private Dictionary<int, DisplayStandView> m_displayStandViewLookUp = new Dictionary<int, DisplayStandView>();
		/// <summary>
		/// Reused between captures and recreated only when the screen size changes.
		/// </summary>
		private Texture2D m_screenshot;
		private string m_screenshotArrangementTypeId;
		private string screenshotName = string.Empty;
		private string screenshotDescription = "A player made arrangement.";
		/// <summary>
		/// Set by CameraFlash_cr after its first frame; it ends the zoom loop in
		/// FocusOnArrangement_cr.
		/// </summary>
		private bool forceStopScaling = false;
		/// <summary>
		/// Holds the stand being captured, so OnCaptureScreenComplete can reactivate every other
		/// stand.
		/// </summary>
		private DisplayStand stand;
		/// <summary>
		/// Holds the index of the captured stand; it stays -1 until a capture starts.
		/// </summary>
		private int m_key = -1;
		/// <summary>
		/// Records objects that were active and got hidden for the capture, so only those are
		/// re-enabled afterwards.
		/// </summary>
		private List<GameObject> m_enabledObjects = new List<GameObject>();
		/// <summary>
		/// These three flags are set by separate steps; TakeScreenShot_cr proceeds only when all
		/// are true, then resets them.
		/// </summary>
		private bool arrangementPositionCentered;
		private bool arrangementCenteredOn;
		private bool effectsAnimatedIn;
		/// <summary>
		/// Recomputed every LateUpdate and kept only as fields.
		/// </summary>
		private float scrollWidth;
		private float scrollPosition;
		#endregion
		#region EVENTS
		/// <summary>
		/// Raised by the handlers below when a child view raises the matching event.
		/// </summary>
		public System.Action<DisplayStandView> OnCreateNewTapped;
		public System.Action<DisplayStandView> OnSellNowTapped;
		public System.Action<DisplayStandView> OnWatchAdTapped;
		public System.Action<DisplayStandView> OnRewardTapped;
		/// <summary>
		/// Raised by the inspector-wired PurchaseWithCoins and PurchaseWithGems methods.
		/// </summary>
		public System.Action OnPurchaseWithCoinsTapped;
		public System.Action OnPurchaseWithGemsTapped;
		#endregion

		/// <summary>
		/// Set whether or not to allow player to scroll
		/// </summary>
		/// <param name="scrollEnabled"></param>
		public void SetScrollEnabled(bool scrollEnabled)
		{
			// When scrolling is off, LateUpdate treats the scroll width as 0, which pins the
			// background at x 0.
			m_scrollRect.horizontal = scrollEnabled;
		}
				
		/// <summary>
		/// Given arrangement data, create an arrangement view.
		/// </summary>
		public void CreateDisplayStandView( DisplayStand displayStand, bool animate = false )
		{
			// Clones the template under the template's own parent and keeps world position; that
			// parent is the shared content for every view.
			var displayStandView = GameObject.Instantiate( m_displayStandViewTemplate, m_displayStandViewTemplate.transform.parent, true) as DisplayStandView;
			m_displayStandViews.Add( displayStandView );
			var animator = displayStandView.GetComponentInChildren<Animator>();

			// Dictionary.Add throws if a view already exists for this index, and by then the clone
			// is already in m_displayStandViews.
			this.m_displayStandViewLookUp.Add(displayStand.index, displayStandView);

			displayStandView.displayStand = displayStand;
			displayStandView.OnCreateNewTapped += this.handleCreateNewTapped;
			displayStandView.OnSellNowTapped += this.handleSellNowTapped;
			displayStandView.OnWatchAdTapped += this.handleWatchAdTapped;
			displayStandView.OnRewardTapped += this.handleRewardTapped;
			// Activated explicitly because the clone copies the template's active state.
			displayStandView.gameObject.SetActive(true);
			if (animate) 
			{
				this.PlayShowDisplayStandAnimation(displayStandView);
			}
			// Check if we have display slot availability, 
			// if not, then enable the toggle button on the sell panel.

			int level = 0;
			int used = 0;
			int available = 0; //Includes the created stand objects
			// The new view is already in the lookup, so when no slot is available it also gets the
			// sell-button effect.
			DisplayStandExtensions.GetDisplayStandInfo(PlayerManager.Instance.LocalPlayer, out level, out used, out available);
			if (available <= 0)
			{
				// Enable the sell buttons
				foreach( var standView in this.m_displayStandViewLookUp.Values )
				{
					standView.EnableSellButtonEffect();
				}
			}
		}

		public DisplayStandView GetDisplayStandView(DisplayStand displayStand)
		{
			// A null stand or an unknown index returns null instead of throwing.
			if (displayStand == null || !m_displayStandViewLookUp.ContainsKey(displayStand.index))
			{
				return null;
			}
			DisplayStandView view = m_displayStandViewLookUp[displayStand.index];
			return view;
		}
		
		/// <summary>
		/// Updates the unpurchased display stand with the coin cost of the 
		/// stand.
		/// </summary>
		public void showUnpurchasedDisplayStand(int coinCost, bool moveToEnd = false, bool animate = false)
		{
			m_unpurchasedDisplayStand.gameObject.SetActive(true);

			if (m_coinCostText != null)
				m_coinCostText.text = Alvotia.StringFormatter.Instance.GetFormattedString(coinCost);
			if (m_coinCostTMP != null)
				m_coinCostTMP.text = Alvotia.StringFormatter.Instance.GetFormattedString(coinCost);

			if (moveToEnd)
			{
				// Moving it to the last sibling places the placeholder after any stand views
				// cloned since it was last positioned.
				m_unpurchasedDisplayStand.transform.SetAsLastSibling();
			}

			if (animate)
			{
				this.PlayShowUnpurchasedDisplayStandAnimation();
			}
		}
		
		/// <summary>
		/// Hides the default display stand prefab
		/// </summary>
		public void hideUnpurchasedDisplayStand()
		{
			m_unpurchasedDisplayStand.gameObject.SetActive(false);
		}

		/// <summary>
		/// Updates the locked display stand with the required level to unlock.
		/// </summary>
		public void showLockedDisplayStand(int unlockLevel, bool moveToEnd = false, bool animate = false)
		{
			m_lockedDisplayStand.gameObject.SetActive(true);

			// Either label may be absent; each present one gets m_lockedLevelString formatted with
			// the level.
			if (m_lockedLevelText != null)
				m_lockedLevelText.text = string.Format(m_lockedLevelString, unlockLevel);
			
			if (m_lockedLevelTMP != null)
				m_lockedLevelTMP.text = string.Format(m_lockedLevelString, unlockLevel);

			if (moveToEnd)
			{
				// Same reordering as the unpurchased slot, so the locked slot can be pushed behind
				// newly added stands.
				m_lockedDisplayStand.transform.SetAsLastSibling();
			}

			if (animate)
			{
				this.PlayShowLockedDisplayStandAnimation();
			}
		}
		
		/// <summary>
		/// Hides the locked display stand prefab
		/// </summary>
		public void hideLockedDisplayStand()
		{
			m_lockedDisplayStand.gameObject.SetActive(false);
		}

		/// <summary>
		/// Updates the gem display stand with the gem cost of the 
		/// stand.
		/// </summary>
		public void showGemDisplayStand(int gemCost, bool moveToEnd = false, bool animate = false)
		{
			m_gemDisplayStand.gameObject.SetActive(true);

			if (m_gemCostText != null)
				m_gemCostText.text = Alvotia.StringFormatter.Instance.GetFormattedString(gemCost);
			if (m_gemCostTMP != null)
				m_gemCostTMP.text = Alvotia.StringFormatter.Instance.GetFormattedString(gemCost);

			if (moveToEnd)
			{
				// Same last-sibling reordering for the gem slot.
				m_gemDisplayStand.transform.SetAsLastSibling();
			}

			if (animate)
			{
				this.PlayShowGemDisplayStandAnimation();
			}
		}
		
		/// <summary>
		/// Hides the gem display stand prefab
		/// </summary>
		public void hideGemDisplayStand()
		{
			m_gemDisplayStand.gameObject.SetActive(false);
		}

		public void CenterOn( int displayStandIndex )
		{
			// Unknown indices are ignored without error.
			if ( m_displayStandViewLookUp.ContainsKey(displayStandIndex) )
			{
				CenterOn( m_displayStandViewLookUp[displayStandIndex] );
			}
		}

		public void CenterOn( DisplayStandView displayStandView )
		{
			// Relies on Awake having set m_scrollToContent.
			m_scrollToContent.CenterOn( displayStandView.transform as RectTransform );
		}

		#region SCREEN_CAPTURE
		private string m_screenshotFilePath
		{
			get { return System.IO.Path.Combine(Application.persistentDataPath, k_screenshotFileName); }
		}

		public void HandleArrangementScreenCapture(DisplayStand displayStand)
		{
			// The stand and its index are stored for OnCaptureScreenComplete and the hiding loop
			// below.
			this.stand = displayStand;

			this.m_key = displayStand.index;
			// Reset so the zoom loop in FocusOnArrangement_cr runs until the flash starts.
			forceStopScaling = false;
			if ( this.m_scrollToContent != null )
			{
				DisplayStandView standView = null;
				if(this.m_displayStandViewLookUp.ContainsKey(this.m_key))
				{
					standView = this.m_displayStandViewLookUp[this.m_key];
				}
				// Returning here happens before anything is hidden, so nothing needs restoring.
				if ( standView == null )
				{
					if(m_allowDebug)
                    {
						Debug.LogFormat( "Arrangement with key: {0} could not be found! Leaving process early (No screen capture taken).", this.m_key, this );
                    }
					return;
				}

				// Deactivates every other stand object; OnCaptureScreenComplete reactivates them
				// by comparing against this.stand.
				foreach(var view in this.m_displayStandViews)
				{
					if(view.displayStand != displayStand)
					{
						if(view.gameObject != null)
						{
							view.gameObject.SetActive(false);
						}
					}
				}

				ToggleObject.ToggleOff( k_arrangementToggleID );
				ToggleObject.ToggleOff(k_debugToggle);
				if (m_screenShopBorder != null)
				{
					m_screenShopBorder.SetActive(true);
				}
				if (m_screenShotBG != null)
				{
					m_screenShotBG.SetActive(true);
				}
				if (m_inputBlocker != null)
				{
					m_inputBlocker.SetActive(true);
				}
				if ( ArrowManager.Instance.ArrowCanvas != null )
				{
					ArrowManager.Instance.ArrowCanvas.gameObject.SetActive(false);
				}
				ToggleObject.ToggleOff("ShopButton");
				// Both ended and cancelled lead to StartScreenCapture, so an interrupted centering
				// scroll still lets the capture proceed. Subscribing before CenterOn keeps an
				// immediate end from being missed.
				m_scrollToContent.ScrollEndedEvent += this.StartScreenCapture;
				m_scrollToContent.ScrollCancelledEvent += this.StartScreenCapture;

				this.m_scrollToContent.CenterOn( standView.transform as RectTransform );

				// The three coroutines coordinate only through the flags, so the order they are
				// started in does not gate the capture.
				StartCoroutine(this.FocusOnArrangement_cr(standView));
				StartCoroutine(this.CameraFlash_cr());
				StartCoroutine(this.TakeScreenShot_cr(standView.transform, displayStand.arrangement.typeId));

				// re-enable the view.
				standView.arrangementViewParent.gameObject.SetActive(true);
				// Cleared so that only objects hidden by this capture are restored.
				this.m_enabledObjects.Clear();
				// The captured stand keeps its arrangement visible, but every view's bag, info
				// view and sign are hidden if active and recorded for restoring.
				foreach(var key in this.m_displayStandViewLookUp.Keys)
				{
					DisplayStandView view = m_displayStandViewLookUp[key];
					if(view != null)
					{
						if(key != this.m_key)
						{
							if ( view.arrangementViewParent.gameObject.activeSelf )
							{
								view.arrangementViewParent.gameObject.SetActive(false);
								this.m_enabledObjects.Add(view.arrangementViewParent.gameObject);
							}
						}
						
						if(view.arrangementRewardView.bagGameObject.activeSelf)
						{
							view.arrangementRewardView.bagGameObject.SetActive(false);
							this.m_enabledObjects.Add(view.arrangementRewardView.bagGameObject);
						}

						if(view.InfoView.gameObject.activeSelf)
						{
							view.InfoView.gameObject.SetActive(false);
							this.m_enabledObjects.Add(view.InfoView.gameObject);
						}

						if(view.signGameObject.activeSelf)
						{
							view.signGameObject.SetActive(false);
							this.m_enabledObjects.Add(view.signGameObject);
						}
					}
				}
			}
		}
		
		private void StartScreenCapture()
		{
			// One-shot handler: it unsubscribes from both events so later scrolls cannot set the
			// flag again.
			m_scrollToContent.ScrollEndedEvent -= this.StartScreenCapture;
			m_scrollToContent.ScrollCancelledEvent -= this.StartScreenCapture;

			this.arrangementCenteredOn = true;
		}

		private IEnumerator TakeScreenShot_cr(Transform arrangementView, string arrangementTypeId)
		{
            // Polls once per frame and keeps the screenshot background at the arrangement's world
            // position while waiting.
            while (!this.arrangementCenteredOn || !this.effectsAnimatedIn || !this.arrangementPositionCentered)
			{
                if (this.m_screenShotBG != null && arrangementView != null)
                {
                    this.m_screenShotBG.transform.position = arrangementView.position;
                }
				yield return null;
			}

            // Reset before capturing so the next capture waits afresh.
            this.arrangementCenteredOn = false;
            this.effectsAnimatedIn = false;
            this.arrangementPositionCentered = false;

			// ReadPixels needs the frame fully rendered, so the read waits for end of frame.
			yield return new WaitForEndOfFrame();
			//Get Image from screen
			if(this.m_screenshot == null || this.m_screenshot.width != Screen.width || this.m_screenshot.height != Screen.height)
			{
				m_screenshot = new Texture2D((int)Screen.width, (int)Screen.height, TextureFormat.RGB24, false);
			}
			m_screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			m_screenshot.Apply();

			// The old file is deleted so that the existence poll below detects the new write, not
			// a leftover.
			if(System.IO.File.Exists(this.m_screenshotFilePath))
			{
				System.IO.File.Delete(this.m_screenshotFilePath);
			}

			Application.CaptureScreenshot(k_screenshotFileName);

			// CaptureScreenshot writes asynchronously, so the code polls every 0.1 s for up to 3 s
			// of real time, about 30 checks.
			float startTime = Time.realtimeSinceStartup;
			while(!System.IO.File.Exists(this.m_screenshotFilePath) && Time.realtimeSinceStartup - startTime < 3.0f)
			{
				yield return new WaitForSeconds(0.1f);
			}
			// On timeout an Okay dialog reports the error, and completion still runs so that
			// hidden objects are restored.
			if(!System.IO.File.Exists(this.m_screenshotFilePath))
			{
				BeldabexGenericDialog dlg = BeldabexGenericDialog.Create( GenericDialog.DialogType.Okay );
				dlg.Title = "Capture Error";
				dlg.SubTitle = string.Empty;
				dlg.Description = "Could not save screenshot.";
				this.OnCaptureScreenComplete(false, arrangementTypeId);
			}
			else
			{
				this.OnCaptureScreenComplete(true, arrangementTypeId);
			}
		}

		private IEnumerator CameraFlash_cr()
		{
			// Waits one frame before setting forceStopScaling, which gives the zoom loop at least
			// one step.
			yield return null;

			this.forceStopScaling = true;
			if(this.m_cameraView != null)
			{
				this.m_cameraView.gameObject.SetActive(true);
			}
			float elapse = 0.0f;
			float pct = 0.0f;
			// The flash lasts 1.3 s of scaled time; after 0.65 s pct is 0.5. The curve maps pct to
			// alpha, or alpha is linear without a curve.
			while(pct < 1.0f)
			{
				if(this.m_cameraView != null)
				{
					if(this.m_flashCurve != null)
					{
						this.m_cameraView.alpha = this.m_flashCurve.Evaluate(pct);
					}
					else
					{
						this.m_cameraView.alpha = pct;
					}
				}
				yield return null;
				elapse += Time.deltaTime;
				pct = elapse / 1.3f;
			}

			// Destroy any floating tooltips on the main canvas before taking the screenshot.
			var floatingPrompts = FindObjectsOfType<ConfirmationPromptView>();
			for (int i = 0; i < floatingPrompts.Length; ++i)
			{
				GameObject.Destroy(floatingPrompts[i].transform.parent.gameObject);
			}
			// Signals TakeScreenShot_cr only after the flash has finished and the prompts are
			// gone.
			this.effectsAnimatedIn = true;
			if (this.m_cameraView != null)
			{
				this.m_cameraView.gameObject.SetActive(false);
			}
		}
		
		private IEnumerator FocusOnArrangement_cr(DisplayStandView arrangementView)
		{
			ArrangementView view = arrangementView.arrangementViewParent.GetComponentInChildren<ArrangementView>();
			if ( view != null )
			{
				// The original position and scale are saved so that the final adjustment can put
				// the view back.
				var origViewPosition = ( view != null ) ? view.baseAnimator.transform.position : Vector3.zero;
				var origParentScale = arrangementView.arrangementViewParent.localScale;

				RectTransform bounds = arrangementView.transform as RectTransform;	// Get arrangement size

				// Zoom is viewport height divided by stand height, capped at 1.5; a 900 viewport
				// over a 450 stand gives 2, which is capped to 1.5.
				float scale = this.m_scrollToContent.scrollRect.viewport.rect.height / bounds.rect.height;
				scale = (scale < 1.5f) ? scale : 1.5f;

				while( view != null && !this.forceStopScaling)
				{
					var parentScale = arrangementView.arrangementViewParent.localScale;
					// Each frame lerps from the original value with t 0.1, so the result is the
					// same every frame; from 1 toward 1.5 it is 1.05.
					parentScale.x = Mathf.Lerp( origParentScale.x, scale, 0.1f );
					parentScale.y = Mathf.Lerp( origParentScale.y, scale, 0.1f );
					arrangementView.arrangementViewParent.localScale = parentScale;

					var pos = view.baseAnimator.transform.position;
					// Y moves 10% of the way toward the original y divided by the zoom; at y 300
					// and zoom 1.5 that is 290.
					pos.y = Mathf.Lerp( origViewPosition.y, origViewPosition.y / scale, 0.1f );
					view.baseAnimator.transform.position = pos;
					yield return null;
				}

				// Final Adjustments
				if(view != null)
				{
					// The flag is set, then the original y and scale are restored while the
					// current x is kept, all before TakeScreenShot_cr can proceed.
					this.arrangementPositionCentered = true;
					origViewPosition.x = view.baseAnimator.transform.position.x;
					view.baseAnimator.transform.position = origViewPosition;
					arrangementView.arrangementViewParent.localScale = origParentScale;
				}
			}
		}

		/// <summary>
		/// Called when we complete taking a screenshot to handle the actions
		/// that should occur when complete.
		/// </summary>
		private void OnCaptureScreenComplete(bool success, string arrangementTypeId)
		{
			// Reactivates every stand except the captured one; if no stand was stored, all of
			// them.
			foreach(var view in this.m_displayStandViews)
			{
				if(this.stand == null || view.displayStand != this.stand)
				{
					if(view.gameObject != null)
					{
						view.gameObject.SetActive(true);
					}
				}
			}

			ToggleObject.ToggleOn( k_arrangementToggleID );
			ToggleObject.ToggleOn(k_debugToggle);
			// Re-enables only the objects recorded as active when the capture began.
			foreach(var view in this.m_enabledObjects)
			{
				view.SetActive(true);
			}
			if (m_screenShotBG != null)
			{
				m_screenShotBG.SetActive( false );
			}
			if (m_inputBlocker != null)
			{
				m_inputBlocker.SetActive(false);
			}
			if (m_screenShopBorder != null)
			{
				// An AnimatedPanel on the border is hidden through the panel; without one, the
				// border is deactivated directly.
				AnimatedPanel panel = m_screenShopBorder.GetComponent<AnimatedPanel>();
				if (panel != null)
				{
					panel.Hide();
				}
				else
				{
					m_screenShopBorder.SetActive(false);
				}
			}
			if(success)
			{
				// When sharing through the dialog, the arrow canvas and shop button come back in
				// handleShareImageDialogClosed. The native path and its early returns leave them
				// off, because only the failure branch turns them back on.
				if ( BeldabexResources.SocialConfig.FacebookSharing )
				{
					ShareImageDialog sharingDlg = ShareImageDialog.Create("Prefabs/Beldabex/Dialogs/ShareImageDialog");
					sharingDlg.SetScreenShotImage( this.m_screenshot );
					sharingDlg.screenshotFilePath = this.m_screenshotFilePath;
					sharingDlg.DialogDestroyedEvent += this.handleShareImageDialogClosed;
				}
				else
				{
					if (string.IsNullOrEmpty(this.m_screenshotFilePath))
					{
						if(m_allowDebug)
						{
							Debug.LogError("Failed to share image to OS because screenshotFilePath is not specified.");
						}
						return;
					}
					if (!System.IO.File.Exists(this.m_screenshotFilePath))
					{
						if(m_allowDebug)
						{
							Debug.LogError("Failed to share image to OS because the file was not found: " + this.m_screenshotFilePath);
						}
						return;
					}
					// Shares the PNG file written by CaptureScreenshot, not the m_screenshot
					// texture.
					Alvotia.Utils.NativeShare.Share(BeldabexResources.SocialConfig.ShareBody, this.m_screenshotFilePath, string.Empty, BeldabexResources.SocialConfig.ShareSubject, "image/png");
				}
				// Reached only on success when neither native-share check returned early.
				Singleton<BeldabexAnalytics>.Instance.LogArrangementScreenCaptured(arrangementTypeId);
			}
			else
			{
				if ( ArrowManager.Instance.ArrowCanvas != null )
				{
					ArrowManager.Instance.ArrowCanvas.gameObject.SetActive(true);
				}
				ToggleObject.ToggleOn("ShopButton");
			}
		}
		private void handleShareImageDialogClosed(IDialog dlg)
		{
			// Cast back because only ShareImageDialog instances subscribe this handler.
			ShareImageDialog sharingDlg = (ShareImageDialog)dlg;
			// Unsubscribes so the dialog holds no reference back to this controller.
			sharingDlg.DialogDestroyedEvent -= this.handleShareImageDialogClosed;
			if ( ArrowManager.Instance.ArrowCanvas != null )
			{
				ArrowManager.Instance.ArrowCanvas.gameObject.SetActive(true);
			}
			ToggleObject.ToggleOn("ShopButton");
		}

		#endregion
		#region HANDLERS
		private void handleCreateNewTapped(DisplayStandView displayStandView)
		{
			// Each tap is forwarded only if someone subscribed to the matching action.
			if (this.OnCreateNewTapped != null)
			{
				OnCreateNewTapped.Invoke(displayStandView);
			}
		}

		private void handleSellNowTapped(DisplayStandView displayStandView)
		{
			if (this.OnSellNowTapped != null)
			{
				OnSellNowTapped.Invoke(displayStandView);
			}
		}

		private void handleWatchAdTapped(DisplayStandView displayStandView)
		{
			if (this.OnWatchAdTapped != null)
			{
				OnWatchAdTapped.Invoke(displayStandView);
			}
		}
		private void handleRewardTapped(DisplayStandView displayStandView)
		{
			if(this.OnRewardTapped != null)
			{
				OnRewardTapped.Invoke(displayStandView);
			}
		}

        /// <summary>
        /// Called from your coin cost button in the Unity inspector.
        /// </summary>
        public void PurchaseWithCoins()
        {
            // Fires the action with nothing when no listener is set.
            if(this.OnPurchaseWithCoinsTapped != null)
            {
                this.OnPurchaseWithCoinsTapped();
            }
        }

        /// <summary>
        /// Called from your gem cost button in the Unity inspector.
        /// </summary>
        public void PurchaseWithGems()
        {
            if(this.OnPurchaseWithGemsTapped != null)
            {
                this.OnPurchaseWithGemsTapped();
            }
        }

        /// <summary>
        /// Repeats the slot check from CreateDisplayStandView whenever the arrangement-complete
        /// event fires.
        /// </summary>
        private void handleEvent(string eventName, string senderId, object[] args)
		{
			// Check if we have display slot availability, 
			// if not, then enable the toggle button on the sell panel.

			int level = 0;
			int used = 0;
			int available = 0; //Includes the created stand objects
			DisplayStandExtensions.GetDisplayStandInfo(PlayerManager.Instance.LocalPlayer, out level, out used, out available);
			if (available <= 0)
			{
				// Enable the sell buttons
				foreach( var standView in this.m_displayStandViewLookUp.Values )
				{
					// Unity's bool conversion skips views that have been destroyed.
					if( standView )
					{
						standView.EnableSellButtonEffect();
					}
				}
			}
		}
		#endregion
		#region ANIMATION
		public void PlayShowDisplayStandAnimation(DisplayStandView displayStandView)
		{
			// The animation itself lives in DisplayStandView.
			displayStandView.PlayShowAnimation();
		}

		public void PlayShowGemDisplayStandAnimation()
		{
			if(m_gemDisplayStandAnimator != null)
			{
				m_gemDisplayStandAnimator.SetTrigger(k_ShowTriggerName);
			}
		}

		public void PlayShowUnpurchasedDisplayStandAnimation()
		{
			if(m_unpurchasedDisplayStandAnimator != null)
			{
				m_unpurchasedDisplayStandAnimator.SetTrigger(k_ShowTriggerName);
			}
		}

		public void PlayShowLockedDisplayStandAnimation()
		{
			if(m_lockedDisplayStandAnimator != null)
			{
				m_lockedDisplayStandAnimator.SetTrigger(k_ShowTriggerName);
			}
		}
		#endregion

		#region UNITY_METHODS
		void Awake()
		{
			// Finds ScrollToContent on the scroll rect's object or adds one, so later code can
			// treat m_scrollToContent as present.
			this.m_scrollToContent = this.m_scrollRect.gameObject.GetComponent<ScrollToContent>();
			if ( this.m_scrollToContent == null )
			{
				this.m_scrollToContent = this.m_scrollRect.gameObject.AddComponent<ScrollToContent>();
			}
		}

		void Start()
		{
			// Registered in Start, after Awake has prepared scrolling.
			EventDispatcher.AddListener(k_eventName, handleEvent);
		}
		#region FIXED_UPDATE
		void LateUpdate()
		{
			if (this.m_scrollingBackground != null)
			{
				if (this.m_scrollingBackgroundCanvas == null)
				{
					this.m_scrollingBackgroundCanvas = this.m_scrollingBackground.GetComponentInParent<Canvas>();
					// Only the root canvas is kept, so its scaleFactor applies to every width
					// below.
					if (!this.m_scrollingBackgroundCanvas.isRootCanvas)
					{
						this.m_scrollingBackgroundCanvas = this.m_scrollingBackgroundCanvas.rootCanvas;
					}
				}
				// Scrollable width is content minus viewport, floored at 0; content 3000, viewport
				// 1000 and scaleFactor 0.5 give 1000 screen units.
				scrollWidth = (this.m_scrollRect.horizontal) ? Mathf.Max(0.0f, this.m_scrollRect.content.rect.width - this.m_scrollRect.viewport.rect.width) : 0.0f;
				scrollWidth *= this.m_scrollingBackgroundCanvas.scaleFactor;
				// At a normalized position of 0.25, the 1000-unit width above gives a position of
				// 250.
				scrollPosition = this.scrollWidth * this.m_scrollRect.horizontalNormalizedPosition;
				float backgroundWidth = this.m_scrollingBackground.rect.width * this.m_scrollingBackgroundCanvas.scaleFactor;
				// Wraps the position into the range 0 to background width; with a width of 800, a
				// position of 1000 becomes 200.
				while (scrollPosition < 0)
				{
					scrollPosition += backgroundWidth;
				}
				while (scrollPosition > backgroundWidth)
				{
					scrollPosition -= backgroundWidth;
				}
				Vector3 pos = this.m_scrollingBackground.position;
				// Shifts the background left by the wrapped amount, so it repeats every background
				// width.
				pos.x = -scrollPosition;
				this.m_scrollingBackground.position = pos;
			}
		}
		#endregion
		#endregion
}
}
