/*
 * Runs a coroutine on a caller's behalf; Store does it with StartCoroutine.
 */
using System.Collections;

namespace Alvotia.Store
{
	public interface ICoroutineRunner
	{
		void RunCoroutine(IEnumerator coroutine);
	}
}
