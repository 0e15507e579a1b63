/*
 * Converts a value, of any type or an Int32, into a string.
 */
using System;

namespace Alvotia
{
    public interface IStringFormatter
    {
        string GetFormattedString<T>(T obj);
        string GetFormattedString(Int32 obj);
    }
}
