/*
 * Groups renderers so they can be shown or hidden together, with nested groups following along.
 * Init, run from Awake and callable earlier since mb_Initialized makes later calls do nothing,
 * copies the inspector-assigned renderers into a working list, drops the array, and when
 * mb_AutoAddRenderers is set adds each renderer on this object and its children not already
 * listed. SetVisible enables or disables each listed renderer, then recurses into each sub-list.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisualList : MonoBehaviour {

    #region Scene Data

    public Renderer[] mto_Renderers;
    public VisualList[] mto_SubVisualLists;
    public bool mb_AutoAddRenderers = true;

    #endregion
    #region Data
    
    
    private List<Renderer> mto_ChildRenderers;
    
    private bool mb_Initialized = false;
    #endregion
    #region Init

    protected virtual void Awake()
    {
        this.Init();
    }

    public void Init()
    {
        if (!mb_Initialized)
        {
            //copy the scene-placed renderers to the working list
            mto_ChildRenderers = new List<Renderer>();
            for (int i = 0; i < mto_Renderers.Length; i++)
                mto_ChildRenderers.Add(mto_Renderers[i]);


            //auto add renderers from the transform
            mto_Renderers = null;
            if (mb_AutoAddRenderers)
            {
                Renderer[] childRenderers = GetComponentsInChildren<Renderer>();
                foreach (Renderer o_ChildRenderer in childRenderers)
                {
                    // A linear search by reference keeps a renderer already listed in the
                    // inspector from being added twice; the cost grows with the square of the
                    // renderer count.
                    Renderer rendererFound = mto_ChildRenderers.Find(
                        delegate(Renderer ao_Renderer)
                        {
                            return o_ChildRenderer == ao_Renderer;
                        }
                    );

                    if (rendererFound == null)
                    {
                        mto_ChildRenderers.Add(o_ChildRenderer);
                    }
                }
            }

            mb_Initialized = true;

        }
    }
    
   

    protected virtual void Start()
    {
        
    }

    #endregion

    #region Destroy

    protected virtual void OnDestroy()
    {
    }
    #endregion
    
    #region Visibility
    public void SetVisible(bool ab_Visible)
    {

        // Before Init the working list is null, so only the sub-lists are updated.
        if(mto_ChildRenderers != null)
        {
            foreach (Renderer rend in mto_ChildRenderers)
            {
                rend.enabled = ab_Visible;
            }
         }

        //set the visibility of the sub visibility lists
        foreach( VisualList visList in mto_SubVisualLists )
        {
            visList.SetVisible( ab_Visible );
        }

    }
    #endregion
}
