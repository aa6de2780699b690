/*
 * Editor-only overlay: Start finds the StateMachine on the same GameObject and destroys this
 * component outside the editor; OnGUI draws the current state's type name, or "NULL State!" when
 * there is none, at a fixed screen rectangle.
 */
using UnityEngine;

/// <summary>
/// Displays the currentState of a BaseStateMachine
/// </summary>
class StateMachineDebug : MonoBehaviour
{
    private StateMachine _stateMachine;

    public void Start()
    {
        // Looked up before the editor check, so it is set even in builds where the component is
        // then destroyed.
        _stateMachine = GetComponent<StateMachine>();

        if (!Application.isEditor)
        {
            Destroy(this);
        }
    }

    public void OnGUI()
    {
        GUI.skin.font = null;

        if (_stateMachine.GetCurrentState() != null)
        {
            GUI.Label(new Rect(10, 70, 400, 60), _stateMachine.GetCurrentState().GetStateName());
        }
        else
        {
            GUI.Label(new Rect(10, 70, 400, 60), "NULL State!");
        }
    }

	private void Update()
	{
        if (_stateMachine.GetCurrentState() != null)
        {
        }
	}
}
