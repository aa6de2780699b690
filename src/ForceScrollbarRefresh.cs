/*
 * ForceRefresh hides the scroll bar, then a coroutine shows it again about 0.01 seconds later with
 * bar size 0.2 and value 0.
 */
using UnityEngine;
using System.Collections;

public class ForceScrollbarRefresh : MonoBehaviour {

	public GameObject ScrollBar;

	void ForceRefresh()
	{
		ScrollBar.GetComponent<UIScrollBar>().alpha = 0.0f;
		StartCoroutine (NudgeScrollBar ());
	}

	IEnumerator NudgeScrollBar()
	{
		yield return new WaitForSeconds (0.01f);
		ScrollBar.GetComponent<UIScrollBar>().alpha = 1.0f;
		ScrollBar.GetComponent<UIScrollBar>().barSize = 0.2f;
		ScrollBar.GetComponent<UIScrollBar>().value = 0.0f;
	}
}
