/*
 * Debug menu page: a container with a vertical list into which each added sub-page is placed as a
 * button. Clicking a button pushes that sub-page onto the page stack, and assigning Stack passes
 * the same stack down through every sub-page recursively. Up, down and enter navigation goes
 * straight to the list, and disposing a page disposes its sub-pages. Most operations do nothing
 * while the config debug flag is off.
 */
using GameFramework.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Game;

namespace GameFramework.debug.control
{
	public class Page : Container, IDisposable, INavigatable
	{
		/// <summary>
		/// This constructor neither adds the list to the container nor sets its margin.
		/// </summary>
		public Page() : base(0, 0)
		{
			list.Gap = 5;
		}

		public Page (String title) : base(0, 0)
		{
			Title = title;
            list.Gap = 5;

            // Integer arithmetic scales the 100-unit margin from a 1820-wide layout to the real
            // screen: 910 pixels give 50, 1000 pixels give 54 after truncation.
            list.MarginX = PAGE_MARGIN * UnityEngine.Screen.width / UI_ROOT_WIDTH;
            
			Add( list );
		}
		
		private const int UI_ROOT_WIDTH = 1820;
		private const int PAGE_MARGIN = 100;
		
		class SubPage
		{
			public SubPage(Button button, Page page)
			{
				Button = button;
				Page = page;
			}

			public Button Button { get; set; }
			public Page Page { get; set; }
		}
		
		private IPageStack _stack;
		private List<SubPage> _subPages = new List<SubPage>();

		public VLayout list = new VLayout(0, 0);

		public IPageStack Stack {
			get {
				return _stack;
			}
			set {
				// Propagates only on a change, so the recursion down the sub-page tree stops at
				// pages that already hold this stack.
				if(_stack != value)
				{
					_stack = value;
					_subPages.ForEach(
						sp => {
							sp.Page.Stack = Stack;
						});
				}
			}
		}
		
		public string Title { get; protected set; }

		public override void Dispose ()
		{
			RemoveAllSubPages();
		}

		public void Add(Page page)
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				// A page already present is not added a second time.
				if(!_subPages.Exists(sp => sp.Page == page))
				{
					float buttonWidth = 0;
					float buttonHeight = 0;

					buttonWidth = 60;
					buttonHeight = 40;

					buttonWidth *= DebugMenu.GetScreenDPIRatio();
					buttonHeight *= DebugMenu.GetScreenDPIRatio();

					var subPage = new SubPage( new Button( 0, 0, buttonWidth, buttonHeight, page.Title, OnSubPageClicked ), page );

					_subPages.Add( subPage );

					list.Add(subPage.Button);
				}
			}


		}

		public void Remove(Page page)
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				var subPage = _subPages.Find(sp => sp.Page == page);
				if(subPage != null)
				{
					_subPages.Remove(subPage);
					list.Remove(subPage.Button);
					// Removing also disposes the sub-page, which in turn disposes its own
					// sub-pages.
					subPage.Page.Dispose();
				}

			}
		}
		
		public void RemoveAllSubPages()
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				foreach( SubPage sp in _subPages )
				{
					list.Remove(sp.Button);
					sp.Page.Dispose();
				
				}
				_subPages.Clear();
			}
		}

		/// <summary>
		/// Returns the first direct sub-page the predicate accepts, or null; nested sub-pages are
		/// not searched.
		/// </summary>
		protected Page FindPage(Predicate<Page> predicate)
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				foreach( SubPage sp in _subPages )
				{
					if(predicate(sp.Page))
					{
						return sp.Page;
					}
				}
			}

			return null;
		}

		private void OnSubPageClicked(Button button)
		{
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				var subPage = _subPages.Find( sp => sp.Button == button );
				// Buttons are matched by reference to find the page to open.
				Stack.Push(subPage.Page);
			}
		}
		
		public override bool OnUp ()
        {
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				return list.OnUp();
			}
			return false;
		}
		
		public override bool OnDown ()
        {
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				return list.OnDown();
			}
			return false;
		}
		
		public override void OnEnter ()
        {
			if(GlobalData.Instance.CheckConfigDebugFlag())
			{
				list.OnEnter();
			}
		}
		
		/// <summary>
		/// Focus changes are passed on even with the debug flag off.
		/// </summary>
		public override void OnFocus ()
		{
			list.OnFocus();
		}
		
		public override void OnUnfocus ()
		{
			list.OnUnfocus();
		}
	}
}
