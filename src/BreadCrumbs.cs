using UnityEngine;
using System.Collections.Generic;

//Used for multi-screen flow
//Generates a number of "bread crumb" sprites to mark the current screen in the flow
//e.g. Page 2 of 4
//     *-*-X-*
public class BreadCrumbs : MonoBehaviour
{
    [SerializeField] private string _spriteName;
    [SerializeField] private UIAtlas _atlas;
    //Color of crumbs that are not active
    [SerializeField] private Color32 _inactiveColor;
    //Color of the crumb showing what page we are on
    [SerializeField] private Color32 _activeColor;
    [SerializeField] private float _crumbSpacing;
    //All sprites used are assumed to be the same size
    [SerializeField] private int _crumbSpriteWidth;
    [SerializeField] private int _crumbSpriteHeight;

    private List<UISprite> _crumbSprites = new List<UISprite>();
    private int _activeCrumbIndex = 0;

    public int ActiveCrumb
    {
        get { return _activeCrumbIndex; }
        // The index must be in [0, CrumbCount), or the list indexer throws. Every crumb is
        // recoloured on each set, so only one is ever active.
        set
        {
            _activeCrumbIndex = value;
            foreach (UISprite crumb in _crumbSprites)
            {
                crumb.color = _inactiveColor;
            }
            _crumbSprites[_activeCrumbIndex].color = _activeColor;
        }
    }

    public int CrumbCount
    {
        get
        {
            return _crumbSprites.Count;
        }
    }

    /// <summary>
    /// Each call appends crumbCount new sprites and keeps any earlier ones. A count of 0 makes the
    /// final ActiveCrumb = 0 throw.
    /// </summary>
    public void Initialize(int crumbCount, int depth)
    {
        //---Lay out the crumbs and store each sprite, centered in this object
        float initialXPosition = (crumbCount - 1) * _crumbSpacing;
        // This centres the row on this object. With 4 crumbs and spacing 10, the span is 30 and
        // the crumbs sit at -15, -5, 5 and 15.
        float currentXPosition = -initialXPosition / 2;
        for (int i = 0; i < crumbCount; i++)
        {
            GameObject crumbObject = new GameObject("BreadCrumb" + i);
            crumbObject.transform.parent = gameObject.transform;
            // Parenting keeps the world transform, so the local values are reset to follow this
            // object's rotation and scale.
            crumbObject.transform.localRotation = Quaternion.identity;
            crumbObject.transform.localScale = Vector3.one;
            crumbObject.transform.localPosition = new Vector3(currentXPosition, 0, 0);
            currentXPosition += _crumbSpacing;

            UISprite crumb = crumbObject.AddComponent<UISprite>();
            crumb.spriteName = _spriteName;
            crumb.atlas = _atlas;
            // All crumbs share one depth. Only their colour marks the active page.
            crumb.depth = depth;
            crumb.SetDimensions(_crumbSpriteWidth, _crumbSpriteHeight);
            _crumbSprites.Add(crumb);
        }

        ActiveCrumb = 0;
    }
}
