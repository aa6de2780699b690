using UnityEngine;

/// <summary>
/// Scrolls the main texture of each ticked material. Each time a material has moved one ad length,
/// it holds still for a randomized pause.
/// </summary>
public class AnimatedAd : MonoBehaviour {

	/// <summary>
	/// Checkbox array, used to determine which materials should be animated in the scene
	/// </summary>
	public bool[] checkboxes = new bool[1];
	/// <summary>
	/// sets the direction of the scrolling animation materials
	/// </summary>
	public enum ScrollDirection {
		x,
		y,
		xy
	};
	public ScrollDirection direction;
	/// <summary>
	/// The speed the texture moves at
	/// </summary>
	public float scrollSpeed = 0.15f;

	// these vars calculate the texture after a material change
	private float[] pauseInterval;
	private bool[] pause;
	private float[] lastPause;
	/// <summary>
	/// The in game time before a pause starts
	/// </summary>
	public float pauseIntervalBase = 3.0f;
	/// <summary>
	/// The threshold the pause can vary from the default
	/// </summary>
	public float randomFactor = 1.0f;
	private float[] offset;
	private float[] offsetLimit;
	private float adLength = 1.0f;

	private readonly string textureParameter = "_MainTex";
	private readonly float uvLimit = 1.0f;
	private readonly float horizontalLimit = 1.0f;
	private readonly float verticalLimit = 0.25f;

	private readonly float defaultScrollSpeed = 0.15f;
	private readonly float defaultPauseInterval = 3.0f;
	
	/// <summary>
	/// Resizes every per-material array to the renderer's material count and copies existing
	/// entries by index. If any array is null, all entries start at default values and a warning is
	/// logged.
	/// </summary>
	public void UpdateMaterialList()
	{
		bool setInitialValues = false;
		bool[] cachedCheckboxes = checkboxes;
		bool[] cachedPause = pause;
		float[] cachedPauseInterval = pauseInterval;
		float[] cachedLastPause = lastPause;
		float[] cachedOffset = offset;
		float[] cachedoffsetLimit = offsetLimit;

		if(cachedCheckboxes == null || cachedPause == null || cachedPauseInterval == null || cachedLastPause == null
		   || cachedOffset == null || cachedoffsetLimit == null)
		{
			setInitialValues = true;
			Debug.LogWarning ("Materials change detected on " + gameObject.name + ". Please check the Animated Ad settings for this object.");
		}

		checkboxes = new bool[GetComponent<Renderer>().sharedMaterials.Length];
		pause = new bool[GetComponent<Renderer>().sharedMaterials.Length];
		pauseInterval = new float[GetComponent<Renderer>().sharedMaterials.Length];
		lastPause = new float[GetComponent<Renderer>().sharedMaterials.Length];
		offset = new float[GetComponent<Renderer>().sharedMaterials.Length];
		offsetLimit = new float[GetComponent<Renderer>().sharedMaterials.Length];

		if (!setInitialValues) {
			for (int i = 0; i < checkboxes.Length && i < cachedCheckboxes.Length && i < cachedPause.Length; i++) {
				checkboxes [i] = cachedCheckboxes [i];
				pause [i] = cachedPause [i];
				pauseInterval [i] = cachedPauseInterval [i];
				lastPause [i] = cachedLastPause [i];
				offset [i] = cachedOffset [i];
				offsetLimit [i] = cachedoffsetLimit [i];
			}
		}
	}

	/// <summary>
	/// Updates the U and V offset of the final texture
	/// </summary>
	private void UpdateOffset () {
		//work out our offset
		for (int i = 0; i < pause.Length; i++) {
			// When the pause interval has passed, the pause ends and the next stop moves one ad
			// length further on.
			if (pause [i] && (Time.time - lastPause [i] > pauseInterval [i])) {
				pause [i] = false;
				offsetLimit [i] += adLength;
			}
			// Offsets and limits both start at 0, so every material begins with a pause. In y mode
			// (ad length 0.25) the stops fall at 0.25, 0.5, 0.75 and 1, and then the cycle wraps.
			if (offset [i] >= offsetLimit [i] && !pause [i]) {
				pause [i] = true;
				lastPause [i] = Time.time;
			}
			// UV offsets repeat every whole unit, so the offset wraps back to 0. The limit wraps
			// to one ad length so the stops start over.
			if (offset [i] > uvLimit) { // when the offset surpasses 1 (UV limit) it resets	
				offset [i] = 0;
			}
			if (offsetLimit [i] > uvLimit) { // when the offset surpasses 1 (UV limit) it resets	
				offsetLimit [i] = adLength;
			}
		}
	}

	/// <summary>
	/// Initialises the animation with random values for each animated material
	/// </summary>
	private void Start () {
		// init arrays
		pause = new bool[GetComponent<Renderer>().sharedMaterials.Length];
		pauseInterval = new float[GetComponent<Renderer>().sharedMaterials.Length];
		lastPause = new float[GetComponent<Renderer>().sharedMaterials.Length];
		offset = new float[GetComponent<Renderer>().sharedMaterials.Length];
		offsetLimit = new float[GetComponent<Renderer>().sharedMaterials.Length];

		// init pause interval with randomness
		for (int i = 0; i < pauseInterval.Length; i++) {
			// Each material gets its own interval between pauseIntervalBase and pauseIntervalBase
			// plus randomFactor, 3 to 4 seconds with the defaults, so the boards do not pause in
			// step.
			pauseInterval[i] = pauseIntervalBase + Random.Range (0, randomFactor);
		}
	}

	/// <summary>
	/// Sets the initial values for maintainability
	/// </summary>
	void Reset(){
		scrollSpeed = defaultScrollSpeed;
		pauseIntervalBase = defaultPauseInterval;
		direction = ScrollDirection.x;
	}

	private void Update () {
		// go through materials
		for(int i=0;i<checkboxes.Length;i++) {
			// Skips checkbox entries past the current material count, for example after materials
			// were removed and before UpdateMaterialList has run.
			if (i >= GetComponent<Renderer>().materials.Length) {
				continue;
			}
			// only animate when we should
			if(checkboxes[i] && !pause[i]) {
				offset[i] += Time.deltaTime * scrollSpeed;
				Vector2 newOffset = new Vector2(0.0f, 0.0f);
				
				switch(direction) {
				case ScrollDirection.x:
					newOffset = new Vector2(offset[i], 0.0f);
					// adLength is shared by all materials and set only while one is scrolling.
					// UpdateOffset uses whichever value was set last.
					adLength = horizontalLimit;
					break;
				case ScrollDirection.y:
					newOffset = new Vector2(0.0f, offset[i]);
					adLength = verticalLimit;
					break;
				case ScrollDirection.xy:
					newOffset = new Vector2(offset[i], offset[i]);
					adLength = horizontalLimit;
					break;
				}
				// set texture offset
				GetComponent<Renderer>().materials[i].SetTextureOffset(textureParameter, newOffset);
			}
		}
		UpdateOffset();
	}
}
