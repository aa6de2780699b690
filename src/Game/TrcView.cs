/*
 * Screen view that caches the TrcVariables component when assets are resolved. It calls OnEntered
 * right after the base Show and OnLeft right after the base Hide, and drops the cached component
 * before the base Destroy.
 */
using UnityEngine;

namespace Game
{
	public class TrcView : UIScreenView
	{
		public TrcView(UIScreenID uiScreenId, Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) { }

		protected TrcVariables _menuVariables;

		protected override void Reset()
		{
			base.Reset();
		}

		public override void Show()
		{
			base.Show();

			OnEntered();
		}

		public override void Hide()
		{
			base.Hide();

			OnLeft();
		}

		protected override void ResolveAssets()
		{
			_menuVariables = uiObject.GetComponent<TrcVariables>();
		}

		public override void Destroy()
		{
			_menuVariables = null;
			base.Destroy();
		}
	}
}
