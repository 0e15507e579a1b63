namespace Alvotia.Tutorials
{
    /// <summary>
    /// When loading tips show: after at least m_minLoadCount loads averaging m_minAvgLoadTime
    /// seconds (both 0: always), m_showDelay seconds into a load, rotating through several tips
    /// when m_displayMultiple is set. The load average counts at most m_maxLoadCount loads.
    /// </summary>
    public class TipConfig
    {
        public int m_minLoadCount = 0;
        public float m_minAvgLoadTime = 0f;
        public int m_maxLoadCount = 10;
        public float m_showDelay = 0f;
        public bool m_displayMultiple = false;

        public TipConfig()
        {
        }
    }
}
