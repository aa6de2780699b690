/*
 * A yes/no message-box task that holds the message text and an integer result, both publicly
 * settable. It is built on MessageTask, which adds an ErrorCode only subclasses can set and a
 * Dispose that only suppresses finalization.
 */
using System;
using GameFramework.debug;

namespace Game.Messaging
{
	public class MessageBoxYesNoTask : MessageTask
	{
		public string Message
		{
			get; set;
		}

		public int MessageResult
		{
			get; set;
		}

		//
		// MessageBoxYesNoTask
		//
		public MessageBoxYesNoTask(string title, string message)
		{
			Message = message;
		}
	}
	
	//
	// MessageTask
	//
	public class MessageTask : GameFramework.Task, IDisposable
	{
		public int ErrorCode
		{
			get;
			protected set;
		}
		
		//
		// MessageTask
		//
		public MessageTask()
		{
		}
		
		#region IDisposable implementation
		public virtual void Dispose ()
		{
			GC.SuppressFinalize(this);
		}
		#endregion
	}

};
