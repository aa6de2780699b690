/// <summary>
/// Easing curves: each gives the value at time t of a change from b by c over duration d.
/// </summary>
public static class Equations
{
	/// <summary>
	/// Linear: the value moves at a constant rate.
	/// </summary>
	public static float EaseNone(float t, float b, float c, float d)
	{
		return c * t / d + b;
	}

	/// <summary>
	/// Quadratic ease in and out: speeds up over the first half and slows down over the second.
	/// </summary>
	public static float EaseInOutQuad(float t, float b, float c, float d)
	{
		t /= d / 2.0f;
		if (t < 1.0f)
		{
			return c / 2.0f * t * t + b;
		}
		t -= 1.0f;
		return -c / 2.0f * (t * (t - 2.0f) - 1.0f) + b;
	}
}
