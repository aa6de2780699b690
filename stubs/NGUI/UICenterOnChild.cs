// Stand-in for UICenterOnChild (NGUI, a Unity UI library): sits on the content of a scroll
// view and brings one child to the centre of the panel with a spring (SpringPanel), along the
// scroll view's direction. When it starts it centres the child nearest the centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;

	/// <summary>Called with the child each time one is centred.</summary>
	public OnCenterCallback onCenter;

	GameObject _centeredObject;

	/// <summary>The child last centred.</summary>
	public GameObject centeredObject { get { return _centeredObject; } }

	void Start()
	{
		if (_centeredObject == null) Recenter();
	}

	static Vector3 PanelCenter(UIPanel panel)
	{
		Vector3[] corners = panel.worldCorners;
		return (corners[0] + corners[2]) * 0.5f;
	}

	/// <summary>Centres the active child nearest the centre of the panel.</summary>
	void Recenter()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		Vector3 center = PanelCenter(panel);
		Transform closest = null;
		float best = float.MaxValue;
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			float d = (child.position - center).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = child;
			}
		}
		if (closest != null) CenterOn(closest);
	}

	/// <summary>Springs the panel so that the target comes to its centre, and reports it through onCenter.</summary>
	public void CenterOn(Transform target)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;

		Transform panelTransform = panel.cachedTransform;
		Vector3 offset = panelTransform.InverseTransformPoint(target.position) - panelTransform.InverseTransformPoint(PanelCenter(panel));
		UIScrollView scrollView = panel.GetComponent<UIScrollView>();
		if (scrollView != null)
		{
			if (scrollView.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
			else if (scrollView.movement == UIScrollView.Movement.Vertical) offset.x = 0f;
		}
		offset.z = 0f;

		SpringPanel.Begin(panel.cachedGameObject, panelTransform.localPosition - offset, springStrength);
		_centeredObject = target.gameObject;
		if (onCenter != null) onCenter(_centeredObject);
	}
}
