/*
 * Abstract base for items placed in a section: subclasses fill themselves from a T through
 * SetObjectData, while size, bounds and alpha all come from one serialized NGUI widget.
 */
using UnityEngine;

public abstract class UISectionObject<T> : MonoBehaviour
{
    [SerializeField]
    private UIWidget boundsWidget;

    public Bounds ObjectBounds
    {
        get { return boundsWidget.CalculateBounds(); }
    }

    public float Width
    {
        get { return boundsWidget.width; }
    }

    public float Height
    {
        get { return boundsWidget.height; }
    }

    public void SetAlpha(float a) { boundsWidget.alpha = a; } 

    public abstract void SetObjectData(T obj);
    
    private void Awake()
    {
    }
}
