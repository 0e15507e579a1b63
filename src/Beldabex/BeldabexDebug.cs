/*
 * Holds a global fast-mode flag. Setting FastMode to a new value stores it and raises
 * OnFastModeChanged with it, while setting the value it already has notifies no one.
 */
namespace Beldabex
{
    public static class BeldabexDebug
    {
        public static System.Action<bool> OnFastModeChanged;


        public static bool m_FastMode = false;
        public static bool FastMode
        {
            get
            {
                return m_FastMode;
            }
            set
            {
                if (m_FastMode != value)
                {
                    m_FastMode = value;
                    if (OnFastModeChanged != null)
                    {
                        OnFastModeChanged(m_FastMode);
                    }
                }
            }
        }
    }
}
