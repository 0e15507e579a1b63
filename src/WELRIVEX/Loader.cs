/*
 * Abstract base whose subclasses implement Load, which takes an ILoadable<T> and returns a bool.
 */
using UnityEngine;

namespace WELRIVEX
{
	public abstract class Loader<T>
	{
		public abstract bool Load(ILoadable<T> loadable);
	}
}
