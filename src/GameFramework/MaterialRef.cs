/*
 * Exposes a Material assigned in the Unity inspector as a read-only component property.
 */
using UnityEngine;

namespace GameFramework
{
	public class MaterialRef : MonoBehaviour
	{
		[SerializeField]
		private Material _material;
		
		public Material Material
		{
			get { return _material; }
		}
	}
}
