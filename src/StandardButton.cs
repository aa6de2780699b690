/*
 * A tap button. Once the InputController assigns it a touch, it goes down. When that single touch
 * is released inside the collider bounds, it returns up, runs the optional callback and presses
 * its mapped button on the InputController. While GameFlowManager reports loading, the state is
 * left as it is.
 */
using UnityEngine;
public class StandardButton : InputControl
{
    enum eState
    {
        ke_Up = 0,
        ke_Down
    }

    eState me_State;
    public delegate void ButtonCallback();
    private ButtonCallback mo_ButtonCallback;

    protected override void Awake()
    {
        base.Awake();
        me_State = eState.ke_Up;
    }

    // Start is called just before any of the
    // Update methods is called the first time.
    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void SetButtonCallback(ButtonCallback ao_ButtonCallback)
    {
        mo_ButtonCallback = ao_ButtonCallback;
    }

    // Update is called once per frame
	protected override void Update()
    {
        base.Update();

		if( GameFlowManager.IsLoading() )
		{
		    return;
		}
					
		switch( me_State )
		{
			case eState.ke_Up:
			{
				if( AssignedTouches != null && AssignedTouches.Count > 0)
				{
					me_State = eState.ke_Down;
				}
			}
			break;
			
			case eState.ke_Down:
			{
                if( AssignedTouches.Count > 0)
				{
                    if (AssignedTouches.Count == 1)
                    {
                        if (AssignedTouches[0].GetTouchInfo().IsReleased())
                        {
                            if (IsTouchInZone(AssignedTouches[0].GetTouchInfo().GetPosition()))
                            {
                                me_State = eState.ke_Up;
                                if (mo_ButtonCallback != null)
                                {
                                    mo_ButtonCallback();
                                }
                                // The press goes into the Buttons pending array, so IsButtonDown
                                // reports it only after the controller's next Buttons.Update;
                                // ke_None is ignored there.
                                InputController.GetInstance().ButtonDown(me_MappedButton);
                            }
                        }
                    }
				}
				else
				{
					// Once every assigned touch has been removed, for example after a release
					// outside the bounds, the button goes back up without firing.
					me_State = eState.ke_Up;	
				}
				
			}
			break;
		}
    }

    protected override void LateUpdate()
    {
    }
}
