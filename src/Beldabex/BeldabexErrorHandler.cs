/*
 * Queues error kinds raised by other components and resolves them one at a time through a single
 * scene-wide handler. HandleError enqueues a type unless it is None, already queued or currently
 * being handled, and starts ProcessQueue only when nothing is in progress. ProcessQueue moves the
 * next type into m_errorInProgess and dispatches it to ProcessError. Both Unknown and
 * NetworkConnection go to the connection retry, which keeps showing a dialog until
 * ConnectionVerifier reports a connection. OnErrorProcessed then raises ErrorResolvedEvent and
 * pulls the next queued error.
 */
using Alvotia;
using Alvotia.Network;
using System.Collections.Generic;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Beldabex
{
	public class BeldabexErrorHandler : MonoBehaviour
	{
		public enum ErrorType
		{
			None = -1,
			Unknown = 0,
			NetworkConnection = 1
		}

		public event Action<ErrorType> ErrorResolvedEvent;
		public static BeldabexErrorHandler Instance { get; protected set; }
		private BeldabexGenericDialog m_errorDialog = null;

		protected Queue<ErrorType> m_errorQueue = new Queue<ErrorType>();
		private ErrorType m_errorInProgess = ErrorType.None;

		/// <summary>
		/// Only NetworkConnectionException and WWWErrorException map to NetworkConnection. Any
		/// other exception, including null (for which `is` is false), maps to Unknown.
		/// </summary>
		public static ErrorType GetErrorTypeForException(Exception exception)
		{
			ErrorType type = ErrorType.Unknown;
			if(exception is NetworkConnectionException || exception is WWWErrorException)
			{
				type = ErrorType.NetworkConnection;
			}

			return type;
		}

		protected void Start()
		{
			// The first handler to start becomes Instance. Any later one destroys its own
			// GameObject, so Instance keeps pointing at the first.
			if(Instance == null)
			{
				Instance = this;
			}
			else
			{
				if(Debug.isDebugBuild)
				{
					Debug.LogWarning("BeldabexErrorHandler.Start: Already an error handler in existence. Destroying this instance.");
				}
				Destroy(gameObject);
			}
		}

		public bool HandleError(ErrorType errorType)
		{
			// Rejecting duplicates means that, for example, a second NetworkConnection report
			// during an open connection dialog returns false and adds no second dialog.
			if(errorType == ErrorType.None || m_errorQueue.Contains(errorType) || m_errorInProgess == errorType)
			{
				return false;
			}

			m_errorQueue.Enqueue(errorType);
			// When an error is already in progress, the new entry waits in the queue until
			// OnErrorProcessed calls ProcessQueue.
			if(m_errorInProgess == ErrorType.None)
			{
				ProcessQueue();
			}
			return true;
		}

		protected void ProcessQueue()
		{
			if(m_errorQueue.Count > 0)
			{
				m_errorInProgess = m_errorQueue.Dequeue();
				ProcessError(m_errorInProgess);
			}
			else
			{
				// Setting the in-progress type back to None here is what lets the next HandleError
				// call start processing again.
				m_errorInProgess = ErrorType.None;
			}
		}

		protected virtual void ProcessError(ErrorType errorType)
		{
			switch(errorType)
			{
			case ErrorType.Unknown:
			case ErrorType.NetworkConnection:
				OnRetryNetworkConnection(null);
				break;
			case ErrorType.None:
			default:
				// A type without its own handling is reported as resolved at once, as Unknown, and
				// the queue moves on.
				OnErrorProcessed(ErrorType.Unknown);
				break;
			}
		}

		protected virtual void OnErrorProcessed(ErrorType errorType)
		{
			FireErrorResolvedEvent(errorType);
			ProcessQueue();
		}

		protected void FireErrorResolvedEvent(ErrorType errorType)
		{
			if(ErrorResolvedEvent != null)
			{
				ErrorResolvedEvent(errorType);
			}
		}

		/// <summary>
		/// Serves both as the first attempt, with a null dialog, and as the handler for the
		/// dialog's OK and destroyed events. The previous dialog's handlers are detached first, so
		/// one dialog cannot trigger the retry twice. On failure, the old dialog is closed and a
		/// fresh one is subscribed.
		/// </summary>
		protected void OnRetryNetworkConnection(IDialog dialog)
		{
			bool verified = VerifyNetworkConnection();
			if(m_errorDialog != null)
			{
				m_errorDialog.OnOkSelectedEvent -= OnRetryNetworkConnection;
				m_errorDialog.DialogDestroyedEvent -= OnRetryNetworkConnection;
			}
			if(!verified)
			{
				if(dialog != null)
				{
					dialog.Close();
				}
				m_errorDialog = BeldabexGenericDialog.Create(GenericDialog.DialogType.Okay, true, "connection_error");
				m_errorDialog.OnOkSelectedEvent += OnRetryNetworkConnection;
				m_errorDialog.DialogDestroyedEvent += OnRetryNetworkConnection;
				m_errorDialog.Title = "Oops!";
				m_errorDialog.SubTitle = "Internet Connection Lost";
				m_errorDialog.Description = "Please check your internet connection before continuing";
			}
			else
			{
				// Reports NetworkConnection as resolved even when the processed type was Unknown.
				OnErrorProcessed(ErrorType.NetworkConnection);
			}
		}

		protected bool VerifyNetworkConnection()
		{
			return ConnectionVerifier.isConnected;
		}
	}
}
