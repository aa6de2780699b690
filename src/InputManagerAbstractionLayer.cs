/*
 * Holds input events that other code pushes in by name, each with a power and a three-stage
 * status, and answers button and axis queries from them. AddInput marks a name Added on its first
 * push and Ongoing on later pushes. Each Update moves every entry to Ending and removes entries
 * that were already Ending, so an input that is not pushed again disappears on the second Update
 * after its last push. GetButton is true while an entry exists, GetButtonDown only while it is
 * Added, and GetButtonUp only while it is Ending. Instance creates a GameObject to host the
 * component the first time it is read.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework.debug;
using GameFramework.debug.control;

//This class was designed to standarized the way the components interacts with the input layer

public class InputManagerAbstractionLayer : MonoBehaviour
{
	public static bool isTwoPlayerLayout = false;
	
    private enum InputStatus
    {
        Added,
        Ongoing,
        Ending
    }

    private class InputInformation
    {
        public InputStatus Status;
        public float Power;
    }

    #region Static singleton property

    private static InputManagerAbstractionLayer instance;

    public static InputManagerAbstractionLayer Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access creates the host GameObject and sets the default flags.
                instance = new GameObject("InputManagerAbstractionLayer").AddComponent<InputManagerAbstractionLayer>();
                instance.InputsEnabled = true;
                // Goes through Instance, which by now returns the object assigned just above.
                Instance.AllowOnlyObserverUI = false;
                Instance.AllowOnlyControllerUI = false;
            }

            return instance;
        }
    }

    #endregion

    private Dictionary<string, InputInformation> currentFrameInputInformation = new Dictionary<string, InputInformation>();
    private GameFramework.debug.control.ObjectPage _controllerDebugPage;

    public InputManagerAbstractionLayer()
    {
        
    }

    #region Public Methods

    public System.Action OnUserBallControllerReadInput = delegate { };

    public void AddInput(string eventInput, float power = 1)
    {
        // A repeated push moves the entry to Ongoing, so GetButtonDown stops reporting it while
        // GetButton still does.
        if (currentFrameInputInformation.ContainsKey(eventInput))
        {
            InputInformation currentInputInformation = currentFrameInputInformation[eventInput];
            currentInputInformation.Power = power;
            currentInputInformation.Status = InputStatus.Ongoing;
        }
        else
        {
            currentFrameInputInformation.Add(eventInput, new InputInformation() {Power = power, Status = InputStatus.Added});
        }
    }

    public void Update()
    {
        // Names are collected first because the dictionary cannot be changed while it is being
        // enumerated.
        List<string> inputsToRemove = new List<string>();
        //the inputs ending are left of this frame but on the next frame they end up removed
        foreach (KeyValuePair<string, InputInformation> keyValue in currentFrameInputInformation)
        {
            if (keyValue.Value.Status == InputStatus.Ending)
            {
                inputsToRemove.Add(keyValue.Key);
            }
            else
            {
                // Example: AddInput("A") makes A Added. The next Update sets Ending, and the one
                // after removes A, unless AddInput runs in between and resets A to Ongoing.
                keyValue.Value.Status = InputStatus.Ending;
            }
        }

        foreach (string inputName in inputsToRemove)
        {
            currentFrameInputInformation.Remove(inputName);
        }
    }

    public bool GetButton(string eventName, bool bypassForDebugMenu=false)
    {
        return currentFrameInputInformation.ContainsKey(eventName);
    }

    public bool GetButtonDown(string eventName, bool bypassForDebugMenu = false)
    {
        // True only between the first push of a name and the next Update.
        return currentFrameInputInformation.ContainsKey(eventName) &&
            currentFrameInputInformation[eventName].Status == InputStatus.Added;
    }

    public bool GetButtonUp(string eventName, bool bypassForDebugMenu = false)
    {
        // True for every entry that Update has moved to Ending and that has not been pushed since.
        return currentFrameInputInformation.ContainsKey(eventName) &&
            currentFrameInputInformation[eventName].Status == InputStatus.Ending;
    }

    public float GetAxis(string axisName, bool bypassForDebugMenu = false)
    {
        if (currentFrameInputInformation.ContainsKey(axisName))
        {
            // Returns the power from the most recent push, which defaults to 1.
            return currentFrameInputInformation[axisName].Power;
        }
        return 0; 
    }

    public bool anyKey
    {
        get
        {
            // Any key on the Unity Input class, or any active touch, counts as input.
            return Input.anyKey || Input.touches.Length > 0;
        }
    }

    public Vector3 acceleration
    {
        get
        {
            return Input.acceleration;
        }
    }

    public string printInput()
    {
        string stringOut = string.Empty;

        foreach (KeyValuePair<string, InputInformation> keyValue in currentFrameInputInformation)
        {
            // Lists every entry with its key, power and status, one per line.
            stringOut += string.Format("\n Key :{0} Power :{1} Status :{2}", keyValue.Key, keyValue.Value.Power, keyValue.Value.Status);
        }
        return stringOut;
    }

    #endregion

    #region public properties

    public bool InputsEnabled { get; set; }
    public bool AllowOnlyObserverUI { get; set; }
	public bool AllowOnlyControllerUI { get; set; }
    #endregion
}
