using UnityEngine;

namespace Alvotia
{
	public class GameInfoManager : MonoBehaviour
	{

		/// <summary>
		/// Static, so GameInfo can be reached without finding this component in the scene.
		/// </summary>
		public static GameInfo GameInfo
		{
			get
			{
				return GameInfo.Instance;
			}
		}

		// Use this for initialization
		void Start ()
		{
		
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}
	}
}
