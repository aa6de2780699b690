/*
 * Plays a flip-book animation by swapping the renderer's main texture through frames once an
 * initial delay has passed. Update advances a frame whenever the accumulated time reaches one
 * frame period. Setting DoUpdate to true restarts from frame 0, and setting it to false freezes on
 * the last frame.
 */
using UnityEngine;

public class TextureSwapAnimator : MonoBehaviour {

	public Texture2D[] frames;
	public float framesPerSecond = 24;
	private bool hasLooped = false;
	public float secondsToDelay = 100;
	private float timeDelay;

	public bool loop = true;
	private int index = 0;

	private bool _doUpdate = true;
	public bool DoUpdate
	{
		get { return _doUpdate; }
		set { _doUpdate = value; 

			if(_doUpdate)
			{
				gameObject.GetComponent<Renderer>().material.mainTexture = frames[0];
				index = 0;
			}
			else
				gameObject.GetComponent<Renderer>().material.mainTexture = frames[frames.Length-1];
	}	}
	
	float frameCounter = 0;
	
	void Start () {
		gameObject.GetComponent<Renderer>().material.mainTexture = frames[0];
	}
	
	void Update () {
		if (_doUpdate)
		{
		 	timeDelay += Time.deltaTime;
			 frameCounter += Time.deltaTime ;
			 
				if( (!hasLooped || loop) )
				{
				 // Playback wraps to frame 0 when looping, else halts on the last frame; the delay
				 // clock only runs while DoUpdate is true and is never reset.
				 if (timeDelay >= secondsToDelay)
					{
						// At most one frame advances per Update, and the counter resets to zero,
						// so any leftover time is dropped. At 24 fps a frame needs about 0.042
						// seconds.
						if (frameCounter >= (1 / framesPerSecond))
						{
							index++;
							frameCounter = 0;
						}
						
						if (index >= frames.Length)
						{
							hasLooped = true;
							index = loop ? 0 : frames.Length - 1;
						}
				
						gameObject.GetComponent<Renderer>().material.mainTexture = frames[index];
					}
				}
		}
	}
}
