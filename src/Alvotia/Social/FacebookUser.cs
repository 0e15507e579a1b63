using UnityEngine;

namespace Alvotia.Social
{
	/// <summary>
	/// Adds nothing to SocialUser, but gives Facebook-sourced users their own type; UserID is the
	/// Facebook user id.
	/// </summary>
	public class FacebookUser : SocialUser
	{
		// ------------------------------------------------------------
		// VARIABLES
		// ------------------------------------------------------------

		
		// ------------------------------------------------------------
		// PROPERTIES
		// ------------------------------------------------------------
		
		
		// ------------------------------------------------------------
		// PUBLIC METHODS
		// ------------------------------------------------------------
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Alvotia.Social.FacebookUser"/> class.
		/// </summary>
		/// <param name='userID'>
		/// User I.
		/// </param>
		public FacebookUser(string userID)
			: base(userID)
		{
		}
		
		// ------------------------------------------------------------
		// PRIVATE METHODS
		// ------------------------------------------------------------
	}
}
