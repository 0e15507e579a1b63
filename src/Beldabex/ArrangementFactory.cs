/*
 * Builds a fresh ArrangementData from an ArrangementTypeEntry: a new GUID id, the type's variant
 * and timing, a speed-up rate, and no base or gift chosen. The timer is left unstarted, and a null
 * entry yields null.
 */
using UnityEngine;
using System;

namespace Beldabex
{
	public class ArrangementFactory
	{
		public ArrangementFactory() { }
		
		public ArrangementData Create( ArrangementTypeEntry arrangementType, int displayStandIndex, string defaultBaseId = null, string speedUpCurrency = "gems" )
		{
			if ( arrangementType == null )
			{
				return null;
			}
			
			ArrangementData arrangementData = new ArrangementData();
			arrangementData.id = System.Guid.NewGuid().ToString();
			arrangementData.typeId = arrangementType.ID;
			arrangementData.baseVariant = arrangementType.BaseVariant;
			arrangementData.prepTime = arrangementType.PrepTime;
			// The rate is the currency value of PrepTimeScore rounded up, spread over PrepTime;
			// for example, a value of 9.2 ceils to 10, and with PrepTime 5 the rate is 2.
			arrangementData.SetSpeedUpCostPerMinute( Mathf.Ceil( BeldabexResources.EconomyConverter.PointsToValue( speedUpCurrency, arrangementType.PrepTimeScore ) ) / ( (float) arrangementType.PrepTime ), speedUpCurrency );
			arrangementData.displayStandIndex = displayStandIndex;
			arrangementData.creationTime = default( DateTime );

			// defaultBaseId is set before baseId is cleared, so reading baseId returns the
			// default.
			arrangementData.defaultBaseId = defaultBaseId;
			arrangementData.baseId = null;
			arrangementData.giftId = null;

			return arrangementData;
		}
	}
}
