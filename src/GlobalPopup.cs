/*
 * Shows queued modal popups one at a time, each with a title, body, prompt and close callback.
 * ShowGlobalPopup only enqueues a request. When no popup is being processed, Update dequeues the
 * next one, uppercases its title and prompt, disables shared input and shows the panel. While a
 * popup is open, Update polls the UI select button of that popup's device; on release it runs the
 * callback. Input is re-enabled and the panel hidden only when nothing else is queued.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalPopup : MonoBehaviour {

    /// <summary>
    /// Holds one pending request until Update takes it from the queue.
    /// </summary>
    class GlobalPopupData
    {
        public string Title;
        public string Body;
        public string Message;
        public Action OnClosedCb;
        public GameFramework.Device CurrentDevice;

        public GlobalPopupData(string title, string body, string message, Action onClosedCb, GameFramework.Device currentDevice)
        {
            Title = title;
            Body = body;
            Message = message;
            OnClosedCb = onClosedCb;
            CurrentDevice = currentDevice;
        }
    }
   

    [SerializeField]
    private UILabel gpTitle;
    [SerializeField]
    private UILabel gpBody;
    [SerializeField]
    private UILabel gpPromptMessage;
    [SerializeField]
    private GameObject popupPanel;

    private Action onClosedCb;

    GameFramework.Device currentDevice;

    /// <summary>
    /// True from the moment a popup is shown until its select release is handled, and it blocks
    /// dequeuing the next popup.
    /// </summary>
    bool processingPopup = false;

    private Queue<GlobalPopupData> globalPopupQueue = new Queue<GlobalPopupData>();

    public void ShowGlobalPopup(string title, string body, string promptMessage, GameFramework.Device device, Action cb)
    {
        GlobalPopupData gpData = new GlobalPopupData(title, body, promptMessage, cb, device);
        globalPopupQueue.Enqueue(gpData);
    }

    void OnDestroy()
    {
        globalPopupQueue = null;
    }

    void Update()
    {
        if (globalPopupQueue.Count > 0 && !processingPopup)
        {
            GlobalPopupData data = globalPopupQueue.Dequeue();
            gpTitle.text = data.Title.ToUpper();
            gpBody.text = data.Body;
            gpPromptMessage.text = data.Message.ToUpper();
            onClosedCb = data.OnClosedCb;
            currentDevice = data.CurrentDevice;

            processingPopup = true;

            data = null;
            InputManagerAbstractionLayer.Instance.InputsEnabled = false;
            popupPanel.SetActive(true);
        }

        if (processingPopup)
        {
            // Set again every frame, so input stays disabled for as long as the popup is open.
            InputManagerAbstractionLayer.Instance.InputsEnabled = false;
            var continuePressed = InputManagerAbstractionLayer.Instance.GetButtonUp(Game.InputUtils.GetInputName(Game.InputUtils.eInput.UI_Select, (int)currentDevice), true);
            if (continuePressed)
            {
                processingPopup = false;
                if (onClosedCb != null)
                {
                    onClosedCb();
                }
                // If more popups are queued, the panel stays active and the next frame fills it
                // with the next one.
                if (globalPopupQueue.Count == 0)
                {
                    InputManagerAbstractionLayer.Instance.InputsEnabled = true;
                    popupPanel.SetActive(false);
                }
            }
        }
    }
}
