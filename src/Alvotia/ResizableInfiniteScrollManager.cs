using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Alvotia
{
	public class ResizableInfiniteScrollManager : InfiniteScrollManager
	{
		/// <summary>
		/// Remembers the viewport size at initialisation so a later enable can detect a resize.
		/// </summary>
		RectTransform viewPort;
		Rect viewSize = new Rect(0f, 0f, 0f, 0f);

		protected override void Initialize()
		{
			viewPort = m_scrollRect.viewport;
			viewSize.width = viewPort.rect.size.x;
			viewSize.height = viewPort.rect.size.y;

			base.Initialize();
		}

		protected void OnEnable()
		{
			StartCoroutine(LateEnable());
		}

		IEnumerator LateEnable()
		{
			//we want to check to make sure our cell count is still correct, so we must wait for a full update
			yield return new WaitForEndOfFrame();
			if(HasInitialized)
			{
				//confirm that our main values are still the same, if not
				//that means transform was resized within a static inf scroll
				//which does not regenerate based on the resize
				bool widthMatch = Mathf.Approximately(viewSize.width, viewPort.rect.size.x);
				bool heightMatch = Mathf.Approximately(viewSize.height, viewPort.rect.size.y);
				if(widthMatch && heightMatch)
				{
					//everything is the same, so exit coroutine
					yield break;
				}
			}

			//otherwise, full reinitialize
			Initialize();
		}
	}
}
