/*
 * Unity component that exposes inspector-set skybox settings read-only: the number of day and
 * night skyboxes, and a skybox scale.
 */
using UnityEngine;

namespace Game
{
	public class SkyboxConstants : MonoBehaviour
	{
		[SerializeField]
		private int							_numDaySkyboxes = 5;
		[SerializeField]
		private int							_numNightSkyboxes = 5;
		[SerializeField]
		private float						_skyboxScale = 550.0f;

		public int							NumDaySkyboxes		{ get { return _numDaySkyboxes; } }
		public int							NumNightSkyboxes	{ get { return _numNightSkyboxes; } }
		public float						SkyboxScale			{ get { return _skyboxScale; } }
	}
}
