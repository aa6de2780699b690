// Stand-in for UITweener (NGUI, a Unity UI library): the base of the tweens, which move a value
// from 'from' to 'to' over 'duration' seconds after 'delay', each frame in Update (real time when
// ignoreTimeScale is set, else game time). A tween played once stops at its end, switches itself
// off and runs its onFinished callbacks (one-shot ones are then dropped); Loop starts over,
// PingPong turns back.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool _started;
	float _startTime;
	float _factor;
	float _direction = 1f;

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!_started)
		{
			_started = true;
			_startTime = time + delay;
		}
		if (time < _startTime) return;

		_factor += duration > 0f ? _direction * dt / duration : _direction * 2f;

		if (style == Style.Loop)
		{
			if (_factor > 1f) _factor -= Mathf.FloorToInt(_factor);
			else if (_factor < 0f) _factor += Mathf.CeilToInt(-_factor);
		}
		else if (style == Style.PingPong)
		{
			if (_factor > 1f)
			{
				_factor = 1f - (_factor - Mathf.FloorToInt(_factor));
				_direction = -_direction;
			}
			else if (_factor < 0f)
			{
				_factor = -_factor;
				_factor -= Mathf.FloorToInt(_factor);
				_direction = -_direction;
			}
		}

		if (style == Style.Once && (_factor > 1f || _factor < 0f))
		{
			_factor = Mathf.Clamp01(_factor);
			Sample(_factor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(_factor, false);
		}
	}

	/// <summary>Applies the tween at that point of its course (0 start, 1 end).</summary>
	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		if (method == Method.EaseInOut) f = 0.5f - 0.5f * Mathf.Cos(Mathf.PI * f);
		OnUpdate(f, isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Plays from where the tween is towards its end.</summary>
	public void PlayForward()
	{
		_direction = 1f;
		enabled = true;
	}

	/// <summary>Goes back to the start of its course (the end when playing backwards), to be played again with its delay.</summary>
	public void ResetToBeginning()
	{
		_started = false;
		_factor = _direction < 0f ? 1f : 0f;
		Sample(_factor, false);
	}

	/// <summary>The tween of that type on the object (added when missing), set to play once forwards over the duration from its start.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp._started = false;
		comp._factor = 0f;
		comp._direction = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
