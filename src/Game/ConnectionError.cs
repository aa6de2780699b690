/*
 * Connection outcomes; NoError is 0, so a default-initialised value reads as no error.
 */
namespace Game
{
	public enum ConnectionError
	{
		NoError,
		RSAPublicKeyMismatch,
		InvalidPassword,
		ConnectionFailed,
		TooManyConnectedPlayers,
		ConnectionBanned,
		AlreadyConnectedToServer,
		AlreadyConnectedToAnotherServer,
		CreateSocketOrThreadFailure,
		IncorrectParameters,
		EmptyConnectTarget,
		InternalDirectConnectFailed,
		NATTargetNotConnected,
		NATTargetConnectionLost,
		NATPunchthroughFailed,
		TimeoutOnJoin,
		/// <summary>
		/// Unknown comes last, at value 16.
		/// </summary>
		Unknown
	}
}
