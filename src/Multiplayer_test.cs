/*
 * Test harness that steers a chain of menu objects with controller input and shows bandwidth
 * figures read from a native tester. Start creates the tester handle and the main menu. Each
 * Update polls the Select and Back buttons and the vertical axis, then forwards them to the active
 * menu. A menu asks to switch by invoking OnTransitionTo with a target type, and a fresh instance
 * of that type replaces it. OnGUI refreshes the sent and received deltas about once a second, then
 * lets the active menu draw.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Multiplayer_test : MonoBehaviour {

	[DllImport ("X360")]
	private static extern System.IntPtr CreateBandwithTester();

	[DllImport ("X360")]
	private static extern void BandwithTester_Destroy(System.IntPtr native);

	[DllImport ("X360")]
	private static extern int BandwithTester_GetTotalReceived(System.IntPtr native);

	[DllImport ("X360")]
	private static extern int BandwithTester_GetTotalSent(System.IntPtr native);
	
	/// <summary>
	/// Native handle created in Start and passed to every BandwithTester_GetTotal call.
	/// </summary>
	private System.IntPtr _bt;

	private Multiplayer_test_BaseMenu _activeMenu;

	private const float _axisDeltaTime = 0.25f;

	enum Menu
	{
		Main = 0,
		Ranked = 1,
		Friendly = 2,
		HostRanked = 3,
	}

	void Start () {
		_bt = CreateBandwithTester();

		_activeMenu = new Multiplayer_test_MainMenu();
		_activeMenu.OnTransitionTo += OnTransitionTo;
	}

	void Update()
	{
		UpdateInputs();
	}

	/// <summary>
	/// Unsubscribing first means the outgoing menu can no longer call back. A type that matches no
	/// branch leaves the same menu active, and it is subscribed again.
	/// </summary>
	void OnTransitionTo(System.Type t)
	{
		_activeMenu.OnTransitionTo -= OnTransitionTo;

		if(typeof(Multiplayer_test_MainMenu) == t)
		{
			_activeMenu = new Multiplayer_test_MainMenu();
		}
		else if(typeof(Multiplayer_test_RankedMenu) == t)
		{
			_activeMenu = new Multiplayer_test_RankedMenu();
		}
		else if(typeof(Multiplayer_test_HostRankedMenu) == t)
		{
			_activeMenu = new Multiplayer_test_HostRankedMenu();
		}
		else if(typeof(Multiplayer_test_FriendlyMenu) == t)
		{
			_activeMenu = new Multiplayer_test_FriendlyMenu();
		}
		else if(typeof(Multiplayer_test_HostFriendlyMenu) == t)
		{
			_activeMenu = new Multiplayer_test_HostFriendlyMenu();
		}

		_activeMenu.OnTransitionTo += OnTransitionTo;
	}
	
	/// <summary>
	/// Each prefix is prepended to button and axis names, so one check covers every listed platform
	/// naming.
	/// </summary>
	static readonly string[] Platforms = new string[]
	{
		string.Empty,
		"X360_",
		"PS3_",
	};
	
	float _lastTime;
	int _totalReceived;
	int _totalSent;
	int _deltaReceived;
	int _deltaSent;
	
	public Texture _selectTex;
	public Texture _backTex;

	void OnGUI()
	{
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Format("Time: {0}", Time.time));
		GUI.Label(new Rect(0, 40, Screen.width, Screen.height), string.Format("Received kbps: {0}", _deltaReceived * 8.0f / 1000.0f));
		GUI.Label(new Rect(0, 80, Screen.width, Screen.height), string.Format("Sent kbps: {0}", _deltaSent * 8.0f / 1000.0f));
		
		// _lastTime is moved one second ahead after each sample, so the deltas cover roughly
		// one-second spans. The labels convert them with x8/1000; for example, a delta of 2500
		// shows as 20 kbps.
		if (Time.time > _lastTime)
		{
			int received = BandwithTester_GetTotalReceived(_bt);	
			int sent = BandwithTester_GetTotalSent(_bt);	
			_deltaReceived = received - _totalReceived;
			_deltaSent = sent - _totalSent;
			_totalReceived = received;
			_totalSent = sent;
			_lastTime = Time.time + 1.0f;
		}

		_activeMenu.OnGui(_selectTex, _backTex);
	}

	#region Input Methods

	/// <summary>
	/// Checks names built as {platform}UI_{button}_C{n} for controllers 0 to 3 under each prefix,
	/// and returns true on the first one pressed this frame.
	/// </summary>
	bool IsButtonPressed(string button)
	{
		foreach(string platform in Platforms)
		{
			for (int controllerNum = 0 ; controllerNum < 4 ; controllerNum++)
			{
				if (Input.GetButtonDown(string.Format("{0}UI_{1}_C{2}", platform, button, controllerNum)))
				{
					return true;
				}
			}
		}
		return false;
	}

	float _axisLastTime = 0.0f;

	bool IsAxis(string axis, float value)
	{
		// The throttle is shared by every axis check: once one fires, all return false for 0.25 s,
		// so a held stick moves the selection at most four times a second.
		if(Time.time <= _axisLastTime + _axisDeltaTime)
			return false;

		foreach(string platform in Platforms)
		{
			for (int controllerNum = 0 ; controllerNum < 4 ; controllerNum++)
			{
				// The sign of value picks the direction: positive needs the axis reading above it,
				// negative needs it below. For example, -0.5 fires when the stick reads -0.7.
				if(0.0f < value)
				{
					if(value < Input.GetAxis(string.Format("{0}{1}_C{2}", platform, axis, controllerNum)))
					{
						_axisLastTime = Time.time;
						return true;
					}
				}
				else
				{
					if(value > Input.GetAxis(string.Format("{0}{1}_C{2}", platform, axis, controllerNum)))
					{
						_axisLastTime = Time.time;
						return true;
					}
				}
			}
		}
		return false;
	}

	void UpdateInputs()
	{
		if (IsButtonPressed("Select"))
		{
			_activeMenu.OnSelectBtn();
		}

		if(IsButtonPressed("Back"))
		{
			_activeMenu.OnBackBtn();
		}

		// Because the throttle is shared, whichever direction fires first blocks the other, so at
		// most one of OnAxisDown and OnAxisUp runs in a frame.
		if(IsAxis("AnalogVertical", -0.5f))
		{
			_activeMenu.OnAxisDown();
		}

		if(IsAxis("AnalogVertical", 0.5f))
		{
			_activeMenu.OnAxisUp();
		}
	}

	#endregion
}
