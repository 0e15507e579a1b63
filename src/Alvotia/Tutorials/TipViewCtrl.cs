/*
 * Decides on each enable whether to show a tip, and records how long each enable lasted so that
 * later decisions can depend on it. The display count and a running average of display time
 * persist in PlayerPrefs. shouldShow compares them against the TipManager's config, or against a
 * default TipConfig until one is loaded. When a tip is shown, ShowTip waits the configured delay,
 * shows a tip from TipManager, and may then cycle further tips across the average display time.
 * OnDisable feeds the elapsed real time back into the average.
 */
using System.Collections;
using UnityEngine;

namespace Alvotia.Tutorials {
	public class TipViewCtrl : MonoBehaviour {
		private const string k_displayCountKey = "TipDisplayCount";
		private const string k_displayTimeKey = "TipDisplayTime";
		
		[SerializeField]
		private bool m_allowDebug = false;
		[SerializeField]
		private TipView m_view;

		private TipConfig m_defaultConfig = new TipConfig();
		public TipConfig Config {
			get {
				if( Singleton<TipManager>.Instance == null || Singleton<TipManager>.Instance.Config == null ) {
					return m_defaultConfig;
				} else {
					return Singleton<TipManager>.Instance.Config;
				}
			}
		}

		/// <summary>
		/// When both thresholds are zero or below, tips always show. Otherwise the count and the
		/// average must both reach their minimums.
		/// </summary>
		private bool shouldShow() {
			if( Config.m_minLoadCount > 0 || Config.m_minAvgLoadTime > 0f ) {
				return totalDisplayCount >= Config.m_minLoadCount && avgDisplayTime >= Config.m_minAvgLoadTime;
			}

			return true;
		}

		private int totalDisplayCount {	
			get { return ( !string.IsNullOrEmpty( k_displayCountKey ) ) ? PlayerPrefs.GetInt( k_displayCountKey, 0 ) : 0; }
			set { if( !string.IsNullOrEmpty( k_displayCountKey ) ) { PlayerPrefs.SetInt( k_displayCountKey, value ); } }
		}
		private float avgDisplayTime {	
			get { return ( !string.IsNullOrEmpty( k_displayTimeKey ) ) ? PlayerPrefs.GetFloat( k_displayTimeKey, 0f ) : 0f; }
			set { if( !string.IsNullOrEmpty( k_displayTimeKey ) ) { PlayerPrefs.SetFloat( k_displayTimeKey, value ); } }
		}

		/// <summary>
		/// Durations of zero or less are ignored. Once the count reaches m_maxLoadCount, it is held
		/// at that value, so newer times keep their weight. For example, with a max of 10, a count
		/// of 10, an average of 4s and a new time of 6s: the count drops to 9, the total is
		/// 36+6=42, the count returns to 10, and the average becomes 4.2s.
		/// </summary>
		private void addDisplayTime( float displayTime ) {
			if( displayTime <= 0f ) return;

			if( totalDisplayCount > 0 ) {
				// Cap the total display count to prevent the average from lagging too much
				if( totalDisplayCount >= Config.m_maxLoadCount ) {
					totalDisplayCount = Config.m_maxLoadCount - 1;
				}

				// Add display time to the total and update the average
				float totalTime = avgDisplayTime * totalDisplayCount;
				totalTime += displayTime;
				totalDisplayCount++;
				avgDisplayTime = totalTime / totalDisplayCount;
			} else {
				avgDisplayTime = displayTime;
				totalDisplayCount = 1;
			}
		}

		private float m_startTime = 0f;
		private void OnEnable() {
			m_startTime = Time.realtimeSinceStartup;

			if( shouldShow() ) {
				Tip tip = Singleton<TipManager>.Instance.GetRandomTip();
				if( tip != null ) {
					if( m_allowDebug ) {
						Debug.Log( "Tip selected: " + tip.Text );
					}
					StartCoroutine( ShowTip( tip ) );
				} else {
					if( m_allowDebug ) {
						Debug.Log( "No tips available." );
					}
					m_view.Panel.Hide();
					m_view.Panel.displayProgress = 0f;
				}
			} else {
				if( m_allowDebug ) {
					Debug.LogFormat( "Tip will not be shown until average display time ({0}s) is at least {1}s and total display count ({2}) is at least {3}", avgDisplayTime, Config.m_minAvgLoadTime, totalDisplayCount, Config.m_minLoadCount );
				}

				m_view.Panel.Hide();
				m_view.Panel.displayProgress = 0f;
			}
		}

		private void OnDisable() {
			float displayTime = Time.realtimeSinceStartup - m_startTime;
			addDisplayTime( displayTime );

			if( m_allowDebug ) {
				Debug.LogFormat( "Display Time added: {0}s (avg {1}s)", displayTime, avgDisplayTime );
			}
		}

		/// <summary>
		/// Waits one frame before the configured delay, then shows the first tip.
		/// </summary>
		private IEnumerator ShowTip( Tip firstTip ) {
			yield return null;

			// Allow the show delay before showing the first tip
			yield return new WaitForSeconds( Config.m_showDelay );

			Tip currentTip = firstTip;
			m_view.SetTip( currentTip );
			m_view.Panel.Show();

			// Further tips share the average display time. For example, with a minimum average of
			// 5s, a delay of 1s and an average of 9s: each tip gets 4s, tipCount is 2, and one
			// more tip appears after 4.5s. Passing currentTip avoids repeating it unless it is the
			// only eligible tip.
			if( Config.m_displayMultiple && ( Config.m_minAvgLoadTime > Config.m_showDelay ) ) {
				float tipDisplayTime = Config.m_minAvgLoadTime - Config.m_showDelay;
				int tipCount = Mathf.FloorToInt( avgDisplayTime / tipDisplayTime );

				if( tipCount > 1 ) {
					int remainingTips = tipCount - 1;
					float allocTipTime = ( avgDisplayTime / tipCount );

					while( remainingTips > 0 ) {
						yield return new WaitForSeconds( allocTipTime );
						currentTip = Singleton<TipManager>.Instance.GetRandomTip( currentTip );
						if( currentTip != null ) { 
							m_view.SetTip( currentTip );
						}
						remainingTips--;
					}
				}
			}
		}
	}
}
