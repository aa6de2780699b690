/*
 * Records which owners hold which named delegates, as entries in one static set; Track adds an
 * entry for an object and TrackStatic one for a Type, and calls to all three methods are compiled
 * out unless DEBUG_DELEGATE is defined.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

public static class DelegateTracker {
	[Conditional("DEBUG_DELEGATE")]
	public static void Track( object owner, string del ) {
		Info info = new Info( owner, del );
		_delegates.Add( info );
	}

	[Conditional("DEBUG_DELEGATE")]
	public static void TrackStatic( Type type, string del ) {
		Info info = new Info( type, del );
		_delegates.Add( info );
	}

	[Conditional("DEBUG_DELEGATE")]
	public static void Print( int floor = 1 ) {
	}

	private class Info
	{
		public WeakReference Owner;
		public string Del;

		private int _hashCode;

		public Info( object owner, string del ) {
			// A weak reference, so tracking does not keep the owner alive.
			Owner = new WeakReference( owner );
			Del = del;
			_hashCode = string.Concat( string.Empty, owner.GetHashCode(), del.GetHashCode() ).GetHashCode();
		}

		public override int GetHashCode() {
			return _hashCode;
		}
	}

	private static HashSet<Info> _delegates = new HashSet<Info>();
}
