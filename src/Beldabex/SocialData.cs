using System;

namespace Beldabex
{
    /// <summary>
    /// Holds no saved state at present.
    /// </summary>
    public class SocialData
    {
        #region Old

        private struct InviteData
        {
            public string userId;
            public string requestId;
            public DateTime sendDateTime;
        }

        #endregion

        public SocialData()
        {
            
        }

        /// <summary>
        /// Nothing is held, so there is nothing to clear.
        /// </summary>
        public void Clear()
        {
        }
    }
}
