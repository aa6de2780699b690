/*
 * Roughens child chalk materials a step whenever fielding mode turns on. Start subscribes to the
 * BallGameModel event and OnDestroy unsubscribes. Each enable starts a coroutine that, after 0.2
 * seconds, adds m_RoughnessIncrement to _roughness on every direct child that has a Renderer.
 */
using Game;
using UnityEngine;
using System.Collections;

public class ChalkDistress : MonoBehaviour 
{
	[Range(0.01f, 0.5f)]
	public float m_RoughnessIncrement = 0.1f;

	public void Start()
	{
		ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled += OnFieldingModeEnabled;
	}

	public void OnDestroy()
	{
		if(ManagerSingleton<BallGameModel>.Instance != null)
		{
			ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled -= OnFieldingModeEnabled;
		}
	}

	private void OnFieldingModeEnabled(bool enabled, float delay)
	{
		if(enabled)
		{
			StartCoroutine(DelayIncrement());
		}
	}
	
	private void IncrementRoughness()
	{
		foreach(Transform child in transform)
		{
			Renderer renderer = child.GetComponent<Renderer>();
			if(renderer != null)
			{
				float oldRoughness = renderer.material.GetFloat("_roughness");
				float newRoughness = oldRoughness + m_RoughnessIncrement;
				// Roughness keeps growing with no cap: with an increment of 0.1, three enables
				// raise 0.2 to 0.5.
				renderer.material.SetFloat("_roughness", newRoughness);
			}
		}
	}

	private IEnumerator DelayIncrement()
	{
		yield return new WaitForSeconds (0.2f);
		IncrementRoughness();
	}
}
