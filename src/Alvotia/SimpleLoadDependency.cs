/*
 * Runs a list of child preload dependencies one after another and reports progress as finished
 * children over a total. TryAddDependency adds children without duplicates. RunDependency_cr sets
 * Max to the child count, yields each child's coroutine in order, and increments Index after each
 * one finishes. GetProgressPercentage returns 0 unless a run is in progress.
 */
using System.Collections;
using System.Collections.Generic;

namespace Alvotia
{
    public class SimpleLoadDependency : IPreloadDependency
    {
        public int Priority {get; set;}

        public int Index{get; private set;}
        public int Max{get; private set;}

        protected bool m_dependenciesRunning = false;
        
        public delegate void DependencyLoadResults(bool success, System.Exception[] exceptions);
        
        private List<IPreloadDependency> m_dependencies = new List<IPreloadDependency>();

		public bool TryAddDependency(IPreloadDependency dependency)
		{
			// A duplicate reference is refused and false is returned.
			if (m_dependencies.Contains(dependency) == false)
			{
			    m_dependencies.Add(dependency);
			    return true;
			}
			return false;
		}
		
        public float GetProgressPercentage()
        {
            if (m_dependenciesRunning == false)
            {
                return 0.0f;
            }

            int totalIndexes = this.Max;

            if(m_dependencies != null && m_dependencies.Count > 0)
            {
                foreach(IPreloadDependency dependency in m_dependencies)
                {
                    // Each child's value is truncated to int before adding: a child at 0.6 adds 0.
                    // With Max 4, Index 2 and no child at 1, the result is 2 / 4 = 0.5.
                    totalIndexes += (int)dependency.GetProgressPercentage();
                }
            }

            // When the total is zero, a nonzero Index reports 1.
            if(totalIndexes > 0)
            {
                return ((float)this.Index / totalIndexes);
            }
            else if(this.Index > 0)
            {
                return 1.0f;
            }
            else
            {
                return 0.0f;
            }
        }

        public virtual IEnumerator RunDependency_cr()
        {
            m_dependenciesRunning = true;
            if(m_dependencies != null && m_dependencies.Count > 0)
            {
                // Max is set at the start of each run; Index is only incremented in this method
                // and not reset.
                int remainingDepencyCount = this.Max = m_dependencies.Count;
                int count = remainingDepencyCount;
                for(int i = 0; i < count; i++)
                {
                    // Yielding the child's IEnumerator runs it to completion before Index
                    // advances.
                    yield return m_dependencies[i].RunDependency_cr();
                    this.Index++;
                    remainingDepencyCount--;
                }
            }
            // Progress reads fall back to 0 once this is false.
            m_dependenciesRunning = false;
        }
    }
}
