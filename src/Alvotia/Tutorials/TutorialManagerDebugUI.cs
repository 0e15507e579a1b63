/*
 * Writes a colored status list of the manager's tutorials into a Text every LateUpdate while the
 * manager is playing. Running tutorials show a 1-based step and state, so CurrentStep 0 of 5 reads
 * 1/5. m_hideNotRunning leaves out complete and idle tutorials.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia.Tutorials
{
	public class TutorialManagerDebugUI : MonoBehaviour
	{
		[SerializeField] TutorialManager m_manager;
		IList<Tutorial> tutorials;
		StringBuilder sb = new StringBuilder();
		[SerializeField] Text m_text;
		[SerializeField] bool m_hideNotRunning = false;

		/// <summary>
		/// Remembers the last shown play state, so the not-running message is written once on the
		/// change rather than every frame.
		/// </summary>
		bool playing = false;

		void Awake()
		{
			m_text.text = "Tutorial Manager not running";
			playing = false;
			//assigns to first object in scene if nothing is assigned
			if(m_manager == null)
			{
				// Falls back to the first TutorialManager found. If none exists, LateUpdate does
				// nothing and the text keeps its initial message.
				m_manager = FindObjectOfType<TutorialManager>();
			}
		}

		void LateUpdate()
		{
			if (m_manager == null)
			{
				return;
			}

			if(!m_manager.isPlaying)
			{
				//still needs to update to FALSE value
				if(playing)
				{
					m_text.text = "<color=#800000>Tutorial Manager not running</color>";
					playing = false;
				}
				return;
			}

			//still needs to update to TRUE value
			if(!playing)
			{
				playing = true;
			}

			sb.Clear();
			tutorials = m_manager.Tutorials;
			for (int i = 0; i < tutorials.Count; i++)
			{
				Tutorial tut = tutorials[i];
				if (tut.IsRunning)
				{
					sb.AppendLine(string.Format("<color=#008000>{0} [running]</color>", tut.Name));
					if (tut.TotalSteps > 0)
					{
						sb.AppendLine(string.Format("<color=#008000>- step {0}/{1}</color>", tut.CurrentStep + 1, tut.TotalSteps));
					}
					if (tut.TotalStates > 0)
					{
						sb.AppendLine(string.Format("<color=#008000>- state {0}/{1}</color>", tut.CurrentState + 1, tut.TotalStates));
					}
				}
				else if (tut.IsComplete && !m_hideNotRunning)
				{
					sb.AppendLine(string.Format("<color=#800000>{0} [complete]</color>", tut.Name));
				}
				else if(!m_hideNotRunning)
				{
					sb.AppendLine(string.Format("<color=#808080>{0}</color>", tut.Name));
				}
			}
			m_text.text = sb.ToString().Trim();
		}
	}
}
