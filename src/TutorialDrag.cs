/*
 * Replays the finger's position tween from its start on every enable.
 */
using UnityEngine;

public class TutorialDrag : MonoBehaviour {
	
	public UISprite Finger;
	
	public void OnEnable()
	{
		TweenPosition	tween = Finger.GetComponent<TweenPosition>();
		
		tween.ResetToBeginning();
        tween.PlayForward();
	}
}
