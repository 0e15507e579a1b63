using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alvotia.Tutorials {
	/// <summary>
	/// Holds the loaded tips and picks one at random by weight from those whose conditions are met.
	/// </summary>
	public class TipManager : Singleton<TipManager> {
		public delegate void LoadComplete(bool success, string error);
		private List<LoadComplete> m_loadCompleteCallbacks = new List<LoadComplete>();

		private List<Tip> m_tips = new List<Tip>();
		private WeightedRandom<Tip> m_tipPool = new WeightedRandom<Tip>();

		public TipConfig Config { get; private set; }

		/// <summary>
		/// Passing the tip on screen leaves it out of the draw so the next tip differs, unless it
		/// is the only eligible one.
		/// </summary>
		public Tip GetRandomTip( Tip currentTip=null ) {
			m_tipPool.Clear();
			
			for( int i=0; i<m_tips.Count; i++ ) {
				if( currentTip != null && m_tips[i] == currentTip ) {
					continue;
				}

				if( m_tips[i].ConditionsMet ) {
					m_tipPool.Add( m_tips[i], m_tips[i].Weight );
				}
			}

			// If we have the last tip, just send that back if it's all we have
			if( m_tipPool.Count == 0 && currentTip != null ) {
				return currentTip;
			}

			// Null when no tip meets its conditions and no current tip was given.
			return ( m_tipPool.Count > 0 ) ? m_tipPool.Get() : null;
		}

		public void LoadFromJSON( string jsonRoot, TipLoader tipLoader, TutorialLoader tutorialLoader ) {
			// Replaces the tip list on every load, so tips from an earlier load are dropped.
			m_tips.Clear();

			Tip[] tips = tipLoader.LoadTips( jsonRoot, tutorialLoader );
			for( int i=0; i<tips.Length; i++ ) {
				if( !string.IsNullOrEmpty( tips[i].ImageURL ) ) {
					// Image downloads run on their own; a tip shows text only until its sprite
					// arrives.
					StartCoroutine( tips[i].LoadImage( null, RootURL ) );
				}
				m_tips.Add( tips[i] );
			}

			Config = tipLoader.LoadConfig( jsonRoot, "tip_config" );
		}

		private void SendLoadCallbacks( bool success, string error ) {
			List<LoadComplete> callbacks = new List<LoadComplete>( m_loadCompleteCallbacks );
			m_loadCompleteCallbacks.Clear();
			for( int i=0; i<callbacks.Count; i++ ) {
				// Callbacks registered while a download runs all get the one result; the list is
				// emptied first so callbacks added from here belong to the next load.
				callbacks[i]( success, error );
			}
		}

		public string RootURL = string.Empty;
		public void LoadFromURL( string url, TipLoader tipLoader, TutorialLoader tutorialLoader, LoadComplete callback ) {
			if( callback != null ) {
				m_loadCompleteCallbacks.Add( callback );
			}

			// Repeat calls during a download only queue their callback and start no second
			// request.
			if( !isLoading ) {
				StartCoroutine( DownloadCoroutine( url, tipLoader, tutorialLoader ) );
			}
		}

		public bool isLoading { get; private set; }
		private IEnumerator DownloadCoroutine( string url, TipLoader tipLoader, TutorialLoader tutorialLoader ) {
			isLoading = true;

			WWW www = new WWW( url );
			yield return www;
			
			// Cleared before callbacks run, so a load started from inside a callback starts a
			// new download.
			isLoading = false;

			if( !string.IsNullOrEmpty( www.error ) ) {
				SendLoadCallbacks( false, www.error );
			} else {
				bool loaded = false;
				string loadError = null;
				try {
					LoadFromJSON( www.text, tipLoader, tutorialLoader );
					loaded = true;
				} catch( System.Exception e ) {
					loadError = e.Message;
				}
				SendLoadCallbacks( loaded, loadError );
			}
		}
	}
}
