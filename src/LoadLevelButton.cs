/*
 * A button that loads a scene. It goes down once the InputController has assigned it a touch. When
 * exactly one assigned touch is released inside the collider bounds, a load flag is set. The next
 * Update calls GameFlowManager.LoadScene before anything else and returns, so the load happens one
 * frame after the release.
 */
using UnityEngine;


public class LoadLevelButton : InputControl
{
    enum eState
    {
        up = 0,
        down,
    }

    eState me_state;

    public string         msz_level;
    public string         msz_loadingScreenPrefabResource;
    public TextMesh       mo_buttonText;
    bool                  mb_load;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        me_state = eState.up;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    // Update is called once per frame
    protected override void Update()
    {
        if(mb_load)
        {
            GameFlowManager.LoadScene(msz_level, msz_loadingScreenPrefabResource);
            mb_load = false;
            return;
        }
        base.Update();

        switch (me_state) 
        {
            case eState.up:
            {
                // AssignedTouches is null until the controller first assigns this control a touch,
                // so only this state checks for null.
                if(AssignedTouches != null && AssignedTouches.Count > 0)
                {
                    me_state = eState.down;
                }
            }
            break;

            case eState.down:
            {
                if(AssignedTouches.Count > 0)
                {
                    // With two or more touches assigned, the button stays down and nothing fires
                    // until the extra touches are removed.
                    if(AssignedTouches.Count == 1)
                    {
                        if(AssignedTouches[0].GetTouchInfo().IsReleased())
                        {
                            if(IsTouchInZone(AssignedTouches[0].GetTouchInfo().GetPosition()))
                            {
                                mb_load = true;
                                me_state = eState.up; 
                            }
                        }
                    }
                }
                else
                {
                    me_state = eState.up;   
                }

            }
            break;
        }
    }
}
