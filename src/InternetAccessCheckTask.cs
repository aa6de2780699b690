using UnityEngine;

public class InternetAccessCheckTask : GameFramework.Task, System.IDisposable
{
    public InternetAccessCheckTask()
    {
        
    }

    /// <summary>
    /// Hides the base Status; DoExecute rewrites it on every call and returns it.
    /// </summary>
    public new GameFramework.Task.Status Status { get; protected set; }

    private float currentTimer;
    private WWW _internetAccessChecker;
    private const float MAX_WWW_WAIT = 15f;

    protected override void DoStart()
    {
        base.DoStart();

        // Resetting the timer gives each start a full fifteen seconds before the timeout branch
        // fires.
        currentTimer = 0;
		_internetAccessChecker = new WWW("http://www.google.com");
    }

    protected override GameFramework.Task.Status DoExecute(float deltaTime)
    {
        base.DoExecute(deltaTime);
        // Stays Running unless one of the branches below settles the result this frame.
        Status = GameFramework.Task.Status.Running;
        currentTimer = currentTimer + deltaTime;
        // The timeout is checked first, so a request finishing after fifteen seconds still fails;
        // at 0.5 per frame, the thirtieth call reaches 15.
        if (currentTimer >= MAX_WWW_WAIT)
            Status = GameFramework.Task.Status.Failed; // Check internet access timeout -> fail
        else if (_internetAccessChecker == null)
            Status = GameFramework.Task.Status.Failed; // Check internet null ref
        else if (_internetAccessChecker.isDone)
        {
            // Success needs both an empty error and a non-empty response body.
            if (string.IsNullOrEmpty(_internetAccessChecker.error) && _internetAccessChecker.bytes.Length > 0)
                Status = GameFramework.Task.Status.Succeeded; // Check internet succeeded
            else
                Status = GameFramework.Task.Status.Failed; // Check internet failed
        }
        return Status;
    }

    public virtual void Dispose()
    {
    }

    public virtual void Cancel()
    {
    }
}
