// Stand-in for UIGrid (NGUI, a Unity UI library): lays its children out in cells. Reposition
// places the children (the active ones when hideInactive is set), in their order, cell by cell:
// along x then down y for a horizontal arrangement, down y then along x for a vertical one,
// starting a new line after maxPerLine cells (0: a single line). It also lays them out once when
// it starts.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	/// <summary>The children in layout order: sibling order, or sorted by name or position.</summary>
	List<Transform> GetChildList()
	{
		Transform t = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		switch (sorting)
		{
			case Sorting.Alphabetic:
				list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
				break;
			case Sorting.Horizontal:
				list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
				break;
			case Sorting.Vertical:
				list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
				break;
		}
		return list;
	}

	/// <summary>The child at that place in the layout order, or null past the end.</summary>
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0;
		int y = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform child = list[i];
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
