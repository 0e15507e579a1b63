/*
 * A data strategy backed by PlayerPrefs that is always ready and needs no setup. Calls whose
 * static type is int, float or string resolve at compile time to the matching PlayerPrefs
 * overloads. Any other type goes to the generic methods, which log an error and store nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace WELRIVEX
{
	public class DataStrategyLocal : IDataStrategy
	{
		public DataStrategyLocal()
        {
        }

        public IEnumerator Initialize()
        {
            yield break;
        }

        public void Clean()
        {
            
        }

		public bool IsReady
		{
			get { return true; }
		}

		/// <summary>
		/// Returns default(T) and ignores defaultValue.
		/// </summary>
		public T Get<T>(string key, T defaultValue)
		{
			Debug.LogError("Data Strategy (local): Undefined Type being read!");
			return default(T);
		}

		public int Get(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public float Get(string key, float defaultValue)
		{
			return PlayerPrefs.GetFloat(key, defaultValue);
		}

		public string Get(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public void Set<T>(string key, T value)
		{
			Debug.LogError("Data Strategy (local): Undefined Type being written!");
		}

		public void Set(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public void Set(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}

		public void Set(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}
	}
}
