/*
 * Lets the user resize the visible screen area by stepping an integer offset and applying it at
 * once to the two NGUI cameras and the front-end animation camera. Enter subscribes to the options
 * view's UI events and loads the saved selection as both the original and the working value. Each
 * step moves the working value within the bounds in OptionsConstants and reapplies the viewport.
 * Back puts the original viewport back without saving, and Continue stores and saves the working
 * value. Both then leave through NavigateBack.
 */
using GameFramework;
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
  public class OptionsScreenSizeComponent : MultiplayerManagerCallbackListenerComponent
  {
    /// <summary>
    /// When false, Enter and Leave each call PauseComponent.togglePauseStateEffect.
    /// </summary>
    private bool _fromMainMenu;
    /// <summary>
    /// Selection read in Enter; eNavBack reapplies it to the cameras so an abandoned edit leaves no
    /// visible trace.
    /// </summary>
    private int _original;
    /// <summary>
    /// Working selection that the step events move and eNavContinue saves; it starts equal to
    /// _original.
    /// </summary>
    private int _changes;
    private GameFlowContextMgr.ContextUid _nextContext;

    public OptionsScreenSizeComponent(bool fromMainMenus, GameFlowContextMgr.ContextUid nextContext)
      : base(new GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntered)
    {
      _fromMainMenu = fromMainMenus;
      _nextContext = nextContext;
    }

    public OptionsConstants OptionsConstants
    {
      get
      {
        return UIScreenFactory.OptionsScreenSizeViewInstance.MenuVariables.UIConstants.OptionsConstants;
      }
    }

    protected override GFAsyncTask Enter(uint aActionTask)
    {
      UIScreenFactory.OptionsScreenSizeViewInstance.OnUIScreenViewEvent += this.OnUICallback;
      if (!_fromMainMenu)
      {
        PauseComponent.togglePauseStateEffect();
      }

      base.Enter(aActionTask);
      // Both values come from the user's options on each Enter, so a second visit starts from
      // whatever the previous Continue saved.
      this._original = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.ScreenSizeSelection;
      this._changes = this._original;
      return AsyncTaskMgr.DoneInstance;
    }

    protected override GFAsyncTask Leave(uint aActionTask)
    {
      UIScreenFactory.OptionsScreenSizeViewInstance.OnUIScreenViewEvent -= this.OnUICallback;
      if (!_fromMainMenu)
      {
        PauseComponent.togglePauseStateEffect();
      }

      base.Leave(aActionTask);
      return AsyncTaskMgr.DoneInstance;
    }

    private void OnUICallback(UIEventID eventId, object obj)
    {
      switch (eventId)
      {
        case UIEventID.eNavBack:
          // Only the camera rects are reverted here; the stored options are never written on this
          // path.
          OptionsScreenSizeComponent.SetRectSize(this._original, this.OptionsConstants.SizeOffsetMultiplier);
          this.NavigateBack(obj);
          break;
        case UIEventID.eNavContinue:
          // The flag and the value are set before SaveOptionsData so the save includes both.
          ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.HasChoosenScreenSize = true;
          ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.ScreenSizeSelection = this._changes;
          ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveOptionsData();
          this.NavigateBack(obj);
          break;
        // Increased lowers the offset: a smaller offset gives a smaller inset in SetRectSize, so
        // the visible area grows. The check stops the value at MinScreenSizeOffset.
        case UIEventID.eOptionScreenSizeIncreased:
          if (this._changes > this.OptionsConstants.MinScreenSizeOffset)
          {
            this._changes--;
            OptionsScreenSizeComponent.SetRectSize(this._changes, this.OptionsConstants.SizeOffsetMultiplier);
          }
          break;
        // Decreased raises the offset, widening the inset and shrinking the visible area, up to
        // MaxScreenSizeOffset.
        case UIEventID.eOptionScreenSizeDecreased:
          if (this._changes < this.OptionsConstants.MaxScreenSizeOffset)
          {
            this._changes++;
            OptionsScreenSizeComponent.SetRectSize(this._changes, this.OptionsConstants.SizeOffsetMultiplier);
          }
          break;
        default:
          break;
      }
    }

    protected override GameFramework.Device GetDevice()
    {
      return UIScreenFactory.OptionsScreenSizeViewInstance.PrimaryDevice;
    }

    /// <summary>
    /// Turns an offset into a centred viewport: with changes 2 and multiplier 0.02, rect is 0.04
    /// and offset 0.02, giving Rect(0.02, 0.02, 0.96, 0.96). A negative changes gives a rect larger
    /// than the screen.
    /// </summary>
    public static void SetRectSize(int changes, float multiplier)
    {
      float rect = changes * multiplier;
      float offset = rect / 2;
      ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.GetComponent<Camera>().rect = new Rect(offset, offset, 1f - rect, 1f - rect);
      ManagerSingleton<SellariaUIManager>.Instance.NGUIForegroundCamera.GetComponent<Camera>().rect = new Rect(offset, offset, 1f - rect, 1f - rect);
      ManagerSingleton<FrontEndSceneManager>.Instance.AnimCamera.rect = new Rect(offset, offset, 1f - rect, 1f - rect);
    }

    /// <summary>
    /// Centres a square viewport of the given fraction: ratio 0.9 gives offset 0.05 and Rect(0.05,
    /// 0.05, 0.9, 0.9).
    /// </summary>
    public static void SetRectSizePS4(float ratio)
    {
      float offset = (1.0f - ratio) / 2;
      ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.GetComponent<Camera>().rect = new Rect(offset, offset, ratio, ratio);
      ManagerSingleton<SellariaUIManager>.Instance.NGUIForegroundCamera.GetComponent<Camera>().rect = new Rect(offset, offset, ratio, ratio);
      ManagerSingleton<FrontEndSceneManager>.Instance.AnimCamera.rect = new Rect(offset, offset, ratio, ratio);
    }

    private void NavigateBack(object obj)
    {
      // The event payload must be the UIScreenView that raised it; any other object makes this
      // cast throw.
      UIScreenView UIScreenView = (UIScreenView) obj;
      Device device = UIScreenView.PrimaryDevice;
      // Leave removes the same handler again; removing a delegate that is no longer attached is a
      // no-op in C#.
      UIScreenFactory.OptionsScreenSizeViewInstance.OnUIScreenViewEvent -= this.OnUICallback;

      // The roster check context is entered directly by id; every other caller is returned to the
      // previous context instead.
      if (this._nextContext == GameFlowContextMgr.ContextUid.eRosterCheckContext)
      {
        ContextMgr.RequestContextTransition((uint) this._nextContext, 0, device);
      }
      else
      {
        ContextMgr.RequestContextBackTransition(0, 0, device);
      }
    }

  }
}
