using UnityEngine;

namespace Alvotia.Social
{
	/// <summary>
	/// Runtime social user.
	/// </summary>
	public class SocialUser : ISocialUser
	{
		// ------------------------------------------------------------
		// VARIABLES
		// ------------------------------------------------------------
		
		private string m_profileImageURL;
		
		// ------------------------------------------------------------
		// PROPERTIES
		// ------------------------------------------------------------

		public string UserID
		{
			get; private set;
		}
		public string Name
		{
			get; set;
		}
		public Texture2D ProfileImage
		{
			get; set;
		}
		public string ProfileImageURL
		{
			get {
				return m_profileImageURL;
			}
			set {
				// Setting the same URL again is a no-op, so an already loaded image is kept.
				if(m_profileImageURL == value)
				{
					return;
				}
				m_profileImageURL = value;
				// A changed URL drops the old image so that a stale picture is not shown for the
				// new address.
				ProfileImage = null;
			}
		}

		// ------------------------------------------------------------
		// PUBLIC METHODS
		// ------------------------------------------------------------
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SocialUser"/> class.
		/// </summary>
		private SocialUser()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="SocialUser"/> class.
		/// </summary>
		/// <param name='userID'>
		/// User I.
		/// </param>
		public SocialUser(string userID)
		{
			UserID = userID;
		}
		
		// ------------------------------------------------------------
		// PRIVATE METHODS
		// ------------------------------------------------------------
	}
}
