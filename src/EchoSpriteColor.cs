using UnityEngine;

public class EchoSpriteColor : MonoBehaviour {

	public GameObject ObjectToEcho;

	// Update is called once per frame
	void Update () {
		// One-way copy every frame; both objects need a UISprite.
		this.GetComponent<UISprite>().color = ObjectToEcho.GetComponent<UISprite>().color;
	}
}
