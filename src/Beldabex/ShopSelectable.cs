/*
 * Extends Selectable with press feedback: a press grows the item toward a maximum scale and plays
 * a sound, and a release shrinks it back. Both also send Create or Destroy to an optional
 * listener. OnToolTipAction installs a listener that asks ToolTipManager for a tooltip on Create
 * and hides it on Destroy. The tooltip is set up in SetUpToolTip when the manager hands it over.
 * Stationary items neither drag nor scale.
 */
using System;
using UnityEngine;
using Alvotia;
using Alvotia.Audio;

using TouchScript;
using TouchScript.Gestures;

namespace Beldabex
{
	public class ShopSelectable : Selectable
	{
		public enum 			ToolTipAction
		{
			Undefined				= -1,
			Create					,
			Destroy					,
		}

		public delegate void	ItemSold ( string id, int index, int amount, int sellValue  );

		public event ItemSold	ItemAmountSoldEvent;

		protected Action<ToolTipAction>		m_listener		= null;

		private const	float	k_scalingPCT			= 0.05f;

		private ITouchManager	m_manager				= null;
		private bool	scaling							=	false;

		[SerializeField]
		private float 	m_scaleMax						= 0;

		private MinMax	m_scaleRange;

		[SerializeField]
		[Header("Sfx Players")]
		private SfxPlayer		m_onSelectedSfx			= null;

		public bool 	Stationary							{ get; set; }
		public GameObject Icon								{ get; set; }
		public ToolTip	Tooltip								{ get; protected set; }	

		private ToolTipData					m_data			= null;
		private ToolTipAction				m_lastAction	= ToolTipAction.Undefined;

		protected 	override 	void 	Start()
		{
			base.Start ();

			// The range starts at the current x scale, and m_scaleMax is a multiplier: a start of
			// 1 with m_scaleMax 1.2 gives a range of 1 to 1.2.
			m_scaleRange.min		= transform.localScale.x;
			m_scaleRange.max		= m_scaleRange.min * m_scaleMax;
		}

		protected 	override 	void 	Update()
		{
			base.Update ();
			
			if( !Stationary )
			{
				if( scaling )
				{
					// Scale moves by 0.05 per frame on all axes, so going from 1 to 1.2 takes
					// about four frames and then snaps to the limit; the speed depends on frame
					// rate.
					if( transform.localScale.x < m_scaleRange.max )
						transform.localScale += ( Vector3.one * k_scalingPCT );
					else
						transform.localScale = ( Vector3.one * m_scaleRange.max );
				}
				
				if( !scaling )
				{
					if( transform.localScale.x > m_scaleRange.min )
						transform.localScale -= ( Vector3.one * k_scalingPCT );
					else
						transform.localScale = ( Vector3.one * m_scaleRange.min );
				}
			}
		}

		public override 		void	OnDisable()
		{
			base.OnDisable();

			scaling					= false;
			// The scale is reset at once so a re-enabled item does not start enlarged.
			transform.localScale	= ( Vector3.one * m_scaleRange.min );
		}

		protected	override	void	OnDrag(object sender, EventArgs e)
		{
			if( !Stationary )
				base.OnDrag( sender, e );
		}

		protected 	override 	void 	OnRelease(object sender, EventArgs e)
		{
			// The listener hears Destroy before the base class handles the drop.
			if( m_listener != null )
			{
				m_listener(ToolTipAction.Destroy);
			}

			base.OnRelease(sender, e);

			scaling					= false;
		}

		protected 	override 	void 	OnPress(object sender, EventArgs e)
		{
			if( m_listener != null )
			{
				m_listener(ToolTipAction.Create);
			}
			
			base.OnPress(sender, e);

			scaling					= true;

			if( m_onSelectedSfx != null )
				m_onSelectedSfx.PlaySfx();
		}

		public void	SetListener(Action<ToolTipAction> listener)
		{
			m_listener 				= listener;
		}
	
		private void	SetUpToolTip(ToolTip tooltip)
		{
			if( tooltip != null ) 
			{				
				Tooltip 			= tooltip;

				// The last action is read when the tooltip arrives, so a release that came first
				// hides it instead of showing it.
				if( m_lastAction == ToolTipAction.Destroy )
				{
					tooltip.Hide();
				}
				else 
				{	
					tooltip.Clear();
					tooltip.Configure(transform as RectTransform, m_data, true);
					tooltip.Show();
				}
			}
		}

		public void OnToolTipAction(ToolTipData data, string toolTipId = "tooltip_text" )
		{
			m_data						= data;
        	
			// This replaces any listener set before; the lambda records each action so
			// SetUpToolTip can check it.
			SetListener ( retVal =>
			{
				m_lastAction			= retVal;

				switch (retVal)
				{
					case ToolTipAction.Create:
						var request			= new TooltipRequest( SetUpToolTip );
						ToolTipManager.Instance.RequestTooltip(toolTipId, request);
						break;
					case ToolTipAction.Destroy:
						if( Tooltip != null )
						{
							Tooltip.Hide();
						}
						break;
				}
			});
		}

		public void	SetSellOption(SellItem info, bool canSell)
		{
		}
	}
}
