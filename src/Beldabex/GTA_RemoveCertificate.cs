/*
 * Tutorial action that removes the certificate with the id given at construction from the local
 * player; when there is no local player, Invoke does nothing.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_RemoveCertificate : ITutorialAction
    {
        private readonly string m_certificateId;

        private GTA_RemoveCertificate() { }

        public GTA_RemoveCertificate(string certificateId)
        {
            m_certificateId = certificateId;
        }

        public void Invoke()
        {
            if (Singleton<PlayerManager>.Instance.LocalPlayer != null)
            {
                Singleton<PlayerManager>.Instance.LocalPlayer.RemoveCertificate(m_certificateId);
            }
        }
    }
}
