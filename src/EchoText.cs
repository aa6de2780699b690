using UnityEngine;

public class EchoText : MonoBehaviour {

	public GameObject TextToEcho;

	// Update is called once per frame
	void Update () {
		// Overwrites this label every frame, so edits made to it directly do not stick.
		this.GetComponent<UILabel>().text = TextToEcho.GetComponent<UILabel>().text;
	}
}
