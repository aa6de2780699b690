/*
 * Serializable pairing of a uniform enum value with its full-body texture; both properties are
 * settable, so the texture can be cleared after loading.
 */
using System;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class UniformAsset
	{
		[SerializeField]
		private eUniform					_uniform;
		[SerializeField]
		private Texture2D					_fullBodyTexture;

		public eUniform						Uniform			{ get { return _uniform; } set { _uniform = value; } }
		public Texture2D					FullBody		{ get { return _fullBodyTexture; } set { _fullBodyTexture = value; } }
	}
}
