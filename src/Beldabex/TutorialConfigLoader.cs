/*
 * Builds a TutorialConfig from JSON text using SimpleJSON. The top-level object supplies the
 * current version and url, and an optional "previous" array supplies older versions, each of which
 * becomes a PreviousTutorialVersion. Each key is looked up in a list of the node's keys before it
 * is read, so absent keys fall back to defaults.
 */
using System.Collections.Generic;
using SimpleJSON;

using Alvotia.Parsing;

namespace Beldabex
{
    public class TutorialConfigLoader
    {
        private const string        k_version   = "ver";
        private const string        k_url       = "url";
        private const string        k_previous  = "previous";

        private const string        k_deprecated= "deprecated";
        private const string        k_upgrade   = "upgrade";

        private const string        k_complete  = "complete";
        private const string        k_bypass    = "bypass";

        public TutorialConfig       CreateConfigFromJSON( string json)
        {
            JSONNode dict = JSON.Parse( json);
            
            // Input that parses to null gives a null config instead.
            if( dict == null)
                return null;

            List<string> kl         = new List<string>( dict.Keys);
            // A missing "ver" gives version 0, and a missing "url" gives an empty string.
            int version             = (kl.Contains(k_version) ? dict[k_version].AsInt : 0);
            string url              = (kl.Contains(k_url) ? JsonUtil.ValidateString((string) dict[k_url], string.Empty) : string.Empty);
            
            if( kl.Contains(k_previous))
            {
                JSONArray pa        = dict[k_previous].AsArray;
                List<string> pl     = new List<string>();
                PreviousTutorialVersion[]   prev = new PreviousTutorialVersion[ pa.Count];

                for( int i = 0; i < pa.Count; i++)
                {
                    JSONNode pn     = pa[i];
                    // The key list is reused for every entry, so it is cleared first to keep one
                    // entry's keys from counting for the next.
                    pl.Clear();
                    pl.AddRange( pn.Keys);

                    int pnVersion             = (pl.Contains(k_version) ? pn[k_version].AsInt : 0);
                    string pnUrl              = (pl.Contains(k_url) ? JsonUtil.ValidateString((string) pn[k_url], string.Empty) : string.Empty);
                   
                    // The presence of "deprecated" selects the full constructor even when its
                    // value is false. Without that key, the entry gets the short form, with
                    // deprecated false and upgrade -1.
                    if( pl.Contains(k_deprecated))
                    {
                        bool d              = pn[k_deprecated].AsBool;
                        // A missing "upgrade" defaults to the next version, so an entry with ver 2
                        // upgrades to 3.
                        int pnUpgrade       = (pl.Contains(k_upgrade) ? pn[k_upgrade].AsInt : pnVersion + 1);

                        // A missing "complete" or "bypass" array becomes an empty string array,
                        // never null.
                        JSONArray pnmaCompl = (pl.Contains(k_complete) ? pn[k_complete].AsArray : null);
                        string[] sai2Complete= new string[pnmaCompl != null ? pnmaCompl.Count : 0];
                        
                        for( int j = 0; j < sai2Complete.Length; j++)
                            sai2Complete[j] = JsonUtil.ValidateString( pnmaCompl[j], string.Empty);

                        JSONArray pnmaBypass= (pl.Contains(k_bypass) ? pn[k_bypass].AsArray : null);
                        string[] sai2Bypass = new string[pnmaBypass != null ? pnmaBypass.Count : 0];
                        
                        for( int j = 0; j < sai2Bypass.Length; j++)
                            sai2Bypass[j] = JsonUtil.ValidateString( pnmaBypass[j], string.Empty);

                        prev[i]             = new PreviousTutorialVersion( pnVersion, pnUrl,  d, pnUpgrade, sai2Complete, sai2Bypass);
                    }
                    else
                        prev[i]             = new PreviousTutorialVersion( pnVersion, pnUrl);
                }

                // Any parsed object yields a non-null current version, even if that is version 0
                // with an empty url.
                return new TutorialConfig( new TutorialVersion( version, url), prev);
            }

            // Without "previous", the config still gets an empty, non-null list of previous
            // versions.
            return new TutorialConfig( new TutorialVersion( version, url), new PreviousTutorialVersion[0]);
        }
    }
}
