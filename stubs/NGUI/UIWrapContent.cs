// Stand-in for UIWrapContent (NGUI, a Unity UI library): content of a scroll view whose children
// sit one item size apart along the scroll direction. SortBasedOnScrollMovement orders the
// children by their position along that direction and sets them one item apart from the first.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	public void SortBasedOnScrollMovement()
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		bool horizontal = scrollView == null || scrollView.movement != UIScrollView.Movement.Vertical;

		Transform t = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i) children.Add(t.GetChild(i));
		if (horizontal) children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));

		for (int i = 0; i < children.Count; ++i)
		{
			Transform child = children[i];
			float z = child.localPosition.z;
			child.localPosition = horizontal ? new Vector3(i * itemSize, 0f, z) : new Vector3(0f, -i * itemSize, z);
		}
	}
}
