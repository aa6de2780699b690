/*
 * Scene marker tagged with a throw location type. FieldingPosition returns GetPosition() unless a
 * subclass overrides it.
 */
using UnityEngine;
using GameFramework;
using System;

namespace Game 
{
	public class ThrowLocation : Sellaria_GameObject
	{
        public eThrowLocation Type;
        public float CoverageStartTime = 0f;

        public virtual Vector3 FieldingPosition
        {
            get { return GetPosition(); }
        }
	}
}
