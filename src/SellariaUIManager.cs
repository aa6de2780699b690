/*
 * A singleton that holds the UI root and cameras and converts between Unity screen pixels and
 * centered UI coordinates. Awake caches the root's manual height as the UI height, and the UI
 * width is derived from it using the screen's current aspect ratio. Hit tests convert mouse and
 * touch positions to UI space, sum a widget's local positions up to the root, and compare the
 * point against the collider's extents. UpdateFonts swaps each child label's font through
 * LocalizedFonts.
 */
using UnityEngine;

using System.Collections.Generic;

using Game;

public class SellariaUIManager : ManagerSingleton<SellariaUIManager>
{
    [SerializeField]
    UIRoot _uiRoot;
    public UIRoot UIRoot
    {
        get { return _uiRoot; }
    }

    [SerializeField]
    public UICamera NGUICamera;

    [SerializeField]
    UICamera _nguiForegroundCamera;
    public UICamera NGUIForegroundCamera
    {
        get { return _nguiForegroundCamera; }
    }

    public float NGUIScreenHeight { get; private set; }
    public float NGUIScreenWidth
    {
        // Recomputed on each read, so resolution changes are picked up. For example, height 720 on
        // a 1920x1080 screen gives 720*1920/1080 = 1280. The setter discards its value.
        get { return NGUIScreenHeight*((float)Screen.width/(float)Screen.height); }
        private set { }
    }

    #region Monobehaviours

	protected override void Awake()
    {
        base.Awake();
        // Read once here, so later changes to manualHeight do not affect the conversions.
        NGUIScreenHeight = _uiRoot.manualHeight;

        QualityManager.InitializeQuality();
    }

    public Vector2 UnityToNGUIPoint(Vector3 pos)
    {
        return UnityToNGUIPoint(new Vector2(pos.x, pos.y));
    }

    /// <summary>
    /// Scales pixels to UI units and moves the origin from the bottom-left corner to the screen
    /// centre. With a 1280x720 UI on a 1920x1080 screen, pixel (960,540) becomes
    /// (960*1280/1920-640, 540*720/1080-360) = (0,0).
    /// </summary>
    public Vector2 UnityToNGUIPoint(Vector2 pos)
    {
        Vector2 ret = Vector2.zero;
        ret.x = pos.x * NGUIScreenWidth / Screen.width - NGUIScreenWidth / 2;
        ret.y = pos.y * NGUIScreenHeight / Screen.height - NGUIScreenHeight / 2;
        return ret;
    }

    public Vector2 NGUIToUnityPoint(Vector3 pos)
    {
        return NGUIToUnityPoint(new Vector2(pos.x, pos.y));
    }

    /// <summary>
    /// Exact inverse of UnityToNGUIPoint: it adds back half the UI size, then scales to pixels. In
    /// the 1280x720 on 1920x1080 case, UI (0,0) returns to (960,540).
    /// </summary>
    public Vector2 NGUIToUnityPoint(Vector2 pos)
    {
        Vector2 ret = Vector2.zero;
        ret.x = (pos.x + NGUIScreenWidth / 2) * Screen.width / NGUIScreenWidth;
        ret.y = (pos.y + NGUIScreenHeight / 2) * Screen.height / NGUIScreenHeight;
        return ret;
    }
    
    /// <summary>
    /// Returns the first touch that lands on the widget's collider, or simply the first touch when
    /// widget is null. If no touch qualifies, it falls back to the mouse position, which is
    /// converted up front.
    /// </summary>
    public Vector2 GetNGUICoordinateFromInput(GameObject widget = null)
    {
        Vector2 returnVector = SellariaUIManager.Instance.UnityToNGUIPoint(Input.mousePosition);

        // Looked up once, before the loop. With a null widget both stay null, and the
        // short-circuit below skips the hit test.
        Collider coll = widget == null ? null : widget.GetComponent<Collider>();
        Transform tran = widget == null ? null : widget.transform;

        foreach (Touch touch in Input.touches)
        {
            Vector2 candidate = SellariaUIManager.Instance.UnityToNGUIPoint(touch.position);

            if (widget == null || IsSpecificInputOnButton(coll, tran, candidate))
            {
                return candidate;
            }
        }

        return returnVector;
    }
    
    public LocalizedFontList LocalizedFonts { get; set; }

    public void UpdateFonts()
    {
        Utilities.CallOnChildren<UILabel>(transform, UpdateFont);
    }
    
    /// <summary>
    /// Labels are left unchanged until LocalizedFonts is assigned.
    /// </summary>
    void UpdateFont(UILabel label)
    {
        if (LocalizedFonts != null)
        {
            label.ambigiousFont = LocalizedFonts.Get(label.ambigiousFont);
        }
    }

    /// <summary>
    /// Sums localPosition from the widget up to, but not including, the UI root, ignoring parent
    /// scale and rotation. The widget must sit under _uiRoot, or the walk reaches a null parent and
    /// throws.
    /// </summary>
    public Vector3 GetUIPostion(Transform widget)
    {
        Vector3 localPosition = Vector3.zero;

        while (widget != _uiRoot.transform)
        {
            localPosition += widget.localPosition;
            widget = widget.parent;
        }

        return localPosition;
    }

    public Vector3 GetOffsetUntilRoot(Transform widget)
    {
        Vector3 localPosition = Vector3.zero;
        // Starting at the parent leaves out the widget's own localPosition, so only the parent
        // chain's offset is summed.
        widget = widget.parent;

        while (widget != _uiRoot.transform)
        {
            localPosition += widget.localPosition;
            widget = widget.parent;
        }

        return localPosition;
    }

    public bool IsInputOnButton(GameObject widget)
    {
        // An inactive widget never counts as hit, even if a point lies inside its collider.
        if (!widget.activeSelf)
            return false;

        List<Vector2> cachedPositions = new List<Vector2>();
        bool returnBool = false;

        //check for the mouse
        cachedPositions.Add(SellariaUIManager.Instance.UnityToNGUIPoint(Input.mousePosition));

        //check for touches
        foreach (Touch t in Input.touches)
        {
            cachedPositions.Add(SellariaUIManager.Instance.UnityToNGUIPoint(t.position));
        }

        Collider widgetCollider = widget.GetComponent<Collider>();
        Transform widgetTransform = widget.transform;

        foreach (Vector2 input in cachedPositions)
        {
            // Uses OR without an early exit, so every cached position is tested. One hit from the
            // mouse or any touch makes the result true.
            returnBool |= IsSpecificInputOnButton(widgetCollider, widgetTransform, input);
        }

        return returnBool;
    }

    /// <summary>
    /// Compares only x and y against an axis-aligned box centered on the widget's summed UI
    /// position. Bounds are exclusive, so a point exactly on an edge misses. A null collider, or
    /// one that is neither a box nor a sphere, returns false.
    /// </summary>
    private bool IsSpecificInputOnButton(Collider widgetCollider, Transform widgetTransform, Vector2 input)
    {
        Vector3 position = SellariaUIManager.Instance.GetUIPostion(widgetTransform);
        Vector3 min = position;
        Vector3 max = position;

        if (widgetCollider is BoxCollider)
        {
            Vector3 proportion = ((BoxCollider)widgetCollider).size;

            proportion.x *= widgetTransform.localScale.x;
            proportion.y *= widgetTransform.localScale.y;
            proportion.z *= widgetTransform.localScale.z;

            // Half the box size scaled by the widget's own localScale. A 200x80 box at scale 1 and
            // position (0,0) accepts x in (-100,100) and y in (-40,40).
            proportion /= 2;

            min -= proportion;
            max += proportion;

            if (input.x > min.x && input.y > min.y && input.x < max.x && input.y < max.y)
            {
                return true;
            }
        }
        else if (widgetCollider is SphereCollider)
        {
            float size = ((SphereCollider)widgetCollider).radius;
            // The radius is used unscaled as a square half-extent, so points in the square's
            // corners outside the circle still count as hits.
            Vector3 proportion = new Vector3(size, size, size);

            min -= proportion;
            max += proportion;

            if (input.x > min.x && input.y > min.y && input.x < max.x && input.y < max.y)
            {
                return true;
            }
        }

        return false;
    }
    #endregion
}
