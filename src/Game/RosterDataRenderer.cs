/*
 * Displays one roster entry in a list and tracks whether it has focus. Awake subscribes to the
 * shared FocusController's focus and unfocus events, and OnDestroy unsubscribes. Each event is
 * ignored unless it names this object. A click asks for focus on this object, and the focus event
 * that follows is what highlights the row.
 */
using System;
using UnityEngine;

namespace Game
{
	public class RosterDataRenderer : UIRenderer<RosterData>
	{
		public System.Action OnClickCallback = null;
		[SerializeField] private UILabel _rosterName = null;
		[SerializeField] private UILabel _time = null;
		[SerializeField] private UILabel _date = null;
		[SerializeField] private UISprite _buttonCallout = null;
		[SerializeField] private UISprite _background = null;
		public RosterData Data {get; protected set;}
		public UILabel RosterName { get { return _rosterName; }}
		public UISprite Background { get { return _background; } }
		/// <summary>
		/// Keeps the highlight from being applied again, or removed again, when focus events
		/// repeat.
		/// </summary>
		private bool _selected = false;

		public void OnClick()
		{
			OnClickCallback();
		}

		/// <summary>
		/// Highlight: black text and an active, fully opaque background.
		/// </summary>
		void OnFocusEvent(GameObject go, GameFramework.Device device)
		{
			if (go == gameObject && !_selected)
			{
				SetTextColor(Color.black);


				Background.gameObject.SetActive(true);
				
				Background.alpha = 1f;
				_selected = true;
			}


		}

		/// <summary>
		/// Restores light grey text and hides the background.
		/// </summary>
		void OnUnfocusEvent(GameObject go, GameFramework.Device device)
		{
			if (go == gameObject && _selected)
			{
				SetTextColor(new Color(0.8828125f, 0.8828125f, 0.8828125f));

				Background.gameObject.SetActive(false);

				Background.alpha = 0f;
				_selected = false;
			}


		}

		void SetTextColor(Color newColor)
		{
			_rosterName.color = newColor;
			_time.color = newColor;
			_date.color = newColor;
		}
		
		void Awake()
		{
			SetPlatformAtlas(ManagerSingleton<PromptsManager>.Instance.PromptAtlas);

			UIScreenViewMgr.Instance.FocusController.OnFocusEvent += OnFocusEvent;
			UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent += OnUnfocusEvent;

			// Focus is always requested for UnityInputDevice1, whichever device clicked.
			OnClickCallback = () =>
			{
				UIScreenViewMgr.Instance.FocusController.SetFocus(this.gameObject, GameFramework.Device.UnityInputDevice1, true);
			};
		}

		void OnDestroy()
		{
			UIScreenViewMgr.Instance.FocusController.OnFocusEvent -= OnFocusEvent;
			UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent -= OnUnfocusEvent;
		}
		
		public void SetPlatformAtlas(UIAtlas atlas)
		{
			_buttonCallout.atlas = atlas;
		}

		public override void SetData(RosterData obj)
		{
			Data = obj;

			// An empty name shows blank, and the current roster gets a localized suffix in
			// parentheses.
			if (Data.RosterName.Length > 0)
			{
				_rosterName.text = Data.RosterName;

				if (Data.CurrentRoster)
				{
					_rosterName.text += "  (" + Game.UILocalization.kRosterCurrentName + ")";
				}
			}
			else
			{
				_rosterName.text = string.Empty;
			}

			_date.text = string.Empty;
			_time.text = string.Empty;
			// Only the downloaded roster shows a timestamp, read from the RosterDownloadDate
			// preference into the time label; the date label stays empty.
			if (Data.RosterName == Game.UILocalization.kDownloadedRosterName)
			{
				string dateTime = PlayerPrefs.GetString("RosterDownloadDate",string.Empty);
				if (!String.IsNullOrEmpty(dateTime))
				{
					_time.text = dateTime;
				}
			}
		}
	}
}
