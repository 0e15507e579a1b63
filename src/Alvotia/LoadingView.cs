/*
 * Base for a loading screen. Show and Hide start the subclass's coroutines, and subclasses raise
 * the shown and hidden events through the two fire methods, which do nothing when no handler is
 * subscribed.
 */
using System.Collections;
using UnityEngine;

namespace Alvotia
{
	public abstract class LoadingView : MonoBehaviour
	{
		public delegate void LoadingViewStateChangeHandler(LoadingView loadingView);

		public event LoadingViewStateChangeHandler LoadingViewShownEvent;

		public event LoadingViewStateChangeHandler LoadingViewHiddenEvent;

		/// <summary>
		/// Needs an active object, since it relies on StartCoroutine.
		/// </summary>
		public virtual void Show()
		{
			StartCoroutine(ShowRoutine());
		}

		public abstract IEnumerator ShowRoutine();

		public virtual void Hide()
		{
			StartCoroutine(HideRoutine());
		}

		public abstract IEnumerator HideRoutine();

		public abstract void SetProgress(float progress);

		public abstract void SetTitle(string title);

		public abstract void SetDescription(string description);

		protected void FireLoadingViewShownEvent()
		{
			if (LoadingViewShownEvent != null)
			{
				LoadingViewShownEvent(this);
			}
		}

		protected void FireLoadingViewHiddenEvent()
		{
			if (LoadingViewHiddenEvent != null)
			{
				LoadingViewHiddenEvent(this);
			}
		}
	}
}
