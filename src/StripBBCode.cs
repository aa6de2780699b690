/*
 * Every frame, removes [b], [/b], [i] and [/i] from the UILabel's text, leaving any other tags in
 * place.
 */
using UnityEngine;

public class StripBBCode : MonoBehaviour {

	// Update is called once per frame
	void Update () 
	{
		// The text is assigned back even when no tag was present.
		this.GetComponent<UILabel>().text = this.GetComponent<UILabel>().text.Replace ("[b]", string.Empty);
		this.GetComponent<UILabel>().text = this.GetComponent<UILabel>().text.Replace ("[/b]", string.Empty);

		this.GetComponent<UILabel>().text = this.GetComponent<UILabel>().text.Replace ("[i]", string.Empty);
		this.GetComponent<UILabel>().text = this.GetComponent<UILabel>().text.Replace ("[/i]", string.Empty);
	}
}
