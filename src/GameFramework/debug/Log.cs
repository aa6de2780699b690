/*
 * Static logging facade over one shared Logger: each helper tags its message with a channel, and
 * Print prefixes the channel name before passing it on, so the text reaches the Unity console only
 * while that channel is active. In debug builds the static constructor turns on a default set of
 * channels; otherwise none is active until SetChannelActive is called.
 */
namespace GameFramework.debug
{

	using System.Diagnostics;
	using UnityEngine;

	/*
	 *  Unity's standard console logging. Included for completeness.
	 * 
	 */
	public static class Log
	{

		public enum Channel
		{
			Warning = 0,    ///< @ignore
			Error,    ///< @ignore
			Info,    ///< @ignore
			Trace,    ///< @ignore
			Bundles,    ///< @ignore
			ReadWrite,    ///< @ignore
			FileDownload,    ///< @ignore
			UnitTest,    ///< @ignore
			Network,    ///< @ignore
			VoiceChat,    ///< @ignore
			XboxSystem,    ///< @ignore
			PS4System,    ///< @ignore
			QOS,    ///< @ignore
			Custom,    ///< @ignore
		}

		//  Continuing custom channel values from Log.Channel enum
		public enum CustomChannel
		{
			/// <summary>
			/// Values continue from Channel.Custom, so AI shares its value 13 and UI through QOS
			/// take 14 to 18.
			/// </summary>
			AI = (int)Channel.Custom,
			UI,
			RM,
			IO,
			MB,
			QOS,
		}

		public static Logger logger;

		static Log()
		{
			logger = new Logger();
			if (UnityEngine.Debug.isDebugBuild)
			{
				logger.SetChannelActive((int)Channel.Warning, true);
				logger.SetChannelActive((int)Channel.Error, true);
				logger.SetChannelActive((int)Channel.Info, true);
				logger.SetChannelActive((int)Channel.UnitTest, true);
				// IO channel
				logger.SetChannelActive((int)CustomChannel.IO, true);
				logger.SetChannelActive((int)Channel.Bundles, true);
			}
		}

		public static void Warning(object msg)
		{
			Print(Channel.Warning, msg);
		}

		public static void Error(object msg)
		{
			Print(Channel.Error, msg);
		}

		public static void Info(object msg)
		{
			Print(Channel.Info, msg);
		}

		public static void Trace(object msg)
		{
			Print(Channel.Trace, msg);
		}
		public static void Bundles(object msg)
		{
			Print(Channel.Bundles, msg);
		}
		public static void ReadWrite(object msg)
		{
			Print(Channel.ReadWrite, msg);
		}
		public static void FileDownload(object msg)
		{
			Print(Channel.FileDownload, msg);
		}
		public static void UnitTest(object msg)
		{
			Print(Channel.UnitTest, msg);
		}
		public static void Network(object msg)
		{
			Print(Channel.Network, msg);
		}
		public static void VoiceChat(object msg)
		{
			Print(Channel.VoiceChat, msg);
		}
		public static void XboxSystem(object msg)
		{
			Print(Channel.XboxSystem, msg);
		}
		public static void PS4System(object msg)
		{
			Print(Channel.PS4System, msg);
		}

		public static void QoS(object msg)
		{
			Print(Channel.QOS, msg);
		}

		public static void SetChannelActive(int channel, bool enabled)
		{
			logger.SetChannelActive(channel, enabled);
		}

		public static bool IsChannelActive(int channel)
		{
			return logger.IsChannelActive(channel);
		}

		public static void Print(Channel channel, object msg)
		{
			// A value not named in Channel formats as its number, so Log.IO("x") prints "16: x"
			// when channel 16 is active.
			logger.Print((int)channel, string.Format("{0}: {1}", channel, msg));
		}

		public static void AI(object msg)
		{
			// AI passes Channel.Custom, which equals CustomChannel.AI, so its lines carry the
			// Custom prefix.
			Print(Channel.Custom, msg);
		}

		/// <summary>
		/// Calls to UI and IO are compiled out unless ENABLE_WARNINGS is defined, even when their
		/// channels are active.
		/// </summary>
		[Conditional("ENABLE_WARNINGS")]
		public static void UI(object msg)
		{
			Print((Channel)CustomChannel.UI, msg);
		}

		public static void RM(object msg)
		{
			Print((Channel)CustomChannel.RM, msg);
		}

		[Conditional("ENABLE_WARNINGS")]
		public static void IO(object msg)
		{
			Print((Channel)CustomChannel.IO, msg);
		}

		public static void MB(object msg)
		{
			Print((Channel)CustomChannel.MB, msg);
		}
	}

}
