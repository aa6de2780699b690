namespace Game.Imp {
	/// <summary>The status of the bundle currently being used to load assets-- helps separate the bundle loading phase from the asset loading phase</summary>
	public enum eBundleStatus {
		/// <summary>The bundle is waiting to be parsed and loaded into memory</summary>
		Requested,

		/// <summary>The bundle has been loaded into memory</summary>
		Loaded,

		/// <summary>The bundle will be deleted during the next `Update` cycle</summary>
		PendingDeletion
	}
}
