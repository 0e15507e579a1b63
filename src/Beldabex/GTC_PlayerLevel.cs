/*
 * Tutorial condition that tests the local player's experience level against an inclusive range. A
 * negative bound leaves that side open, and CreateWithMin and CreateWithMax fill the unused side
 * with -1. A missing manager or local player returns false.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_PlayerLevel : ITutorialCondition
    {
        private readonly int m_min = -1;
        private readonly int m_max = -1;

        private GTC_PlayerLevel()
        {}

        public GTC_PlayerLevel(int min, int max)
        {
            m_min = min;
            m_max = max;
        }

        public static GTC_PlayerLevel CreateWithMin(int min)
        {
            return new GTC_PlayerLevel(min, -1);
        }

        public static GTC_PlayerLevel CreateWithMax(int max)
        {
            return new GTC_PlayerLevel(-1, max);
        }

        public bool Evaluate()
        {
            if(Singleton<PlayerManager>.Instance == null)
            {
                return false;
            }
            if(Singleton<PlayerManager>.Instance.LocalPlayer == null)
            {
                return false;
            }

            int playerLevel = Singleton<PlayerManager>.Instance.LocalPlayer.Experience.Level;
            // For example, CreateWithMin(5) passes at level 5 and above, and CreateWithMax(4)
            // passes at level 4 and below.
            if(m_min < 0)
            {
                return (playerLevel <= m_max);
            }

            if(m_max < 0)
            {
                return (playerLevel >= m_min);
            }
            return (playerLevel <= m_max && playerLevel >= m_min);
        }
    }
}
