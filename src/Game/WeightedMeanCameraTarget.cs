using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Follows the weighted mean of the positions of several targets. Targets that are not valid
	/// are left out and the weights of the others count alone; the target is valid while at least
	/// one valid target has a positive weight.
	/// </summary>
	public class WeightedMeanCameraTarget : ICameraTarget
	{
		private List<ICameraTarget> _targets = new List<ICameraTarget>();
		private List<float> _weights = new List<float>();

		public void Add(ICameraTarget target, float weight)
		{
			_targets.Add(target);
			_weights.Add(weight);
		}

		public Vector3 Position
		{
			get
			{
				Vector3 sum = Vector3.zero;
				float totalWeight = 0f;
				for (int i = 0; i < _targets.Count; i++)
				{
					if (_targets[i].Valid)
					{
						sum += _targets[i].Position * _weights[i];
						totalWeight += _weights[i];
					}
				}
				return totalWeight > 0f ? sum / totalWeight : Vector3.zero;
			}
		}

		public bool Valid
		{
			get
			{
				float totalWeight = 0f;
				for (int i = 0; i < _targets.Count; i++)
				{
					if (_targets[i].Valid)
					{
						totalWeight += _weights[i];
					}
				}
				return totalWeight > 0f;
			}
		}

		/// <summary>
		/// Destroys every target it holds and forgets them.
		/// </summary>
		public void Destroy()
		{
			foreach (ICameraTarget target in _targets)
			{
				target.Destroy();
			}
			_targets.Clear();
			_weights.Clear();
		}
	}
}
