/*
 * Holds versioned tutorial settings: a current version plus older versions, each of which can
 * carry a deprecation flag, an upgrade target and two string lists. All fields are readonly, and
 * the constructors copy incoming arrays into new ones, so later edits to the caller's arrays do
 * not reach the config. GetTutorialVersion finds an entry by its version number, and GetURL
 * returns that entry's url.
 */
using System.Collections.Generic;

namespace Beldabex
{
    public class TutorialVersion
    {
        public readonly int     m_version = 0;
        public readonly string  m_url;

        /// <summary>
        /// Leaves m_version at 0 and m_url null, and only derived classes can call it.
        /// </summary>
        protected TutorialVersion() { }
        
        public TutorialVersion(int version, string url)
        {
            m_version   = version;
            m_url       = url;
        }
    }

    public class PreviousTutorialVersion : TutorialVersion
    {
        public readonly bool    m_deprecated = false;
        public readonly int     m_upgradeVersion = -1;
        public readonly string[] m_complete = null;
        public readonly string[] m_bypass = null;

        protected PreviousTutorialVersion() { }
            
        /// <summary>
        /// Short form: not deprecated, upgrade target -1, and empty rather than null lists.
        /// </summary>
        public PreviousTutorialVersion(int version, string url) : base( version, url)
        {
            m_deprecated    = false;
            m_upgradeVersion= -1;

            m_complete      = new string[0];
            m_bypass        = new string[0];
        }

        public PreviousTutorialVersion(int version, string url, bool deprecated, int upgradeVersion) : base(version, url)
        {
            m_deprecated    = deprecated;
            m_upgradeVersion= upgradeVersion;
            
            m_complete      = new string[0];
            m_bypass        = new string[0];
        }

        /// <summary>
        /// Both arrays must be non-null, because their Length is read before copying.
        /// </summary>
        public PreviousTutorialVersion(int version, string url, bool deprecated, int upgradeVersion, string[] complete, string[] bypass) : base(version, url)
        {
            m_deprecated    = deprecated;
            m_upgradeVersion= upgradeVersion;
            
            m_complete      = new string[complete.Length];
            complete.CopyTo( m_complete, 0);

            m_bypass        = new string[bypass.Length];
            bypass.CopyTo( m_bypass, 0);
        }
    }

    public class TutorialConfig
    {
        public const string TUTORIAL_VERSION_KEY = "tutorial_version";

        public readonly TutorialVersion             m_currentVersion;
        public readonly PreviousTutorialVersion[]   m_previousVersions;

        /// <summary>
        /// An empty config has no current version and no previous entries, so every lookup returns
        /// null.
        /// </summary>
        public TutorialConfig()
        {
            m_currentVersion    = null;
            m_previousVersions  = new PreviousTutorialVersion[0];
        }

        public TutorialConfig( TutorialVersion currentVersion, PreviousTutorialVersion[] previousVersions)
        {
            m_currentVersion    = currentVersion;
            // previousVersions must be non-null, because its Length is read here.
            m_previousVersions  = new PreviousTutorialVersion[previousVersions.Length];

            previousVersions.CopyTo( m_previousVersions, 0);
        }

        public TutorialVersion          GetTutorialVersion(int version)
        {
            // The current version is checked first, so it wins over a previous entry with the same
            // number, and among previous entries the earliest match wins. For example, with
            // current 3 and previous versions 2 and 1, a request for 2 returns the first previous
            // entry, while a request for 5 returns null.
            if( m_currentVersion != null && m_currentVersion.m_version == version)
                return m_currentVersion;

            for( int i = 0; i < m_previousVersions.Length; i++)
                if( m_previousVersions[i].m_version == version)
                    return m_previousVersions[i];
            
            return null;
        }

        public string                   GetURL( int version)
        {
            TutorialVersion ver = GetTutorialVersion( version);

            // An unknown version gives null, not an empty string.
            return( ver != null ? ver.m_url : null);
        }
    }
}
