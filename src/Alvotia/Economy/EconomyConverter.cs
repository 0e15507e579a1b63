using UnityEngine;
using System;
using System.Collections.Generic;
using Alvotia;


namespace Alvotia.Economy
{
	// Economy key for value to point conversions
	// Value to point conversion ratio
	// Value to value conversion

	public class EconomyConverter
	{
		// Value to point conversion ratio for each economy
		public readonly Dictionary<string, float> m_economyRatios = new Dictionary<string, float> ();

		// Overall manipulation ratio for thresholds. 
		// Example: Percent boosts and deductions at certain thresholds
		public readonly Dictionary<string, Dictionary<float, float> > m_manipulationRatios = new Dictionary<string, Dictionary<float, float> > ();

		/// <summary>
		/// Holds no state beyond the two dictionaries, so a fresh converter has no economies and no
		/// thresholds; every conversion then yields 0 and every manipulation ratio is 1.
		/// </summary>
		public EconomyConverter ()
		{
		}

		// Set the value to point conversion ratio along with the point to value conversion for each economy
		public void SetEconomyRatio (string economyKey, float valueToPointRatio)
		{
			// Only the empty string is rejected here; a null key would still reach the dictionary
			// indexer, which throws ArgumentNullException.
			if (economyKey == string.Empty) {

				throw new ArgumentException ("Economy key cannot be an empty string", "economyKey");
			}

			// Overwrites any earlier ratio for the same key, so the last call wins.
			m_economyRatios [economyKey] = valueToPointRatio;
		}

		// Returns the value to point conversion ratio. The point to value conversion ratio is the inverse of this
		// Returns 0 if no conversion ratio is found
		public float GetEconomyRatio (string economyKey)
		{
			float r = 0.0f;
			// TryGetValue leaves r at 0 when the key is missing, which is what makes unknown
			// economies convert to 0.
			m_economyRatios.TryGetValue (economyKey, out r);
	
			return r;
		}

		// Convert points to the indicated value
		public float PointsToValue (string economyKey, float points)
		{
			float ratio = GetEconomyRatio (economyKey);
			// Example: with a ratio of 2, 10 points become a value of 20.
			float value = points * ratio;
			return value;
		}

		// Convert value to points
		public float ValueToPoints (string economyKey, float value)
		{
			float ratio = GetEconomyRatio (economyKey);
			// Guarding on ratio > 0 turns an unknown key, or a zero or negative ratio, into 0
			// points instead of a division by zero or a sign flip. Example: a value of 20 at ratio
			// 2 gives 10 points.
			float points = ratio > 0.0f ? (value / ratio) : 0.0f;
			return points;
		}

		// Convert from one economy to another
		public float ValueToValue (string fromEconomyKey, float fromValue, string toEconomyKey)
		{
			// Goes through the shared points scale. Example: 20 at a "from" ratio of 2 is 10
			// points, and at a "to" ratio of 5 that becomes 50. Either key being unknown yields 0.
			float points = ValueToPoints (fromEconomyKey, fromValue);
			float toValue = PointsToValue (toEconomyKey, points);
			return toValue;
		}

		// Clears the economy ratio
		public void ClearEconomyRatios ()
		{
			m_economyRatios.Clear ();
		}

		// Set the manipulation ratio for a point threshold
		public void SetManipulationRatio (string thresholdsKey, float pointThreshold, float manipulationRatio)
		{
			Dictionary<float, float> thresholdRatios;
			m_manipulationRatios.TryGetValue (thresholdsKey, out thresholdRatios);
			
			// Creates the inner dictionary on first use of a key so the indexed write below cannot
			// fail on a missing entry.
			if (thresholdRatios == null) {
				m_manipulationRatios [thresholdsKey] = new Dictionary<float, float>();
			}

			// Setting the same threshold twice replaces its ratio rather than adding a second one.
			m_manipulationRatios [thresholdsKey] [pointThreshold] = manipulationRatio;
		}

		// Gets the threshold ratios
		public Dictionary<float, float> GetThresholdRatios (string ratioKey)
		{
			Dictionary<float, float> thresholdRatio = null;

			if(m_manipulationRatios != null)
			{
				m_manipulationRatios.TryGetValue (ratioKey, out thresholdRatio);
			}

			// Returns null, not an empty dictionary, when the key is unknown; the overload below
			// treats null as "no manipulation".
			return thresholdRatio;
		}

		// Returns the manipulation ratio for a certain point threshold
		// Applies the ratio set for the highest applicable threshold
		public float GetManipulationRatio (string thresholdsKey, float points)
		{
			Dictionary<float, float> thresholdRatio = GetThresholdRatios(thresholdsKey);
			return GetManipulationRatio(thresholdRatio, points);
		}

		// Returns the manipulation ratio for a certain point threshold
		// Applies the ratio set for the highest applicable threshold
		public float GetManipulationRatio (Dictionary<float, float> thresholdRatios, float points)
		{
			// Apply the ratio set for the highest threshold that matches
			float ratio = 1.0f;

			if (thresholdRatios != null) {
				// Apply highest threshold that applies
				float[] thresholds = new float[thresholdRatios.Keys.Count];
				thresholdRatios.Keys.CopyTo (thresholds, 0);
				// Dictionary keys have no guaranteed order, so they are sorted ascending; the loop
				// and its early break depend on that order.
				Array.Sort (thresholds);
				
				for (int i = 0; i < thresholds.Length; i++) {
					float threshold = thresholds [i];
					
					// Thresholds are inclusive. Example: thresholds {0:1, 100:1.1, 500:1.25} give
					// 1.1 for 100 and for 499 points, and 1.25 for 500 points.
					if (points >= threshold) {
						ratio = thresholdRatios [threshold];
					} else {
						// Optimization: Stop since we are iterating the thresholds in increasing order
						break;
					}
				}
			}

			// Stays 1 when there are no thresholds or the points fall below the lowest threshold,
			// leaving the points unchanged.
			return ratio;
		}

		// Manipulate calculated point value. 
		public float ManipulatePoints (string thresholdsKey, float points)
		{
			float ratio = GetManipulationRatio (thresholdsKey, points);
			// Example: 600 points with a matching ratio of 1.25 become 750.
			float manipulatedPoints = points * ratio;
			return manipulatedPoints;
		}
	}
}
