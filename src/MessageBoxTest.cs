/*
 * Opens a yes/no message box when UI_Action1 on controller 0 is held, at most once every five
 * seconds, runs the task each frame, and requests sign-in on a yes answer.
 */
using UnityEngine;
using Game.Messaging;

public class MessageBoxTest : MonoBehaviour
{
    const int CELL_MSGDIALOG_BUTTON_YES    = 0;
    const int CELL_MSGDIALOG_BUTTON_NO     = -1;

    MessageBoxYesNoTask _messagingTask;
    /// <summary>
    /// Starts at float.MinValue so the first press passes the cooldown.
    /// </summary>
    float time = float.MinValue;

	void Start () 
    {

	}
    
    void Update()
    {
        if (Input.GetButton(Game.InputUtils.GetInputName(Game.InputUtils.eInput.UI_Action1, 0)) && Time.time > time)
        {
            time = Time.time + 5.0f;
            _messagingTask = new MessageBoxYesNoTask("Title", "Message");
        }

        if (_messagingTask != null)
        {
            GameFramework.Task.Status status = _messagingTask.Execute (Time.deltaTime);
            if (status == GameFramework.Task.Status.Succeeded)
            {
                OnMessageResult(_messagingTask.MessageResult);
            }
        }    
    }

    void OnMessageResult(int result)
    {
        if (result == CELL_MSGDIALOG_BUTTON_YES)
        {
            Game.Core.RequestSignIn (false);
        }  
        // Disposed and cleared for any answer, so Update stops executing the finished task.
        _messagingTask.Dispose();
        _messagingTask = null;
    }
}
