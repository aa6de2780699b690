// Stand-in for UIRect (NGUI, a Unity UI library): the common base of widgets and panels. Holds
// the anchor offsets the game reads and writes, the cached transform and game object, and the
// alpha that each kind of rectangle keeps its own way.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One side's anchor: the pixel offset from the side of the target.</summary>
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public abstract float alpha { get; set; }
}
