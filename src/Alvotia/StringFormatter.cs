/*
 * Turns values into display text. BasicStringFormatter uses each value's ToString text.
 * NumberWithSpacesFormatter is a custom format provider that groups Int32 digits with spaces.
 * StringFormatter is a lazily created shared instance that forwards to a replaceable delegate.
 * Callers go through StringFormatter.Instance.GetFormattedString, and until a delegate is set, the
 * BasicStringFormatter created with the instance does the work.
 */
using System;
using System.Globalization;
using System.Text;

namespace Alvotia
{
    public class BasicStringFormatter : IStringFormatter
    {
        public virtual string GetFormattedString<T>( T obj )
        {
            // A null input yields an empty string instead of throwing.
            string _s = string.Empty;
            if ( obj != null )
            {
                _s = obj.ToString();
            }

            return _s;
        }

        public virtual string GetFormattedString( Int32 obj )
        {
            // Routes the Int32 overload through the generic method, so a subclass that overrides
            // only the generic version changes both.
            return (this.GetFormattedString<Int32>( obj ));
        }
    }

    /// <summary>
    /// Used as the provider in a call such as string.Format(provider, "{0:N}", value). The runtime
    /// asks GetFormat for an ICustomFormatter, receives this object, and then passes each item to
    /// Format.
    /// </summary>
    public class NumberWithSpacesFormatter : IFormatProvider, ICustomFormatter {
        
        public readonly string k_numberDelimeter = "N";

        public static CultureInfo m_defaultCultureInfo = CultureInfo.InvariantCulture;

        public object GetFormat(Type formatType)
        {
            if ( formatType == typeof( ICustomFormatter ) )
            {
                return this;
            } else {
                return null;
            }
        }
        
        public string Format(string fmt, object arg, IFormatProvider formatProvider)
        {
            // Upper-casing with the invariant culture makes "n" and "N" equivalent; a null format
            // becomes empty and so never matches.
            string _s = fmt != null ? fmt.ToUpper( CultureInfo.InvariantCulture ) : string.Empty;

            // Anything other than an Int32 with the N format goes to HandleOtherFormats, and a
            // FormatException from there is rethrown with a message naming the format.
            if ( arg.GetType() != typeof( Int32 ) || _s != k_numberDelimeter )
            {
                try
                {
                    return HandleOtherFormats( fmt, arg );
                }
                catch ( FormatException _e )
                {
                    throw new FormatException( string.Format( "The format of '{0}' is invalid.", fmt ), _e );
                }
            }

            int k_digitsInSection = 3;
            int k_stepValue = k_digitsInSection + 1; // delimeter
            int _indexInsertion = k_digitsInSection;

            string numberString = arg.ToString();

            // Number of spaces needed is ceil(length/3 - 1). For 1234567 that is ceil(7/3 - 1) =
            // ceil(1.33) = 2; for 123456 it is 1; three digits or fewer give 0.
            double _sectionCount = Math.Ceiling( numberString.Length / (double)k_digitsInSection - 1 );

            StringBuilder stringBuilder = new StringBuilder( numberString, numberString.Length + (int)_sectionCount );
            for ( int i = 1; i <= _sectionCount; i++ )
			{
                // Offsets count from the right end, and each inserted space lengthens the string
                // by one, so the offset grows by 4. Tracing 1234567: inserting at 7-3=4 gives
                // "1234 567", then at 8-7=1 gives "1 234 567".
                stringBuilder.Insert( stringBuilder.Length - _indexInsertion, ' ' );
                _indexInsertion = _indexInsertion + k_stepValue ;
            }

            return stringBuilder.ToString();
        }

        private string HandleOtherFormats( string format, object arg )
		{
            if ( arg is IFormattable )
			{
                // IFormattable values are formatted with the given format under the invariant
                // culture, so their separators do not depend on the device locale.
                return ((IFormattable)arg).ToString( format, m_defaultCultureInfo);
			}
            else if ( arg != null )
            {
                return arg.ToString();
            }
            else
            {
                return string.Empty;
            }
		}
    }

    public class StringFormatter : IStringFormatter
	{
        private IStringFormatter m_formatterDelegate;
        private IStringFormatter m_defaultFormatter = new BasicStringFormatter();

        /// <summary>
        /// Created on first access to Instance and reused afterwards.
        /// </summary>
        private static StringFormatter m_instance = null;
        public static StringFormatter Instance
        {
            get {
                if ( m_instance == null )
                {
                    m_instance = new StringFormatter();
                }
                return m_instance;
            }
        }

        public IStringFormatter DefaultFormatterDelegate {
            get {
                return m_formatterDelegate;
            }
        }

		public IStringFormatter FormatterDelegate
		{
			get
			{
                return m_formatterDelegate;
			}
            set
            {
                // A null assignment is ignored, so once a delegate is set it cannot be cleared
                // back to the basic formatter through this property.
                if ( value != null )
                {
                    m_formatterDelegate = value;
                }
            }
        }

        public string GetFormattedString<T>( T obj )
        {
            string _s = string.Empty;
            // The delegate takes priority; m_defaultFormatter is used only while no delegate has
            // been set, and the result is an empty string if both are null.
            if ( FormatterDelegate != null )
            {
                _s = FormatterDelegate.GetFormattedString<T>( obj );
            }
            else if ( m_defaultFormatter != null )
            {
                _s = m_defaultFormatter.GetFormattedString<T>( obj );
            }

            return _s;
        }

        public string GetFormattedString( Int32 obj )
        {
            string _s = string.Empty;
            if ( FormatterDelegate != null )
            {
                _s = FormatterDelegate.GetFormattedString( obj );
            }
            else if ( m_defaultFormatter != null )
            {
                _s = m_defaultFormatter.GetFormattedString( obj );
            }

            return _s;
        }
    }
}
