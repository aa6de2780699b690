namespace Game
{
	/// <summary>
	/// Internal UI screen lifecycle: show, hide, focus, unfocus and destroy.
	/// </summary>
	internal interface IUIScreenView
	{
		void Show();

		void Hide();

		void Focus();

		void Unfocus();

		void Destroy();
	}
}
