/*
 * Shows a resolution-dependent loading screen and reports when its intro and outro animations
 * finish. ShowRoutine builds the background and loading-bar prefabs for the current resolution,
 * then waits on m_playingTransition until TransitionEnded clears it, and only then raises the
 * shown event. HideRoutine fires the animator trigger and waits on the same flag before raising
 * the hidden event. SetTitle, SetDescription and SetProgress push text and progress into whichever
 * widgets are assigned.
 */
using System.Collections;
using Alvotia;
using Alvotia.ResourceManagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
  public class BeldabexSimpleLoadingView : LoadingView
  {
    // Public Fields
    public Slider m_loadingBar = null;
    public Image m_background = null;
    public TextMeshProUGUI m_titleTMP = null;
    public Text m_title = null;
    public TextMeshProUGUI m_descriptionTMP = null;
    public Text m_description = null;
    public Animator m_animator = null;

    // Private Fields
    [SerializeField]
    private LoadingAnimationEventHandler m_eventHandler = null;

    [SerializeField]
    [Header("Assets")]
    private RectTransform m_backgroundRoot = null;
    [SerializeField]
    private RectTransform m_loadingBarRoot = null;
    [SerializeField]
    [Space (5f)]
    private GameObject m_backgroundHD = null;
    [SerializeField]
    private GameObject m_backgroundUD = null;
    [SerializeField]
    private GameObject m_loadingBarHD = null;
    [SerializeField]
    private GameObject m_loadingBarUD = null;

    /// <summary>
    /// Shared wait flag for both routines. It is set when a transition starts and cleared only by
    /// TransitionEnded, which runs from the tile intro event or from an animation event.
    /// </summary>
    private bool m_playingTransition = false;

    // Properties
    public RectTransform BackgroundRoot
    {
      get { return m_backgroundRoot; }
    }

    public RectTransform LoadingBarRoot
    {
      get { return m_loadingBarRoot; }
    }        

    // LoadingView Overrides
    public override IEnumerator ShowRoutine()
    {
      // Without an event handler the flag is not set here, so the wait below passes at once unless
      // TransitionBegan has already set it.
      if (m_eventHandler != null)
      {
        m_eventHandler.TileIntroEndedEvent += TransitionEnded;
        m_playingTransition = true;
      }

      // Create the scene
      CreateTransitionScene();

      while (m_playingTransition)
      {
        yield return null;
      }

      FireLoadingViewShownEvent();
      yield return null;
    }

    public override IEnumerator HideRoutine()
    {
      // With no animator assigned the flag is left as it was, so hiding finishes without waiting
      // unless a transition is already flagged.
      if (m_animator != null)
      {
        m_playingTransition = true;
        m_animator.SetTrigger("TriggerLoading");
      }

      while (m_playingTransition)
      {
        yield return null;
      }

      FireLoadingViewHiddenEvent();
    }

    public override void SetTitle(string title)
    {
      // Text is written to both the TextMeshPro field and the legacy Text field, so either one or
      // both may be wired up.
      if (m_titleTMP != null)
      {
        m_titleTMP.text = title;
      }
      if (m_title != null)
      {
        m_title.text = title;
      }
    }

    public override void SetDescription(string description)
    {
      if (m_descriptionTMP != null)
      {
        m_descriptionTMP.text = description;
      }
      if (m_description != null)
      {
        m_description.text = description;
      }
    }

    /// <summary>
    /// Sets the loading progress.
    /// </summary>
    /// <param name="progress">Progress.</param>
    public override void SetProgress(float progress)
    {
      if (m_loadingBar != null)
      {
        // After the scene is built this is the slider found in the spawned bar prefab; before that
        // it is the serialized slider, if one is assigned.
        m_loadingBar.value = progress;
      }
    }

    private void CreateTransitionScene()
    {

      GameObject slider = null;
      ResolutionLevel resLevel = ResolutionIdentifier.GetResolution();

      // Only UltraDefinition uses the UD prefabs; every other resolution level falls back to the
      // HD prefabs.
      if(resLevel == ResolutionLevel.UltraDefinition)
      {
        // Create background
        if(m_backgroundUD != null && m_backgroundRoot != null)
        {
          CreateTransitionScreenObject(m_backgroundUD, m_backgroundRoot);
        }

        // Create loading bar
        if(m_loadingBarUD != null && m_loadingBarRoot != null)
        {
          slider = CreateTransitionScreenObject(m_loadingBarUD, m_loadingBarRoot);
          if(slider != null)
          {
            // Replaces the loading bar reference so later SetProgress calls drive the spawned
            // prefab's slider. If the prefab has no Slider the reference becomes null and progress
            // updates are ignored.
            m_loadingBar = slider.GetComponentInChildren<Slider>();
          }          
        }
      }
      else
      {
        // Create background
        if (m_backgroundHD != null && m_backgroundRoot != null)
        {
          CreateTransitionScreenObject(m_backgroundHD, m_backgroundRoot);
        }

        // Create loading bar
        if (m_loadingBarHD != null && m_loadingBarRoot != null)
        {
          slider = CreateTransitionScreenObject(m_loadingBarHD, m_loadingBarRoot);
          if (slider != null)
          {
            m_loadingBar = slider.GetComponentInChildren<Slider>();
          }
        }
      }
    }

    private GameObject CreateTransitionScreenObject(GameObject prefab, RectTransform root)
    {
      if(prefab == null || root == null)
      {
        return null;
      }

      GameObject obj = GameObject.Instantiate(prefab);
      RectTransform objTransform = obj.transform as RectTransform;

      // SetParent keeps the world position by default, so local position and scale are reset
      // afterwards to put the object at the root's origin at unit scale.
      objTransform.SetParent(root);
      objTransform.localPosition = Vector3.zero;
      objTransform.localScale = Vector3.one;
      
      return obj;
    }

    /// <summary>
    /// This function will be called from the fade animation via an event
    /// </summary>
    public void TransitionBegan()
    {
      m_playingTransition = true;
    }

    /// <summary>
    /// This function will be called from the fade animation via an event
    /// </summary>
    public void TransitionEnded()
    {
      m_playingTransition = false;
    }
  }
}
