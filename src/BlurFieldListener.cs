using UnityEngine;

public class BlurFieldListener : MonoBehaviour {

	Animator anim;

	void Start()
	{
		// The Animator needs layer 0 states named Blur, Unblur and Init; these names are matched
		// exactly.
		anim = GetComponent<Animator>();
	}

	void OnEnable()
	{
		// Whenever we get a trigger that menus are opening/closing, blur the background accordingly
		BlurFieldEvent.BlurMenu += RaiseBlurLevel;
		BlurFieldEvent.UnblurMenu += LowerBlurLevel;
	}

	// Don't forget to remove ourselves from the event once this thing is disabled!
	void OnDisable()
	{
		BlurFieldEvent.BlurMenu -= RaiseBlurLevel;
		BlurFieldEvent.UnblurMenu -= LowerBlurLevel;
	}

	public void RaiseBlurLevel()
	{
		Debug.Log ("Blur raised!");
		// Don't play unless we aren't already playing! Exiting the animation clip can cause a flash.
		if(!anim.GetCurrentAnimatorStateInfo(0).IsName ("Blur"))
		{
			anim.Play ("Blur");
		}
	}

	public void LowerBlurLevel()
	{
		Debug.Log ("Blur lowered!");
		// Don't play unless we aren't already playing or don't hit the first frame (we already made sure we didn't hit the last frame,
		// so this covers both situations) - because playing it does this silly flashing thing
		if(!anim.GetCurrentAnimatorStateInfo(0).IsName ("Unblur") && !anim.GetCurrentAnimatorStateInfo(0).IsName ("Init"))
		{
			anim.Play ("Unblur");
		}
	}
}
