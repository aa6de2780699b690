/*
 * ActionTimer - this class is a basic Timer that runs an action after a specified amount of time
 * from the time it starts.  It provides an easy interface to use in cases where you need the UI
 * to respond a certain amount of time from when you initiated an action.
 */
using UnityEngine;
using System;
using GameFramework;

/// <summary>
/// Counts down once; the action fires on the Execute call after the time reaches zero, not in the
/// same call.
/// </summary>
public class ActionTimer
{
    bool _running = false;
    float _currentTime = 0.0f;
    float _delay;
    Action _action = null;

    public ActionTimer( float delay, Action action = null ) 
    {
        _delay = delay;
        _action = action;
    }

    public bool IsFinished 
    { 
        get 
        { 
            return !_running; 
        } 
    }

    public void Start()
    {
        _running = true;
        // Restarting resets the full delay even if already running.
        _currentTime = _delay;
    }

    public void Execute( float deltaTime ) 
    {
        if (!_running)
            return;

        // A zero or negative delay fires on the first Execute after Start.
        if (_currentTime <= 0.0f)
        {
            if (_action != null)
                _action();

            _running = false;
        }
        else
        {
            _currentTime -= deltaTime;
        }
    }
}
