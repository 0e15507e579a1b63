/*
 * Declares a key/value store that is prepared through an IEnumerator Initialize, read through
 * typed Get calls that each take a fallback value, and written through matching Set calls.
 */
using System.Collections;

namespace WELRIVEX
{
	/// <summary>
	/// Where key/value data is kept (see DataStrategyLocal).
	/// </summary>
	public interface IDataStrategy
	{
		IEnumerator Initialize();

		void Clean();

		bool IsReady { get; }

		T Get<T>(string key, T defaultValue);
		int Get(string key, int defaultValue);
		float Get(string key, float defaultValue);
		string Get(string key, string defaultValue);

		void Set<T>(string key, T value);
		void Set(string key, int value);
		void Set(string key, float value);
		void Set(string key, string value);
	}
}
