/*
 * Each frame, rewrites the UILabel text in upper case, assigning only when the text is not already
 * upper case.
 */
using UnityEngine;

public class ForceCaps : MonoBehaviour {

	// Update is called once per frame
	void Update () 
	{
		string currentText = this.GetComponent<UILabel>().text;
		if(currentText != this.GetComponent<UILabel>().text.ToUpper())
		{
			this.GetComponent<UILabel>().text = this.GetComponent<UILabel>().text.ToUpper();
		}
	}
}
