using UnityEngine;

public class EchoColor : MonoBehaviour {

	public GameObject ObjectToEcho;

	// Update is called once per frame
	void Update () {
		// One-way copy every frame, from the source texture's colour to this sprite.
		this.GetComponent<UISprite>().color = ObjectToEcho.GetComponent<UITexture>().color;
	}
}
