namespace Alvotia.ResourceManagement
{
	/// <summary>
	/// Art resolution chosen for the device's screen; Unknown until ResolutionIdentifier decides.
	/// </summary>
	public enum ResolutionLevel
	{
		Unknown,
		StandardDefinition,
		HighDefinition,
		UltraDefinition
	}
}
