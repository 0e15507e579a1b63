namespace Alvotia
{
	/// <summary>
	/// Reports a step's progress (0 to 1) with a message; status is a SceneManagement.Status
	/// cast to int, 0 meaning none.
	/// </summary>
	public delegate void ProgressDelegate(float progress, string message, int status = 0);
}
