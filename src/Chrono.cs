/// <summary>
/// A stopwatch advanced by hand: Update adds the given time while it runs, GetTime reads the time
/// counted since the last Reset.
/// </summary>
public class Chrono
{
	private float mf_Time;
	private bool mb_Running;

	/// <summary>
	/// Back to zero, and stopped.
	/// </summary>
	public void Reset()
	{
		mf_Time = 0.0f;
		mb_Running = false;
	}

	public void Start()
	{
		mb_Running = true;
	}

	public void Update(float af_DeltaTime)
	{
		if (mb_Running)
		{
			mf_Time += af_DeltaTime;
		}
	}

	public float GetTime()
	{
		return mf_Time;
	}
}
