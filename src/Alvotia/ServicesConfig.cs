using Alvotia.Parsing;
using System.Collections.Generic;

using SimpleJSON;

namespace Alvotia
{
	/// <summary>
	/// Services config.
	/// 
	/// This is a basic container for handling config files for communicating with an API.
	/// </summary>
	public class ServicesConfig
	{
		private bool m_deprecatedFlag = false;
		private string m_productionRoot = string.Empty;
		private string m_developementRoot = string.Empty;
		private Dictionary<string, string> m_urlLookUp = null;

		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="ServicesConfig"/> class.
		/// </summary>
		private ServicesConfig(){}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServicesConfig"/> class.
		/// </summary>
		/// <param name='deprecated'>
		/// Deprecated.
		/// </param>
		/// <param name='prodRoot'>
		/// Prod root.
		/// </param>
		/// <param name='devRoot'>
		/// Dev root.
		/// </param>
		public ServicesConfig(bool deprecated, string prodRoot, string devRoot)
		{
			m_deprecatedFlag = deprecated;
			m_developementRoot = devRoot;
			m_productionRoot = prodRoot;
		}

		#endregion
		#region Properties

		public bool Deprecated {
			get {
				return m_deprecatedFlag;
			}
		}

		public string Root
		{
			get {
				// Debug (development) builds always resolve to the staging root, release builds to
				// the production root, so one config serves both.
				return UnityEngine.Debug.isDebugBuild ? m_developementRoot : m_productionRoot;
			}
		}

		#endregion
		#region API

		/// <summary>
		/// Gets the URL.
		/// </summary>
		/// <returns>
		/// The URL.
		/// </returns>
		/// <param name='key'>
		/// Key.
		/// </param>
		public string GetURL(string key)
		{
			// Unknown keys, or a config with no URLs added yet, return an empty string rather than
			// throwing.
			if(m_urlLookUp != null && m_urlLookUp.ContainsKey(key) == true)
			{
				return Root + m_urlLookUp[key];
			}

			return string.Empty;
		}

		/// <summary>
		/// Adds the URL.
		/// </summary>
		/// <param name='key'>
		/// Key.
		/// </param>
		/// <param name='url'>
		/// URL.
		/// </param>
		public void AddURL(string key, string url)
		{
			// The lookup is created lazily on the first add, which is why GetURL has to check it
			// for null.
			if(m_urlLookUp == null)
			{
				m_urlLookUp = new Dictionary<string, string>();
			}

			// A duplicate key overwrites the earlier URL instead of throwing as Dictionary.Add
			// would.
			if(m_urlLookUp.ContainsKey(key) == true)
			{
				m_urlLookUp[key] = url;
			}
			else
			{
				m_urlLookUp.Add(key, url);
			}
		}

		#endregion
	}
}
