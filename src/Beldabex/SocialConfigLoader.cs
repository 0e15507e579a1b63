/*
 * Builds a SocialConfig from a JSON object whose keys each map to one setting. Each value starts
 * at a default, and a matching key overrides it. Missing keys keep their defaults, unknown keys
 * are ignored, and input that does not parse to an object produces an all-default config.
 */
using Alvotia.Parsing;
using System.Collections.Generic;

namespace Beldabex
{
    public class SocialConfigLoader
    {
        private const string k_visitation = "visitation";
        private const string k_facebookLogin = "facebook_login";
        private const string k_facebookSharing = "facebook_sharing";
        private const string k_facebookInviteLink = "facebook_invite_link";
        private const string k_facebookInviteImage = "facebook_invite_image";
        private const string k_shareSubject = "share_subject";
        private const string k_shareBody = "share_body";
        private const string k_picRefresh = "pic_refresh";

        public SocialConfig CreateConfigFromJSON(string json)
        {
            // The defaults are:
            // Visitation = false
            // Facebook login = true
            // Facebook sharing = true
            // Everything else is blank
            bool visitation = false;
            bool facebookLogin = true;
            bool facebookSharing = true;
            string fbInviteLink = string.Empty;
            string fbInviteImage = string.Empty;
            string shareSubject = string.Empty;
            string shareBody = string.Empty;
            int picRefreshTime = 0;

            // When the parse yields null, the guard below skips straight to building the defaults.
            var dataDict = SimpleJSON.JSON.Parse(json);

            if(dataDict != null)
            { 
                // The keys are copied into a list before the loop, so iteration runs over a
                // separate list rather than over the node's own key collection.
                var keys = new List<string>(dataDict.Keys);
                
                foreach(var key in keys)
                {
                    switch (key)
                    {
                        // Each case overwrites one local, so if a key appears more than once, the
                        // value read last wins.
                        case k_visitation:
                            visitation = dataDict[key].AsBool;
                            break;
                        case k_facebookLogin:
                            facebookLogin = dataDict[key].AsBool;
                            break;
                        case k_facebookSharing:
                            facebookSharing = dataDict[key].AsBool;
                            break;
                        case k_facebookInviteLink:
                            // The string settings go through JsonUtil.ValidateString with
                            // string.Empty as the fallback, which keeps them on the same empty
                            // default as when the key is missing.
                            fbInviteLink = JsonUtil.ValidateString(dataDict[key], string.Empty);
                            break;
                        case k_facebookInviteImage:
                            fbInviteImage = JsonUtil.ValidateString(dataDict[key], string.Empty);
                            break;
                        case k_shareSubject:
                            shareSubject = JsonUtil.ValidateString(dataDict[key], string.Empty);
                            break;
                        case k_shareBody:
                            shareBody = JsonUtil.ValidateString(dataDict[key], string.Empty);
                            break;
                        case k_picRefresh:
                            // For example, {"facebook_login": false, "pic_refresh": 30} gives
                            // picRefreshTime 30 and leaves facebookSharing true. The config's
                            // FacebookSharing property still reports false, because login is off.
                            picRefreshTime = dataDict[key].AsInt;
                            break;
                    }
                }
            }

            return new SocialConfig(visitation, facebookLogin, facebookSharing, fbInviteLink, fbInviteImage, shareSubject, shareBody, picRefreshTime);
        }
    }
}
