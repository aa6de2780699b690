/*
 * A singleton debug menu that shows a stack of pages in a panel across the left third of the
 * screen, laid out and drawn on each OnGUI pass. Push, Pop and SetTop keep only the top page
 * focused: each unfocuses the old top before changing the stack, focuses the new top after, then
 * UpdateTop shows the new top's title and content. Init must push the root page before calling
 * Hide, because Hide unfocuses the top page. Pages given to Add become children of the root page,
 * not entries on the stack.
 */
namespace GameFramework.debug
{

	using UnityEngine;

	using GameFramework.UI;

	/*
	 *  As a monobehaviour, we must have a public constructor
	 */
	public class DebugMenu : ManagerSingleton<DebugMenu>, IPageStack
	{
		public event System.Action OnHidden = () => { };

		private control.Page _rootPage = null;
		private System.Collections.Generic.List<control.Page> _stack = null;

		private Container _root = null;
		private Panel _background = null;
		private ScrollView _pageHolder = null;
		private Button backButton = null;

		private float kButtonWidth = 60;
		private float kButtonHeight = 40;

		public static readonly float kTargetPixelDensity = 300f;
		/*
		 *  UnityEngine.Screen.dpi is a measure of how many physical pixels take up one physical inch
		 */
		public static float GetScreenDPIRatio()
		{
			// Scales against 300 dpi, so 450 dpi gives 1.5 and a 60-pixel button becomes 90; a
			// reported dpi of 0 leaves sizes unscaled.
			if (Screen.dpi != 0)
			{
				return Screen.dpi / kTargetPixelDensity;
			}
			return 1;
		}

		protected override void Init()
		{
			//  Size the control buttons based on the pixel density we're running at
			kButtonWidth *= GetScreenDPIRatio();
			kButtonHeight *= GetScreenDPIRatio();

			_stack = new System.Collections.Generic.List<control.Page>();
			_root = new Container(0f, 0f);
			_background = new Panel(0f, 0f, Screen.width / 3, Screen.height, "Debug Menu");
			_root.Add(_background);

			backButton = new Button(5, 5, kButtonWidth, kButtonHeight, "<", OnPrev);
			_root.Add(backButton);

			var _closeButton = new Button(Screen.width / 3 - 5 - kButtonWidth, 5, kButtonWidth, kButtonHeight, "X", OnCloseClicked);

			_root.Add(_closeButton);

			_pageHolder = new ScrollView(5, 50, Screen.width / 3 - 5, Screen.height - 30);
			_root.Add(_pageHolder);

			_rootPage = new control.Page("Root");
			Push(_rootPage);

			Hide();
			DontDestroyOnLoad(gameObject);
		}

		public void OnUp()
		{
			if (TopPage != null)
			{
				TopPage.OnUp();
			}
		}

		public void OnDown()
		{
			if (TopPage != null)
			{
				TopPage.OnDown();
			}
		}

		public void OnEnter()
		{
			if (TopPage != null)
			{
				TopPage.OnEnter();
			}
		}

		public void OnBack()
		{
			// With only the root left, back closes the menu instead of emptying the stack.
			if (_stack.Count > 1)
			{
				Pop();
			}
			else
			{
				Hide();
			}
		}

		public void Add(control.Page page)
		{
			page.Stack = this;
			_rootPage.Add(page);
		}

		public void Remove(control.Page page)
		{
			_rootPage.Remove(page);
			page.Stack = null;

			// If this page is in the stack, jump all the way back to the root
			int pageIndex = _stack.IndexOf(page);
			// Pops until the stack is no longer than the page's index, removing the page and
			// everything above it; with [root, A, B] and A removed, two pops leave [root].
			if (pageIndex != -1)
			{
				while (_stack.Count > pageIndex)
				{
					Pop();
				}
			}
		}

		public void OnGUI()
		{
			_root.Layout();
			_root.Render();
		}

		public void Show()
		{
			_root.Visible = true;
			TopPage.OnFocus();
		}

		public void Hide()
		{
			TopPage.OnUnfocus();
			_root.Visible = false;
			OnHidden();
		}

		public bool IsVisible()
		{
			return _root.Visible;
		}

		/*
		 *  Pop the current page off and push the requested one on over it
		 */
		public void SetTop(control.Page page)
		{
			if (TopPage != null)
			{
				TopPage.OnUnfocus();
			}
			// PopInternal does nothing on an empty stack, so SetTop then acts as a plain push.
			PopInternal();
			page.Stack = this;
			_stack.Add(page);
			TopPage.OnFocus();
			UpdateTop();
		}

		public void Push(control.Page page)
		{
			page.Stack = this;

			if (TopPage != null)
			{
				TopPage.OnUnfocus();
			}

			_stack.Add(page);

			if (TopPage != null)
			{
				TopPage.OnFocus();
			}

			UpdateTop();
		}

		public void Pop()
		{
			if (TopPage != null)
			{
				TopPage.OnUnfocus();
			}

			PopInternal();

			if (TopPage != null)
			{
				TopPage.OnFocus();
			}

			UpdateTop();
		}

		private control.Page TopPage
		{
			get
			{
				control.Page top = null;
				if (_stack.Count > 0)
				{
					top = _stack[_stack.Count - 1];
				}
				return top;
			}
		}

		private void PopInternal()
		{
			if (_stack.Count > 0)
			{
				control.Page popped = TopPage;
				_stack.RemoveAt(_stack.Count - 1);
				popped.Stack = null;
			}
		}

		private void UpdateTop()
		{
			if (TopPage != null)
			{
				_background.Title = TopPage.Title;
				_pageHolder.Control = TopPage;
			}
		}

		/// <summary>
		/// Unlike OnBack, the back button never pops the root page and never hides the menu.
		/// </summary>
		void OnPrev(Button unused)
		{
			if (_stack.Count > 1)
			{
				Pop();
			}
		}

		private void OnCloseClicked(Button unused)
		{
			Hide();
		}
	}

}
