namespace GameFramework.debug
{

	using System.Collections.Generic;
	using UnityEngine;


	/// <summary>
	/// Holds a set of enabled channel numbers and writes a message to the Unity console only if its
	/// channel is in the set; enabling or disabling a channel twice changes nothing further.
	/// </summary>
	public class Logger
	{

		private HashSet<int> activeChannels = new HashSet<int>();

		public Logger()
		{
		}

		public void Print(int channel, string msg)
		{
			if (IsChannelActive(channel))
			{
				Debug.Log(msg);
			}
		}

		public void SetChannelActive(int channel, bool active)
		{
			if (active)
			{
				activeChannels.Add(channel);
			}
			else
			{
				activeChannels.Remove(channel);
			}
		}

		public bool IsChannelActive(int channel)
		{
			return activeChannels.Contains(channel);
		}
	}
}
