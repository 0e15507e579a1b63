/*
 * Shows and hides a shop panel by switching its GameObject on and off, and gives controllers
 * access to its infinite scroller.
 */
using Alvotia;
using UnityEngine;
using WELRIVEX;

namespace Beldabex {
	public class SubshopView : MonoBehaviour {

		[SerializeField]
		private InfiniteScrollManager m_scroller;

		public InfiniteScrollManager Scroller { get {return m_scroller;} }

		public virtual void Show() {
			gameObject.SetActive(true);
		}

		public virtual void Hide() {
			gameObject.SetActive(false);
		}
	}
}
