/*
 * Tutorial action that finds a GameObject by target id, falling back to a scene search by name,
 * and sends it a Unity message naming a method. Nothing is sent if neither lookup finds an object.
 */
using UnityEngine;

namespace Beldabex
{
	public class GTA_SendMessage : Alvotia.Tutorials.ITutorialAction
	{
		private readonly string m_target;
		private readonly string m_methodName;

		private GTA_SendMessage() {}

		public GTA_SendMessage(string target, string methodName)
		{
			m_target = target;
			m_methodName = methodName;
		}

		public void Invoke()
		{
			var go = Alvotia.TargetId.Get(m_target);
			if (go == null)
			{
				// Fallback to search and grab first item found
				go = GameObject.Find(m_target);
			}

			if (go != null)
			{
				go.SendMessage(m_methodName);
			}
		}
	}
}
