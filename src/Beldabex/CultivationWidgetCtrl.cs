/*
 * Shows the cultivation widget while an entity is selected and removes it on deselection. Show
 * instantiates the prototype only when no view is held, parents it to the shared widget canvas and
 * caches its RectTransform. Hide destroys the view's GameObject, which Unity then treats as null,
 * so IsShowing turns false and a later Show builds a fresh copy.
 */
using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// This class controls the cultivation widget
	/// </summary>
	public class CultivationWidgetCtrl : MonoBehaviour
	{
		#region INSPECTOR VARIABLES
		[SerializeField]
		private GameObject m_cultivationWidgetPrototype;
		#endregion
		#region CLASS VARIABLES
		protected RectTransform m_rectTransform;

		/// <summary>
		/// The view that the controller will control.
		/// </summary>
		protected CultivationWidgetView m_view;
		#endregion

		/// <summary>
		/// Unity's equality makes a destroyed view compare equal to null, so this turns false only
		/// once Destroy from Hide has taken effect at the end of the frame.
		/// </summary>
		public bool IsShowing { get { return m_view != null; } }
		public CultivationWidgetView View { get { return m_view; } }

		#region PUBLIC CLASS FUNCTIONS

		protected virtual void Start()
		{
		}

		protected virtual void LateUpdate()
		{
		}

		protected virtual void OnDestroy()
		{
		}
		#endregion

		#region CLASS FUNCTIONS
        
		/// <summary>
		/// Shows the widget.
		/// </summary>
		protected virtual void Show()
		{
			if(m_view == null){
                // Only reached when no view exists, so repeated selections reuse one view instead
                // of stacking copies.
                GameObject obj = GameObject.Instantiate(m_cultivationWidgetPrototype, Vector3.zero, Quaternion.identity) as GameObject;
				m_view = obj.GetComponent<CultivationWidgetView>();
			}

			if (m_view != null){
			    // Runs on every Show, including when the view is reused.
			    GlobalWidgetPositionSystem.Instance.AddToCanvas(m_view.transform);
				m_rectTransform = m_view.GetComponent<RectTransform>();
			}
		}

		/// <summary>
		/// Hides the widget.
		/// </summary>
		protected virtual void Hide(){
			if (m_view != null) {
				GameObject.Destroy(m_view.gameObject);
			}
		}

        protected virtual void Sort()
		{

        }
		#endregion

		#region EVENT HANDLERS
		public virtual void OnEntitySelected(Transform mapEditable)
		{
			Show();
		}

		public virtual void OnEntityDeselected(Transform mapEditable)
		{
			Hide();
		}

		public virtual void OnCellExited(FanWidgetSelectable selectable)
		{
			// Removes the whole exited selectable object, not just its component.
			GameObject.Destroy(selectable.gameObject);
		}

		public virtual void OnItemDropped(FanWidgetSelectable selectable)
		{
			
		}

		public virtual void OnItemPickedUp(FanWidgetSelectable selectable){

		}
		#endregion
	}
}
