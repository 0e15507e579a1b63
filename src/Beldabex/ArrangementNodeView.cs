/*
 * A drop target that also forwards pointer clicks to the OnClicked callback, passing itself. Its
 * drag overrides run the base behaviour first and then drop any tooltip it holds.
 */
using UnityEngine;
using System;
using Alvotia;
using UnityEngine.EventSystems;

using Alvotia.Ads;
using Alvotia.EventDispatcher;

namespace Beldabex
{
    public class ArrangementNodeView : ArrangementDropTarget, IPointerClickHandler
    {
        [SerializeField]
		private string m_tooltipResourceName = "ToolTipText_Missing";
        private ToolTipData overdrawnTooltipData;

		public Action<ArrangementNodeView> OnClicked;

		private ToolTip overdrawnTooltip;

 		public override void OnDragExited(Draggable draggable)
        {
            base.OnDragExited(draggable);
            
            ReleaseTooltip();
        }

        public override void OnDropped(Draggable draggable)
        {
            base.OnDropped(draggable);

            ReleaseTooltip();
        }

        public override void OnPickedUp(Draggable draggable)
        {
            base.OnPickedUp(draggable);

            CreateTooltip();
        }

		public void OnPointerClick(PointerEventData pointerEventData)
		{
			// The null check lets the view work with no click listener attached.
			if(OnClicked != null)
			{
				OnClicked(this);
			}
		}
        
        /// <summary>
        /// Only releases a tooltip that is already held and assigns no new one, so picking up a
        /// draggable just clears any earlier tooltip.
        /// </summary>
        private void CreateTooltip()
        {
            if(overdrawnTooltip != null)
            {
                ReleaseTooltip();
            }
        }

        /// <summary>
        /// Unsubscribes from the tooltip manager before hiding and nulling the tooltip. Clearing
        /// the field makes later calls do nothing.
        /// </summary>
        private void ReleaseTooltip()
        {
            if(overdrawnTooltip != null)
            {
                ToolTipManager.Instance.OnTooltipRequested -= handleTooltipTaken;
                overdrawnTooltip.Hide();
                overdrawnTooltip = null;
            }
        }

        /// <summary>
        /// Runs when the tooltip manager raises a tooltip request, so this node lets go of its own
        /// tooltip.
        /// </summary>
        private void handleTooltipTaken(ToolTip toolTip)
        {
            ReleaseTooltip();
        }
    }
}
