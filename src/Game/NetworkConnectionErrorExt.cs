/*
 * Converts Unity's legacy NetworkConnectionError into the GameFramework ConnectionError with the
 * same member name, so the rest of the code deals only with the framework's error type. Each
 * listed Unity value maps to exactly one framework value. Any value not listed, including members
 * added in other Unity builds, falls through to ConnectionError.Unknown, so the method never
 * throws and always returns a defined result.
 */
using GameFramework;

namespace Game
{
	public static class NetworkConnectionErrorExt
	{
		/// <summary>
		/// This is an extension method, called as error.AsGameConnectionError() on any Unity
		/// connection error value, for example one received in a network failure callback.
		/// </summary>
		public static ConnectionError AsGameConnectionError(this UnityEngine.NetworkConnectionError error)
		{
			var serverErrCode = ConnectionError.Unknown;
			// The switch matches members by name rather than by number, so the two enums do not
			// need the same underlying values. A Unity value with no case here returns Unknown.
			switch (error)
			{
				case UnityEngine.NetworkConnectionError.AlreadyConnectedToServer:
					serverErrCode = ConnectionError.AlreadyConnectedToServer;
					break;
				case UnityEngine.NetworkConnectionError.AlreadyConnectedToAnotherServer:
					serverErrCode = ConnectionError.AlreadyConnectedToAnotherServer;
					break;
				case UnityEngine.NetworkConnectionError.ConnectionBanned:
					serverErrCode = ConnectionError.ConnectionBanned;
					break;
				case UnityEngine.NetworkConnectionError.ConnectionFailed:
					serverErrCode = ConnectionError.ConnectionFailed;
					break;
				case UnityEngine.NetworkConnectionError.CreateSocketOrThreadFailure:
					serverErrCode = ConnectionError.CreateSocketOrThreadFailure;
					break;
				case UnityEngine.NetworkConnectionError.EmptyConnectTarget:
					serverErrCode = ConnectionError.EmptyConnectTarget;
					break;
				case UnityEngine.NetworkConnectionError.IncorrectParameters:
					serverErrCode = ConnectionError.IncorrectParameters;
					break;
				case UnityEngine.NetworkConnectionError.InternalDirectConnectFailed:
					serverErrCode = ConnectionError.InternalDirectConnectFailed;
					break;
				case UnityEngine.NetworkConnectionError.InvalidPassword:
					serverErrCode = ConnectionError.InvalidPassword;
					break;
				case UnityEngine.NetworkConnectionError.NATPunchthroughFailed:
					serverErrCode = ConnectionError.NATPunchthroughFailed;
					break;
				case UnityEngine.NetworkConnectionError.NATTargetConnectionLost:
					serverErrCode = ConnectionError.NATTargetConnectionLost;
					break;
				case UnityEngine.NetworkConnectionError.NATTargetNotConnected:
					serverErrCode = ConnectionError.NATTargetNotConnected;
					break;
				// NoError is mapped explicitly so that a success result is not reported as
				// Unknown.
				case UnityEngine.NetworkConnectionError.NoError:
					serverErrCode = ConnectionError.NoError;
					break;
				case UnityEngine.NetworkConnectionError.RSAPublicKeyMismatch:
					serverErrCode = ConnectionError.RSAPublicKeyMismatch;
					break;
				case UnityEngine.NetworkConnectionError.TooManyConnectedPlayers:
					serverErrCode = ConnectionError.TooManyConnectedPlayers;
					break;
			}
			return serverErrCode;
		}
	}
}
