using UnityEngine;

public class CrowdTexAnim : MonoBehaviour
{
	//Time to wait before anim begins
	public float waitTime = 0f;
	//Number of frames in section
	public int numberOfFrames = 0;
	//Speed of animation
	public float FPS;
	//Whether the anim should loop or not
	public bool loop;
	//Whether to adjust the UVs
	public bool adjustUVs;
	//Allow third party modification of UVs as well as Posterization
	private bool bypassUVs = false;

	//Used internally
	private float currentFrame = 1f;
	private float prevTime;
	private float elapsedTime;
	private float startTime;

	//Posterization Values
	private float posX;
	private float posY;
	private float row;

	//Cache
	private Renderer crowdTexRenderer;
	private Vector2 cachedNewOffset = Vector2.zero;
	private Material[] cachedCrowdMaterials;

	private void Awake()
	{
		crowdTexRenderer = GetComponent <Renderer>();
	}

	private void Start()
	{
		prevTime = Time.time;
		startTime = Time.time;
		elapsedTime = 0f;

		if(bypassUVs)
		{
			Mesh mesh = GetComponent <MeshFilter>().mesh;
			var vertLength = mesh.uv.Length;
			for (int i = 0; i < vertLength; i++)
			{
				mesh.uv[i].y = (mesh.uv[i].y - 1)/numberOfFrames;
			}
		}
	}

	//Animates the texture:
	private void Update()
	{
		elapsedTime = Time.time - prevTime;

		// Nothing animates until waitTime seconds after Start. prevTime still counts from Start,
		// so a frame may step as soon as the wait ends.
		if (Time.time - startTime >= waitTime)
		{
			//Time to advance to next frame?
			if (elapsedTime > 1f / FPS && currentFrame <= numberOfFrames)
			{
				prevTime = Time.time; //Note prevTime's new value
				// The offset is taken from row before row advances, so the first step shows row 0.
				// With 4 frames, rows 0 to 3 give y offsets 0, -0.25, -0.5 and -0.75.
				posY = row / numberOfFrames;
				currentFrame++;
				row++;

				cachedNewOffset.x = posX;
				cachedNewOffset.y = -posY;
				cachedCrowdMaterials = crowdTexRenderer.sharedMaterials;
				for (int i = 0; i < cachedCrowdMaterials.Length; i++)
				{
					cachedCrowdMaterials[i].SetTextureOffset("_MainTex", cachedNewOffset);
				}

				if (row >= numberOfFrames) {
					row = 0;
				}

			}

			//Finished animating?
			if (loop && currentFrame > numberOfFrames) {
				currentFrame = 1f;
				row = 0;
			}
		}
	}
}
