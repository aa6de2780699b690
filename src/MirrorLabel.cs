/*
 * Copies another label's text into this object's UILabel every frame.
 */
using UnityEngine;

public class MirrorLabel : MonoBehaviour 
{
	public UILabel LabelToMirror;
	private UILabel _label;
	
	void Awake()
	{
		_label = GetComponent<UILabel>();
	}
	
	void Update () 
	{
		_label.text = LabelToMirror.text;
	}
}
