/*
 * A selectable controls entry. Enabling it shows its scheme's onboarding at entryIndex, and it
 * reports scrollIndex.
 */
using GameFramework;
using UnityEngine;

public class OnboardingEntry : MonoBehaviour, ControlsEntry {

	public int scrollIndex;
	public int entryIndex;

	public eControlSchemes Scheme;

	public void Enable(bool enable)
	{
		gameObject.SetActive(enable);
		GetComponent<Game.ControlsOnboardingPanel>().ShowOnboarding(Scheme, entryIndex);
	}

	public int GetIndex()
	{
		return scrollIndex;
	}
}
