namespace Game
{
	/// <summary>
	/// Context uids of the proxy user profile manager, a context that no context manager of this
	/// build registers: loading or unloading it is reported as unregistered and changes nothing.
	/// The value lies outside the game flow's uids, so that the game flow, where it is loaded and
	/// unloaded, never takes it for one of its own contexts.
	/// </summary>
	public enum ProxyUserProfileMgrContextUid : uint
	{
		eProxyUserProfileMgr = (uint)0x0100,
	}
}
