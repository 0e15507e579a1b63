/*
 * Produces a phrase string each time GeneratePhrase is called.
 */
namespace Alvotia.StringUtils
{
    public interface IPhraseGenerator
    {
        string GeneratePhrase();
    }
}
