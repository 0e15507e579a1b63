/*
 * Maps a base score and an integer value to a float score.
 */
namespace Alvotia.Utils
{
    public interface IScoreProvider
    {
        float GetScoreForValue(float baseScore, int value);
    }
}
