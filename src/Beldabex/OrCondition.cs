/*
 * Condition that is true when any condition in the public list evaluates true, stopping at the
 * first; an empty list gives false.
 */
using System.Collections.Generic;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
	public class OrCondition : ITutorialCondition
	{
		public List<ITutorialCondition> conditions = new List<ITutorialCondition>();
		
		public OrCondition() { }
		
		public bool Evaluate()
		{
			for(int i=0; i<conditions.Count; i++)
			{
				if(conditions[i].Evaluate())
				{
					return true;
				}
			}
			return false;
		}
	}
}
