/*
 * Treats one stick quadrant of a device as a button by comparing the previous and the current
 * quadrant sample. Execute must run once per frame to shift the samples. The constructor seeds the
 * current sample, so a quadrant already held at construction does not report JustPressed on the
 * first Execute.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
public class StickQuadrantButton
{
	#region Members
	GameFramework.Device _device;
	 InputUtils.eInputQuadrant _prevQuadrant;
	 InputUtils.eInputQuadrant _currentQuadrant;
	 InputUtils.eInputQuadrant _quadrant;
	#endregion Members

	#region Constructors
	public StickQuadrantButton(GameFramework.Device device, InputUtils.eInputQuadrant quadrant)
	{
		_device = device;
		_quadrant = quadrant;
		_currentQuadrant = InputUtils.GetInputQuadrant((int)_device);
	}
	#endregion Constructors
	
	#region Instance Methods
	public void Execute(bool bypassForDebugMenu = false)
	{
		_prevQuadrant = _currentQuadrant;
		_currentQuadrant = InputUtils.GetInputQuadrant((int)_device, false, false, true);
	}
	#endregion Instance Methods

	#region Accessors
	public bool Pressed
	{
		get { return _currentQuadrant == _quadrant; }
	}

	public bool JustPressed
	{
		get
		{
			return Pressed && _prevQuadrant != _quadrant;
		}
	}

	public bool JustReleased
	{
		get
		{
			return !Pressed && _prevQuadrant == _quadrant;
		}
	}
	#endregion Accessors
}
}
