/*
 * Tutorial action that, when invoked, grants the local player the certificate id fixed at
 * construction, passing null as the second argument; with no local player it does nothing.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_AddCertificate : ITutorialAction
    {
        private readonly string m_certificateId;

        private GTA_AddCertificate() { }

        public GTA_AddCertificate(string certificateId)
        {
            m_certificateId = certificateId;
        }

        public void Invoke()
        {
            if (Singleton<PlayerManager>.Instance.LocalPlayer != null)
            {
                Singleton<PlayerManager>.Instance.LocalPlayer.AddCertificate(m_certificateId, null);
            }
        }
    }
}
