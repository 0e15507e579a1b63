/*
 * Drives a menu that exists only in debug builds, with its open submenus held on a stack. Opening
 * a submenu hides the one on top and pushes the new one. Going back pops it and reveals the one
 * beneath. Closing all pops down to a null sentinel pushed in Start. The debug and back buttons
 * swap visibility depending on whether any submenu is open.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


namespace Alvotia.Debugging
{
	public class DebugMenu : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_debugMenu;

		[SerializeField]
		private Button m_debugBtn;

		[SerializeField]
		private Button m_backBtn;

		private Stack<GameObject> m_submenues = new Stack<GameObject>();


		private void Awake()
		{
			// Only show it on Debug builds.
			if (!Debug.isDebugBuild)
				Destroy(gameObject);
		}

		private void Start()
		{
			if(m_debugMenu != null) {
				// We setActive to see the toggle button, else we can't expand menu.
				gameObject.SetActive(Debug.isDebugBuild);

				// The null sentinel marks the root level. When Peek returns it, no submenu is
				// open, which OnBackSelected and OnCloseAllMenus test for.
				m_submenues.Push(null);
			}
		}

		public void OnOpenSelected(GameObject submenu)
		{
			GameObject submenuToClose = m_submenues.Peek();

			if(submenuToClose) {
				submenuToClose.SetActive(false);
			}

			submenu.SetActive(true);
			m_submenues.Push(submenu);

			m_debugBtn.gameObject.SetActive(false);
			m_backBtn.gameObject.SetActive(true);
		}

		public void OnBackSelected() 
		{
			GameObject submenuToClose = m_submenues.Peek();

			if(submenuToClose) {
				submenuToClose.SetActive(false);
			}

			m_submenues.Pop();

			// Peek again.
			GameObject submenu = m_submenues.Peek();
			if(submenu) {
				submenu.SetActive(true);
			}
			else {
				m_debugBtn.gameObject.SetActive(true);
				m_backBtn.gameObject.SetActive(false);
			}
		}

		public void OnCloseAllMenus() 
		{
			GameObject submenu = m_submenues.Peek();

			while (submenu != null)
			{
				submenu.SetActive(false);

				m_submenues.Pop();

				submenu = m_submenues.Peek();
			}

			m_debugBtn.gameObject.SetActive(true);
			m_backBtn.gameObject.SetActive(false);
		}
	}	
}
