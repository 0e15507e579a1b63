using System.Collections.Generic;
using UnityEngine;
using Alvotia.SceneManagement;

namespace Alvotia.Tutorials
{
	/// <summary>
	/// Abstract singleton that runs tutorials in list order each frame and leaves completion
	/// storage to subclasses through GetTutorialComplete and SetTutorialComplete.
	/// </summary>
	public abstract class TutorialManager : MonoBehaviour
	{
		/// <summary>
		/// Enables debug printing for this tutorial manager.
		/// Off by default; it only takes effect in debug builds.
		/// </summary>
		[SerializeField] protected bool m_allowDebug;

		/// <summary>
		/// Property to determine whether or not debug logs should print to the console.
		/// Debug logs only print in debug builds and when m_allowDebug is enabled.
		/// </summary>
		public bool AllowDebug
		{
			get
			{
				// Both conditions must hold, so a serialized true still logs nothing in release
				// builds.
				return Debug.isDebugBuild && m_allowDebug;
			}
		}

		public static TutorialManager Instance { get; private set; }

		/// <summary>
		/// Destroys the tutorial manager instance.
		/// </summary>
		public static void DestroyInstance()
		{
			if (Instance != null)
			{
				// Reset tutorials so they run when reloaded.
				Instance.Reset();

				// Destroy the instance.
				Destroy(Instance.gameObject);
				// Cleared at once because Destroy only takes effect at the end of the frame and
				// OnDestroy would set it later.
				Instance = null;
			}
		}

		/// <summary>
		/// Returns whether or not the tutorials are playing.
		/// </summary>
		public static bool IsPlaying
		{
			get
			{
				return Instance != null && Instance.isPlaying;
			}
		}

		/// <summary>
		/// Plays the tutorials.
		/// </summary>
		public static bool Play()
		{
			if (Instance != null)
			{
				Instance.play();
				// Returns the flag after play() so an override that refuses to start reports
				// false.
				return Instance.isPlaying;
			}
			return false;
		}

		/// <summary>
		/// Pauses the tutorials.
		/// </summary>
		public static void Pause()
		{
			if (Instance != null)
			{
				Instance.pause();
			}
		}

		/// <summary>
		/// Restarts the tutorials from the beginning.
		/// </summary>
		public static void Restart()
		{
			if (Instance != null)
			{
				Instance.restart();
			}
		}

		protected virtual void Awake()
		{
			// Initialize the singleton.
			if (Instance == null)
			{
				Instance = this;
			}
			else
			{
				// A second manager destroys itself, so the first one created keeps the Instance
				// slot.
				Destroy(gameObject);
			}
		}

		private void OnDestroy()
		{
			// If TutorialManager is required by another class, having the static Instance remain
			// would be really bad. Set it to null so they gets re-created when needed.
			if (Instance == this)
			{
				Instance = null;
			}
		}

		/// <summary>
		/// The current tutorial that's updating.
		/// This will only return not null during calls Tutorial.Update().
		/// </summary>
		public Tutorial CurrentTutorial { get; private set; }

		private List<Tutorial> m_tutorials = new List<Tutorial>();
		/// <summary>
		/// List of tutorials.
		/// </summary>
		public IList<Tutorial> Tutorials
		{
			get
			{
				// Callers get a read-only wrapper, so adding and removing go through AddTutorial
				// and RemoveCompletedTutorials.
				return m_tutorials.AsReadOnly();
			}
		}

		/// <summary>
		/// Retrieves the tutorial with the specified name or null if it doesn't exist.
		/// </summary>
		/// <param name="tutorialName">Tutorial name.</param>
		public Tutorial GetTutorial(string tutorialName)
		{
			// Iterate all tutorials, find and return the tutorial with a matching name.
			for (int i = 0; i < m_tutorials.Count; i++)
			{
				// Names are compared case-sensitively with ordinal equality, and the first match
				// wins.
				if (m_tutorials[i].Name.Equals(tutorialName))
				{
					return m_tutorials[i];
				}
			}
			return null;
		}

		string m_jsonRoot;
		ITutorialLoader m_loader;

		/// <summary>
		/// Loads tutorials from json.
		/// Clears the tutorials list.
		/// </summary>
		public void Load(ITutorialLoader tutorialLoader, string jsonRoot)
		{
			if (AllowDebug)
			{
				DebugLog("TutorialManager.Load -- loading tutorials from json...");
			}

			// The root and loader are stored so Reload can repeat this call later.
			m_jsonRoot = jsonRoot;
			m_loader = tutorialLoader;

			// Clear the tutorials.
			for (int i = 0; i < m_tutorials.Count; i++)
			{
				// Old tutorials are reset before the list is cleared, and their OnComplete
				// subscriptions are not removed here.
				m_tutorials[i].Reset();
			}
			m_tutorials.Clear();

			// Load the tutorials from the json file.
			Tutorial[] tuts = tutorialLoader.LoadTutorials(jsonRoot);
			for (int i = 0; i < tuts.Length; i++)
			{
				if (AllowDebug)
				{
					// The log callback is only attached when debug is allowed at load time, so
					// switching debug on later does not reach tutorials already loaded.
					tuts[i].logCallback = DebugLog;
				}
				AddTutorial(tuts[i]);
			}
		}

		public void Reload()
		{
			if (AllowDebug)
			{
				DebugLog("TutorialManager.Reload()");
			}
			// With no loader stored, the manually added tutorials are reset in place.
			if (m_loader == null)
			{
				Reset();
				return;
			}
			// A null root becomes an empty string before it is passed to the loader.
			Load(m_loader, m_jsonRoot != null ? m_jsonRoot : string.Empty);
		}

		public void Reload(ITutorialLoader tutorialLoader)
		{
			if (AllowDebug)
			{
				DebugLog("TutorialManager.Reload(ITutorialLoader)");
			}
			Load(tutorialLoader, m_jsonRoot != null ? m_jsonRoot : string.Empty);
		}
		
		/// <summary>
		/// Prints out a log with cyan formatted text.
		/// </summary>
		protected void DebugLog(string log)
		{
			UnityEngine.Debug.Log(string.Format("<color=cyan>{0}</color>", log));
		}

		/// <summary>
		/// Manually adds a tutorial to the tutorial manager.
		/// </summary>
		public bool AddTutorial(Tutorial tutorial)
		{
			// Make sure two tutorials don't have the same name.
			for (int i = 0; i < m_tutorials.Count; i++)
			{
				// A duplicate name is rejected with false and no event subscription, so only the
				// first tutorial with a name is kept.
				if (m_tutorials[i].Name.Equals(tutorial.Name))
				{
					if (AllowDebug)
					{
						UnityEngine.Debug.LogError(string.Format("TutorialManager.AddTutorial({0}) failed because a tutorial with this name already exists.", tutorial.Name));
					}
					return false;
				}
			}
			
			if (AllowDebug)
			{
				DebugLog(string.Format("TutorialManager.AddTutorial({0})", tutorial.Name));
			}

			// Add the tutorial.
			m_tutorials.Add(tutorial);

			// Subscribe to the tutorial event.
			tutorial.OnComplete += handleTutorialComplete;
			return true;
		}

		public void RemoveCompletedTutorials()
		{
			// Iterates backwards so RemoveAt does not shift the indices still to be visited.
			for (int i = m_tutorials.Count - 1; i >= 0; i--)
			{
				// Completion comes from the subclass store rather than the tutorial's own
				// IsComplete, so tutorials finished in an earlier session are removed too.
				if (GetTutorialComplete(m_tutorials[i].Name))
				{
					if (AllowDebug)
					{
						DebugLog(string.Format("Removing tutorial {0} because it's complete.", m_tutorials[i].Name));
					}
					m_tutorials.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Set to true if tutorials should update.
		/// pause() sets this to false and play() sets this to true.
		/// </summary>
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Plays the tutorials.
		/// </summary>
		public virtual void play()
		{
			// Completed tutorials are dropped before isPlaying turns true, so the first update
			// never runs them.
			RemoveCompletedTutorials();
			if (AllowDebug)
			{
				DebugLog("TutorialManager.play()");
			}
			isPlaying = true;
		}
		
		/// <summary>
		/// Pauses all tutorials.
		/// </summary>
		public virtual void pause()
		{
			if (AllowDebug)
			{
				DebugLog("TutorialManager.pause()");
			}
			isPlaying = false;
		}
		
		/// <summary>
		/// Restarts all tutorials.
		/// </summary>
		public virtual void restart()
		{
			if (AllowDebug)
			{
				DebugLog("TutorialManager.restart()");
			}
			// Playback stops first so Update cannot run tutorials halfway through the reload.
			isPlaying = false;

			Reload();

			play();
		}

		#region Tutorial Update

		protected virtual void Update()
		{
			// Tutorials do not advance while a scene is loading.
			if (isPlaying && !SceneManager.Instance.IsLoadingScene)
			{
				UpdateTutorials();
			}
		}

		//possibility that tutorial is manually paused outside of update loop
		bool updatingTutorials = false;
		//should always reset at end of tutorial for loop
		bool resetUpdate = false;

		/// <summary>
		/// Updates the tutorials.
		/// </summary>
		private void UpdateTutorials()
		{
			// A call made while the loop is already running, such as from handleTutorialComplete,
			// does not nest; it asks the running loop to start over from the first tutorial.
			if (updatingTutorials)
			{
				resetUpdate = true;
				return;
			}

			updatingTutorials = true;
			// Count is read on every pass because the list can change during a tutorial's Update.
			for (int i = 0; i < m_tutorials.Count; i++)
			{
				// Set the current tutorial if needed.
				if (!m_tutorials[i].IsComplete)
				{
					// CurrentTutorial is set only around the Update call, so other code can tell
					// which tutorial is running.
					CurrentTutorial = m_tutorials[i];
					m_tutorials[i].Update();
					CurrentTutorial = null;
				}

				if(resetUpdate)
				{
					//reset from 0 (the loop increment follows)
					i = -1;

					//set bool back to false at end
					resetUpdate = false;
				}
			}
			updatingTutorials = false;

			// Remove tutorials that are already complete.
			RemoveCompletedTutorials();
		}

		#endregion Tutorial Update

		/// <summary>
		/// Resets all tutorials.
		/// </summary>
		void Reset()
		{
			for (int i = 0; i < m_tutorials.Count; i++)
			{
				CurrentTutorial = m_tutorials[i];
				m_tutorials[i].Reset();
				CurrentTutorial = null;
			}
		}

		/// <summary>
		/// Function called when a tutorial reports that it completed.
		/// </summary>
		void handleTutorialComplete(Tutorial sender, System.TimeSpan completionTime)
		{
			if (AllowDebug)
			{
				DebugLog(string.Format("TutorialManager.handleTutorialComplete({0}, {1})", sender.Name, completionTime.ToString()));
			}

			// Remove the event handler.
			sender.OnComplete -= handleTutorialComplete;

			// Overwrite the tutorial complete value.
			SetTutorialComplete(sender.Name);

			// Updating the tutorial will automatically remove it if complete.
			UpdateTutorials();
		}

		public abstract bool GetTutorialComplete(string tutorialName);

		public abstract void SetTutorialComplete(string tutorialName);
	}
}
