using UnityEngine;

public class EchoTexture : MonoBehaviour {

	public GameObject ObjectToEcho;

	// Update is called once per frame
	void Update () {
		// Re-read every frame, so a texture swapped on the source shows here on the next frame.
		GetComponent<UITexture>().mainTexture = ObjectToEcho.GetComponent<UITexture>().mainTexture;
	}
}
