/*
 * Formats ints with the "N" format through NumberWithSpacesFormatter and leaves every other type
 * to the base formatter.
 */
using Alvotia;

public class BeldabexStringFormatter : BasicStringFormatter
{
	NumberWithSpacesFormatter m_numberFormatter = new NumberWithSpacesFormatter();

	public override string GetFormattedString<T> ( T obj )
	{
		return base.GetFormattedString (obj);
	}

	public override string GetFormattedString(int obj)
	{
		return string.Format (m_numberFormatter, "{0:N}", obj);
	}
}
