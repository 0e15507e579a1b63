/*
 * Computes an HMAC-SHA256 of the UTF-8 text, keyed by the UTF-8 key, and returns it as 64
 * lowercase hex characters.
 */
using System.Text;
using System.Security.Cryptography;
using System.Linq;

namespace Alvotia.RestfulService
{

	public class Crypto 
	{
		public static string SHA256(string text, string key) 
		{
			byte[] shaKey = Encoding.UTF8.GetBytes(key);
			HMACSHA256 hashMe = new HMACSHA256(shaKey);
		
			byte[] bytes = hashMe.ComputeHash(Encoding.UTF8.GetBytes(text));

			return bytes.Select(x => string.Format("{0:x2}", x)).Aggregate((x, xs) => x + xs);
		}
	}

}
