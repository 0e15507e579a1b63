/*
 * Supplies a float value on demand through GetValue.
 */
namespace Alvotia.Utils
{
    public interface IValueProvider
    {
        float GetValue();
    }
}
