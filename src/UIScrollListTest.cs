using UnityEngine;
using System.Collections.Generic;
using Game;			// UINavigation.eLoopType, UISound.SoundEvent, UIScrollList, UIRenderer

/// <summary>
/// Builds two scroll lists of six buttons each. Every selection hands focus to the next of three
/// devices.
/// </summary>
public class UIScrollListTest : MonoBehaviour
{
	private const int buttonCount = 6;
	
	[SerializeField]
	private GameObject listA;
	[SerializeField]
	private GameObject listB;
	[SerializeField]
	private GameObject buttonRenderer;
	
	/// <summary>
	/// Cast to GameFramework.Device. Each selection moves it through 0, 1, 2 and then wraps back to
	/// 0.
	/// </summary>
	private int _activeController = 0;
	
	/// <summary>
	/// Each inner list holds one renderer, so each row is a single button. List A's six rows come
	/// first, then list B's, twelve in all.
	/// </summary>
	private List<List<GameObject>> _nav = new List<List<GameObject>>();
		
	private void Start ()
	{
		Game.InputUtils.Initialize();
		
		UIScrollList<CommonButtonData> slA = new UIScrollList<CommonButtonData>(listA, buttonRenderer, buttonCount, new Vector3(0, -75, 0));
		SetData (slA, _nav);
		slA.OnScrollListEvent += OnScrollListEvent;
		
		UIScrollList<CommonButtonData> slB = new UIScrollList<CommonButtonData>(listB, buttonRenderer, buttonCount, new Vector3(0, -75, 0));
		SetData (slB, _nav);
		slB.OnScrollListEvent += OnScrollListEvent;
		
		UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_nav, (GameFramework.Device)_activeController, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false);
		// _nav[0][0] is list A's first button, because A's rows were added first.
		UIScreenViewMgr.Instance.FocusController.SetFocus(_nav[0][0], (GameFramework.Device)_activeController);	// first item
		UIScreenViewMgr.Instance.FocusController.Activate(); // need to call to update the states
	}
	
	/// <summary>
	/// Fills the list with Uid 0..5, labelled "Button0".."Button5", then appends one nav row per
	/// renderer. Renderers must have at least buttons.Count entries, or the indexing throws.
	/// </summary>
	private void SetData(UIScrollList<CommonButtonData> scrollList, List<List<GameObject>> nav)
	{
		List<CommonButtonData> buttons = new List<CommonButtonData>();
		for (int i = 0; i < buttonCount; i++)
		{
			CommonButtonData buttonData = new CommonButtonData();
			buttonData.Uid = i;
			buttonData.Label = "Button" + i;
			buttons.Add (buttonData);
		}
		
		scrollList.SetData (buttons);
		
		for (int i = 0; i < buttons.Count; i++)
		{
			List<GameObject> col = new List<GameObject>();
			col.Add (scrollList.Renderers[i].gameObject);
			nav.Add (col);
		}
	}
	
	/// <summary>
	/// For focus and unfocus events, obj carries the renderer index. It is unboxed with (int)obj,
	/// so anything other than a boxed int throws.
	/// </summary>
	private void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<CommonButtonData> scrollList, GameFramework.Device device, object obj)
	{
		switch (scrollListEvent)
		{
		case eScrollListEvents.ItemSelected:
			// to demonstrate keyboard, gamepad, mouse being able to control the UI
			List<List<GameObject>> newNav = new List<List<GameObject>>();
			// Focus is parked on a one-item group under the current device before
			// _activeController advances.
			newNav.Add(new List<GameObject>{this.gameObject});
			
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(newNav, (GameFramework.Device)_activeController, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false);
			UIScreenViewMgr.Instance.FocusController.SetFocus(this.gameObject, (GameFramework.Device)_activeController); // just one item for the group (a button)
			UIScreenViewMgr.Instance.FocusController.Activate(); // need to call to update the states
			
			// move to the next device
			_activeController = (_activeController + 1) % 3;
			
			// assign back to the shared nav
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_nav, (GameFramework.Device)_activeController, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false);
			// Under the new device, the shared twelve-row group is restored and focus returns to
			// list A's first button.
			UIScreenViewMgr.Instance.FocusController.SetFocus(_nav[0][0], (GameFramework.Device)_activeController); // first item
			UIScreenViewMgr.Instance.FocusController.Activate(); // need to call to update the states
			break;
		case eScrollListEvents.ItemFocused:
			{
				// example of basic styling via script, but really should be a style that
				// gets changed in response to an event from the UIButton...if you need to use the same style for many buttons
				UIRenderer<CommonButtonData> renderer = scrollList.Renderers[(int)obj];
				UILabel labelComponent = renderer.GetComponentInChildren<UILabel>();
				// No alpha is given, so it is 1 and the focused label is opaque. The unfocused
				// colour below uses 0.5.
				labelComponent.color = new Color(0.08984375f, 0.23046875f, 0.4921875f);
				break;
			}
		case eScrollListEvents.ItemUnfocused:
			{
				// example of basic styling via script, but really should be a style that
				// gets changed in response to an event from the UIButton...if you need to use the same style for many buttons
				UIRenderer<CommonButtonData> renderer = scrollList.Renderers[(int)obj];
				UILabel labelComponent = renderer.GetComponentInChildren<UILabel>();
				labelComponent.color = new Color(0.9921875f, 0.9921875f, 0.9921875f, 0.5f);
				break;
			}
		}
	}
}
