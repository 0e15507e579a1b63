/*
 * Holds the social feature settings, which are set once through the full constructor and can only
 * be read afterwards. SocialConfigLoader builds it from JSON, and ShareImageDialog reads the share
 * text from it.
 */
namespace Beldabex
{
    public class SocialConfig
    {
        /// <summary>
        /// The private parameterless constructor means callers must pass every value.
        /// </summary>
        private SocialConfig() { }

        public SocialConfig(bool visitation, bool facebookLogin, bool facebookSharing, string fbInviteLink, string fbInviteImage, string shareSubject, string shareBody, int picRefreshTime)
        {
            m_visitation = visitation;
            m_facebookLogin = facebookLogin;
            m_facebookSharing = facebookSharing;
            m_facebookInviteLink = fbInviteLink;
            m_facebookInviteImage = fbInviteImage;
            m_shareSubject = shareSubject;
            m_shareBody = shareBody;
            m_picRefreshTime = picRefreshTime;
        }

        public bool Visitation{ get{ return m_visitation; } }

        public bool FacebookLogin { get{ return m_facebookLogin; } }

        /// <summary>
        /// Sharing reports enabled only when login is enabled too. For example, login false with
        /// sharing true reads as false.
        /// </summary>
        public bool FacebookSharing { get{ return m_facebookLogin && m_facebookSharing; } }

        public string FacebookInviteLink { get { return m_facebookInviteLink; } }

        public string FacebookInviteImage { get { return m_facebookInviteImage; } }

        public string ShareSubject { get { return m_shareSubject; } }

        public string ShareBody { get { return m_shareBody; } }

        public int PicRefreshTime { get { return m_picRefreshTime; } }

        private bool m_visitation;
        private bool m_facebookLogin;
        private bool m_facebookSharing;
        private string m_facebookInviteLink;
        private string m_facebookInviteImage;
        private string m_shareSubject;
        private string m_shareBody;
        private int m_picRefreshTime;
    }
}
