/*
 * Runs the controls screen. On entry it adds a debug page, subscribes to the controls view,
 * toggles the pause-state effect when not coming from the main menus, and sets up the view for the
 * device stored in the context's user data. Leave reverses each step, so the pause toggle runs
 * once on entry and once on leaving. A back press unsubscribes and requests a back transition. The
 * debug page entries set GlobalData.Platform, and a page is registered only when the config debug
 * flag is on.
 */
namespace Game
{
using System.Collections.Generic;
using GFContextLib;
using UnityEngine;
using GameFramework;
using GameFramework.debug;
using GameFramework.debug.control;

public class ControlsComponent : MultiplayerManagerCallbackListenerComponent
{
    private bool _fromMainMenu;
    private DebuggableComponent _debugMenu = new ControlsDebugMenu();

    public ControlsComponent(bool fromMainMenus)
        : base(new GFContextComponent.ActionTaskCount(0u, 0u, 1u, 1u, 0u, 0u), GFContextRunScope.eRunWhenEntered)
    {
        _fromMainMenu = fromMainMenus;
    }
    
    protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
    {
        _debugMenu.CreateDebugMenu();
        
        UIScreenFactory.ControlsViewInstance.OnUIScreenViewEvent += this.OnUICallback;

        if(!_fromMainMenu)
        {
            // We need to activate that so we check all key bindings for popups
            PauseComponent.togglePauseStateEffect();
        }

        base.Enter(aActionTask);

        // Context.UserData must hold a Device, or the cast fails.
        UIScreenFactory.ControlsViewInstance.InitScreen((Device)Context.UserData);

        return AsyncTaskMgr.DoneInstance;
    }
    
    protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
    {        
        _debugMenu.DestroyDebugMenu();

        UIScreenFactory.ControlsViewInstance.OnUIScreenViewEvent -= this.OnUICallback;
        
        if(!_fromMainMenu)
        {
            PauseComponent.togglePauseStateEffect();
        }
        
        base.Leave(aActionTask);

        return AsyncTaskMgr.DoneInstance;
    }

    private void OnUICallback(UIEventID eventId, object obj)
    {
        switch(eventId)
        {
            case UIEventID.eNavBack:
                UIScreenView view = (UIScreenView)obj;
                Device device = view.PrimaryDevice;
                // Unsubscribed before the back transition so later view events don't reach this
                // handler; the removal in Leave then has no effect.
                UIScreenFactory.ControlsViewInstance.OnUIScreenViewEvent -= this.OnUICallback;
                ContextMgr.RequestContextBackTransition((uint)GFContextMgr.ContextTransitionId.eDefault, 0, device);
                break;
        }
    }
    
    protected override Device GetDevice()
    {
        return UIScreenFactory.ControlsViewInstance.PrimaryDevice;
    }
}

public class ControlsDebugMenu : DebuggableComponent
{
    protected override string GetDebugPageName()
    {
        return "Controls";
    }

    [DebugMenuInvoke("Set Platform PS4")]
    private void SetPlatformPS4()
    {
        GlobalData.Platform = RuntimePlatform.PS4;
    }

    [DebugMenuInvoke("Set Platform XBox One")]
    private void SetPlatformXBoxOne()
    {
        GlobalData.Platform = RuntimePlatform.XboxOne;
    }

    [DebugMenuInvoke("Set Platform PC")]
    private void SetPlatformPC()
    {
        GlobalData.Platform = RuntimePlatform.WindowsEditor;
    }
}
}

public abstract class DebuggableComponent
{
    private GameFramework.debug.control.ObjectPage _debugPage;

    /// <summary>
    /// Creates no page unless the config debug flag is set and the page name is non-empty.
    /// </summary>
    public void CreateDebugMenu()
    {
        if(ManagerSingleton<Game.GlobalData>.Instance.CheckConfigDebugFlag())
        {
            string pageName = GetDebugPageName();
            if (!string.IsNullOrEmpty(pageName))
            {
                _debugPage = new GameFramework.debug.control.ObjectPage(pageName, this);
                ManagerSingleton<GameFramework.debug.DebugMenu>.Instance.Add(_debugPage);
            }
        }
    }

    public void DestroyDebugMenu()
    {
        // Removes only a page that was created; the field still holds the reference afterwards.
        if (ManagerSingleton<Game.GlobalData>.Instance.CheckConfigDebugFlag() 
            && _debugPage != null)
        {
            ManagerSingleton<GameFramework.debug.DebugMenu>.Instance.Remove(_debugPage);
        }
    }

    protected abstract string GetDebugPageName();
}
