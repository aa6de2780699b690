/*
 * When enabled, raises a static blur or unblur event as chosen by MenuBlurStatus, and when
 * disabled raises unblur if UnblurOnExit is set.
 */
using UnityEngine;

public class BlurFieldEvent : MonoBehaviour {

	public BlurStatus MenuBlurStatus;
	public bool UnblurOnExit;
	
	public delegate void BlurActionOpen();
	public static event BlurActionOpen BlurMenu;
	
	public delegate void BlurActionClose();
	public static event BlurActionClose UnblurMenu;

	public enum BlurStatus
	{
		Blur,
		Unblur
	}

	void OnEnable()
	{
		// The null checks skip raising an event that has no subscribers.
		if(MenuBlurStatus == BlurStatus.Blur && BlurMenu != null)
		{
			BlurMenu();
		}
		else if(MenuBlurStatus == BlurStatus.Unblur && UnblurMenu != null)
		{
			UnblurMenu();
		}
	}

	void OnDisable()
	{
		if(UnblurOnExit && UnblurMenu != null)
		{
			UnblurMenu();
		}
	}
}
