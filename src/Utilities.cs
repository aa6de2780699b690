using System;
using UnityEngine;

/// <summary>
/// Helpers on object hierarchies (attaching, walking children, render layers and visibility) and
/// a few small value helpers.
/// </summary>
public static class Utilities
{
	/// <summary>
	/// Makes ao_Object a child of ao_Target, placed at the target's origin with its rotation. A
	/// null target detaches the object, which keeps its place in the world.
	/// </summary>
	public static void AttachObjectToTarget(Transform ao_Object, Transform ao_Target)
	{
		if (ao_Target == null)
		{
			ao_Object.parent = null;
			return;
		}

		ao_Object.parent = ao_Target;
		ao_Object.localPosition = Vector3.zero;
		ao_Object.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Clones the prefab and attaches the clone to the parent.
	/// </summary>
	public static T CreateAndAttachToObject<T>(T ao_Prefab, Transform ao_Parent) where T : Component
	{
		T instance = UnityEngine.Object.Instantiate(ao_Prefab);
		AttachObjectToTarget(instance.transform, ao_Parent);
		return instance;
	}

	/// <summary>
	/// Calls the action on every T component of the root and of all its descendants, active or
	/// not.
	/// </summary>
	public static void CallOnChildren<T>(Transform ao_Root, Action<T> ao_Action) where T : Component
	{
		T[] components = ao_Root.GetComponentsInChildren<T>(true);
		for (int i = 0; i < components.Length; ++i)
		{
			ao_Action(components[i]);
		}
	}

	/// <summary>
	/// Calls the action on the game object of the root and of each of its descendants.
	/// </summary>
	public static void CallOnChildGOs(Transform ao_Root, Action<GameObject> ao_Action)
	{
		ao_Action(ao_Root.gameObject);
		for (int i = 0; i < ao_Root.childCount; ++i)
		{
			CallOnChildGOs(ao_Root.GetChild(i), ao_Action);
		}
	}

	/// <summary>
	/// Puts the root and all its descendants on the named layer.
	/// </summary>
	public static void SetRenderLayer(Transform ao_Root, string asz_LayerName)
	{
		int layer = LayerMask.NameToLayer(asz_LayerName);
		CallOnChildGOs(ao_Root, go => go.layer = layer);
	}

	/// <summary>
	/// Turns every renderer of the root and its descendants on or off.
	/// </summary>
	public static void EnableRender(Transform ao_Root, bool ab_Enable)
	{
		CallOnChildren<Renderer>(ao_Root, r => r.enabled = ab_Enable);
	}

	/// <summary>
	/// The box holding the positions of every renderer under the root; an empty box at the root's
	/// position when there is none.
	/// </summary>
	public static Bounds GetRenderBounds(Transform ao_Root)
	{
		Renderer[] renderers = ao_Root.GetComponentsInChildren<Renderer>(true);
		if (renderers.Length == 0)
		{
			return new Bounds(ao_Root.position, Vector3.zero);
		}

		Vector3 min = renderers[0].transform.position;
		Vector3 max = min;
		for (int i = 1; i < renderers.Length; ++i)
		{
			Vector3 position = renderers[i].transform.position;
			min = new Vector3(Mathf.Min(min.x, position.x), Mathf.Min(min.y, position.y), Mathf.Min(min.z, position.z));
			max = new Vector3(Mathf.Max(max.x, position.x), Mathf.Max(max.y, position.y), Mathf.Max(max.z, position.z));
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	public static void Swap<T>(ref T a, ref T b)
	{
		T temp = a;
		a = b;
		b = temp;
	}

	/// <summary>
	/// af_Value as a fraction of af_Max, kept within 0 and 1.
	/// </summary>
	public static float ToClampedPercent(float af_Value, float af_Max)
	{
		return Mathf.Clamp01(af_Value / af_Max);
	}

	/// <summary>
	/// The UTF-8 bytes of the text.
	/// </summary>
	public static byte[] GetBytes(string asz_Text)
	{
		return System.Text.Encoding.UTF8.GetBytes(asz_Text);
	}
}
