namespace Beldabex
{
	/// <summary>
	/// A range from Minimum to Maximum (see MinMax for the float twin).
	/// </summary>
	public class Range<T>
	{
		public Range(T minimum, T maximum)
		{
			Minimum = minimum;
			Maximum = maximum;
		}

		public T Minimum { get; private set; }

		public T Maximum { get; private set; }

		public override string ToString()
		{
			return "[" + Minimum + ", " + Maximum + "]";
		}
	}
}
