using UnityEngine;
using UnityEngine.EventSystems;

namespace Alvotia.UserInterface {
	public class DragCorrector : MonoBehaviour {
		public int m_dragThreshold;
		
		public int m_baseThreshold = 75;
		public int m_baseDotsPerInch = 210;

		void OnEnable () {
			// The threshold scales with screen density. At 420 dpi the 75 base becomes 75 * 420 /
			// 210 = 150 pixels. If Screen.dpi is 0, the threshold is 0.
			m_dragThreshold = m_baseThreshold * ((int)Screen.dpi) / m_baseDotsPerInch;
			var eventSys = GetComponent<EventSystem>();
			// Only an EventSystem on this same GameObject is updated.
			if(eventSys) { // If eventSys is attached to the original gameObject, enter this if
				eventSys.pixelDragThreshold = m_dragThreshold;
			}
		}
	}
}
