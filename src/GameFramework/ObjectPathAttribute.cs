/*
 * An inspector attribute recording the object type a field expects and whether scene objects are
 * allowed.
 */
using System;
using UnityEngine;

namespace GameFramework {
	public class ObjectPathAttribute : PropertyAttribute {
		public Type Type;
		public bool  IsAllowingSceneObject;

		public ObjectPathAttribute(Type type, bool allowSceneObject = false) {
			Type = type;
			IsAllowingSceneObject = allowSceneObject;
		}
	}
}
