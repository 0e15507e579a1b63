/*
 * Stands in for saving and loading SocialData to and from JSON. Neither method reads or writes any
 * fields, and only a null SocialData makes a call fail.
 */
using SimpleJSON;

namespace Beldabex
{
    public class SocialDataSerializer
    {
        public SocialDataSerializer() { }

        public virtual bool SaveSocialData(ref JSONNode root, SocialData socialData)
        {
            bool success = false;

            do
            {
                // A null socialData breaks out of the do/while(false) with success still false.
                // Otherwise the method returns true without touching root.
                if(socialData == null)
                {
                    break;
                }

                success = true;
            } while (false);

            return success;
        }

        public virtual bool LoadSocialData(JSONNode root, ref SocialData socialData)
        {
            // Always reports success and leaves both root and socialData unchanged.
            return true;
        }
    }
}
