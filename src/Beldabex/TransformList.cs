/*
 * Serializable wrapper exposing a Unity-serialized Transform list read-only; FormerlySerializedAs
 * also loads data serialized under the name Values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Alvotia;

namespace Beldabex
{
    [System.Serializable]
	public class TransformList
	{
		[SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAsAttribute("Values")]
		private List< Transform > m_values;
		
		public IList< Transform > Values { get { return m_values.AsReadOnly(); } }
	}
}
