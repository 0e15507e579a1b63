namespace Alvotia.Social
{
	/// <summary>
	/// Outcome of a social network request; Error is set when Success is false, and Data holds
	/// what the network answered, if anything.
	/// </summary>
	public interface ISocialRequestResult
	{
		bool Success { get; }
		string Error { get; }
		object Data { get; }
	}
}
