/*
 * A social network user: id, name, and profile image or its URL.
 */
using UnityEngine;

namespace Alvotia.Social
{
	public interface ISocialUser
	{
		string UserID { get; }
		string Name { get; set; }
		Texture2D ProfileImage { get; set; }
		string ProfileImageURL { get; set; }
	}
}
