/*
 * Wraps a subscription to one named dispatcher event, optionally narrowed to one sender, and
 * raises OnTrigger when that event fires. StartListening and StopListening pick the same
 * AddListener or RemoveListener overload based on whether a sender id was given. m_isListening
 * makes repeated start or stop calls do nothing. When built with an int argument, only events
 * whose first argument is that boxed int trigger.
 */
using Alvotia.EventDispatcher;
using Alvotia.Tutorials;

namespace Beldabex
{
	public class BeldabexTutorialEventListener : ITutorialEventListener 
	{
		private readonly string m_eventName;
		private readonly string m_senderId;
		private readonly int m_intArg;
		/// <summary>
		/// Set only by the constructors that take intArg; when false, m_intArg is never read and
		/// every matching event triggers.
		/// </summary>
		private readonly bool m_checkIntArg;
		
		private bool m_isListening;
		
		private BeldabexTutorialEventListener() { }
		
		public BeldabexTutorialEventListener(string eventName)
		{
			m_eventName = eventName;
			m_senderId = null;
			m_intArg = -1;
			m_checkIntArg = false;
		}

		public BeldabexTutorialEventListener(string eventName, int intArg)
		{
			m_eventName = eventName;
			m_senderId = null;
			m_intArg = intArg;
			m_checkIntArg = true;
		}
		
		public BeldabexTutorialEventListener(string eventName, string senderId)
		{
			m_eventName = eventName;
			m_senderId = senderId;
			m_intArg = -1;
			m_checkIntArg = false;
		}
		
		public BeldabexTutorialEventListener(string eventName, string senderId, int intArg)
		{
			m_eventName = eventName;
			m_senderId = senderId;
			m_intArg = intArg;
			m_checkIntArg = true;
		}
		
		public event System.EventHandler OnTrigger;
		
		~BeldabexTutorialEventListener()
		{
			if(IsListening)
			{
				StopListening();
			}
		}
		
		public void StartListening()
		{
			if(!m_isListening)
			{
				if(m_senderId == null)
				{
					EventDispatcher.AddListener(m_eventName, handleEvent);
				}
				else
				{
					EventDispatcher.AddListener(m_eventName, m_senderId, handleEvent);
				}
				
				m_isListening = true;
			}
		}
		
		public void StopListening()
		{
			if(m_isListening)
			{
				if(m_senderId == null)
				{
					EventDispatcher.RemoveListener(m_eventName, handleEvent);
				}
				else
				{
					EventDispatcher.RemoveListener(m_eventName, m_senderId, handleEvent);
				}
				
				m_isListening = false;
			}
		}
		
		public bool IsListening
		{
			get
			{
				return m_isListening;
			}
		}
		
		private void handleEvent(string eventName, string senderId, object[] args)
		{
			// Example: built with (name, 3), an event with args {3} triggers, while {} or {"3"}
			// does not.
			if(!m_checkIntArg || checkArgs(args))
			{
				if(OnTrigger != null)
				{
					// The sender is this listener and the event args are null, so handlers do not
					// receive the event name or arguments.
					OnTrigger(this, null);
				}
			}
		}
		
		private bool checkArgs(object[] args)
		{
			return args.Length > 0 && args[0] is int && (int)args[0]== m_intArg;
		}
	}
}
