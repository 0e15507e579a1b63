/*
 * Singleton flag recording whether the shown map is the local player's.
 */
namespace Beldabex
{
    public class GameDataManager : Alvotia.Singleton<GameDataManager>
    {
        public bool m_isLocalPlayerMap = true;
    }
}
