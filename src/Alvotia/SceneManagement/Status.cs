namespace Alvotia.SceneManagement
{
	/// <summary>
	/// Status passed to a ProgressDelegate as an int; 0 is read as none.
	/// </summary>
	public enum Status
	{
		Active = 1,
		Complete = 2
	}
}
