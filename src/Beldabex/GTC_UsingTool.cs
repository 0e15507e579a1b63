/*
 * Tutorial condition that is true when a drag-and-destroy item exists, is tagged as a tool and, if
 * m_toolId is set, has that id, XORed with m_invert.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
	public class GTC_UsingTool : ITutorialCondition
	{
		private readonly string m_toolId;
		private readonly bool m_invert;
		
		private GTC_UsingTool() { }
	
		/// <summary>
		/// Leaves m_toolId null, so any tool matches.
		/// </summary>
		public GTC_UsingTool(bool invert)
		{
			m_invert = invert;
		}
		
		public GTC_UsingTool(string toolId, bool invert)
		{
			m_toolId = toolId;
			m_invert = invert;
		}
		
		public bool Evaluate()
		{
			return m_invert ^ (DragAndDestroyCtrl.Instance != null && 
				DragAndDestroyCtrl.Instance.ItemTag == DragAndDestroyCtrl.Tag.Tool && 
				(string.IsNullOrEmpty(m_toolId) || m_toolId.Equals(DragAndDestroyCtrl.Instance.m_id)));
		}
	}
}
