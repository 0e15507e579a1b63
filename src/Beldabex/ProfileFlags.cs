namespace Beldabex
{
	/// <summary>
	/// Player.Load component masks.
	/// </summary>
	public static class ProfileFlags
	{
		public const int Profile = (int)Player.PlayerComponent.Profile;
	}
}
