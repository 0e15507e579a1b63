namespace Jalnodor.Libraries.Magic.Configuration
{
	/// <summary>
	/// The Magic library's environment settings, one shared instance made on first use.
	/// </summary>
	public class EnvironmentVariables
	{
		private static EnvironmentVariables _instance;

		public static EnvironmentVariables Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new EnvironmentVariables();
				}
				return _instance;
			}
		}
	}
}
