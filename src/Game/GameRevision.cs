/*
 * A Unity asset that stores a revision number, changelist and version string in serialized fields
 * and exposes them read-only.
 */
using UnityEngine;
using System;

namespace Game {
	public class GameRevision : ScriptableObject {
		[SerializeField] int _revision = 0;
		public int Revision { get { return _revision; } }
		
		[SerializeField] int _changelist = 0;

		[SerializeField] string _version = "1.00";
		public string Version { get { return _version; } }
		public int Changelist { get { return _changelist; } }
	}
}
