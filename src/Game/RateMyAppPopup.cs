/*
 * Decides after a game whether to ask the main user to rate the app, and records the answer in the
 * user's options. ShowIfNeeded is the entry point: it returns at once unless IsSupportedDevice
 * allows it, then reads RateMyAppStatus and shows the popup only after a win, straight away for
 * NotShownYet or once a day has passed for Delayed. Show subscribes OnPopupFeedback and runs the
 * popup transition, and OnPopupFeedback stores the answer, saves the options and ignores later
 * callbacks on the same instance.
 */
using System;
using UnityEngine;
using GameFramework;
using GFContextLib;

namespace Game
{
  public class RateMyAppPopup
  {
    private GFContext _ownerContext;
    private PopupFeedbackComponent _popupFeedbackComponent;
    private bool _feedbackProcessed;

    /// <summary>
    /// 24 * 60 = 1440 minutes, one day between a Delayed answer and the next offer.
    /// </summary>
    private readonly int kMinuteCountBetweenRateMyAppPopup = 24 * 60; // in minutes

    public enum RateMyAppStatus
    {
      NotShownYet = 0,
      Delayed,
      Done,
    }

    public RateMyAppPopup( GFContext ownerContext, PopupFeedbackComponent popupFeedbackComponent )
    {
      _ownerContext = ownerContext;
      _popupFeedbackComponent = popupFeedbackComponent;
    }


    /// <summary>
    /// Removes the handler Show added; a finalizer runs only when this object is collected.
    /// </summary>
    ~RateMyAppPopup()
    {
      _popupFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
    }

    private bool IsSupportedDevice()
    {
      return false;
    }


    private void Show()
    {
      _popupFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

      GFContextMgr.ContextTransition transitionPopup = _ownerContext.ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition( 1u, 101u, _ownerContext.UserData );
      _popupFeedbackComponent.RunTransition( transitionPopup, PopupTransitionMap.ePopupTransition.RateMyApp );
    }

    /// <summary>
    /// True only when statistics exist, the game ended other than by quitting or still being in
    /// progress, and the winning side's user is the main user.
    /// </summary>
    private bool LastGameWasWin()
    {
      GameStatistic lastGameStatistics = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
      bool result = false;
      bool hasValidGameStatistics = false;

      if ( lastGameStatistics != null )
      {
        BallGameModel.eGameOverType gameOverType = lastGameStatistics.GetGameOverType();
        hasValidGameStatistics = ( gameOverType != BallGameModel.eGameOverType.GameIsNotOver &&
                                   gameOverType != BallGameModel.eGameOverType.QuitGame );
      }

      if ( hasValidGameStatistics )
      {
        TeamSide winnerSide = lastGameStatistics.GetWinningTeamSide();
        User winnerUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser( winnerSide );
        if ( winnerUser != null )
        {
          result = winnerUser.IsMainUser;
        }
      }

      return result;
    }

    public void ShowIfNeeded()
    {
      if ( !IsSupportedDevice() ) //  do not spawn popup on unsupported platforms
      {
        return;
      }

      // hack to force revertion to not shown state if popup was missed last version
      if ( ManagerSingleton<GlobalData>.IsValid() && ( ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RateMyAppStatus == RateMyAppStatus.Done ) )
      {
        // The key includes the game version, so the reset to NotShownYet happens at most once per
        // version.
        string keyInPref = "RateMyAppStatusReset" + ManagerSingleton<GlobalData>.Instance.GameRevisionInfo.Version;
        Debug.Log( ManagerSingleton<GlobalData>.Instance.GameRevisionInfo.Version );
        if ( !PlayerPrefs.HasKey( keyInPref ) )
        {
          ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RateMyAppStatus = RateMyAppStatus.NotShownYet;
          PlayerPrefs.SetInt( keyInPref, 1 );
        }
      }

      switch ( ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RateMyAppStatus )
      {
        case RateMyAppStatus.NotShownYet:
          if ( LastGameWasWin() )
          {
            Show();
          }
          break;

        case RateMyAppStatus.Delayed:
          // The timestamp is stored as a UTC DateTime in ToBinary form; more than 1440 minutes
          // must have passed and the last game must be a win.
          System.DateTime lastPopupShownTime = System.DateTime.FromBinary( ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RateMyAppTimerBinary );
          TimeSpan sinceLastPopup = ( System.DateTime.Now.ToUniversalTime() - lastPopupShownTime );
          if ( ( sinceLastPopup.TotalMinutes > kMinuteCountBetweenRateMyAppPopup ) && LastGameWasWin() )
          {
            Show();
          }
          break;
      }
    }

    private void OnPopupFeedback( PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device )
    {
      // protect against multiple buttons feedback calls. Need it since we need mark status as
      // processed even if we go to rate now, and rate now buttons may call this handler also
      if ( ( transitionId == PopupTransitionMap.ePopupTransition.RateMyApp ) && !_feedbackProcessed )
      {
        switch ( popupData.Type )
        {
          case PopupButtonData.eButtonType.PositiveAnswer:
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RateMyAppStatus = RateMyAppStatus.Done;
            Application.OpenURL( "https://play.google.com/store/apps/details?id=com.sellaria.rbi" );
            break;

          case PopupButtonData.eButtonType.NegativeAnswer:
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RateMyAppStatus = RateMyAppStatus.Done;
            break;

          // Sets Delayed and stamps the current UTC time that ShowIfNeeded later measures against.
          case PopupButtonData.eButtonType.Choice3:
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RateMyAppStatus = RateMyAppStatus.Delayed;
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RateMyAppTimerBinary = System.DateTime.Now.ToUniversalTime().ToBinary();
            break;
        }

        // Runs for any button type that passes the guard, including ones the switch does not
        // handle.
        ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveOptionsData();
        _feedbackProcessed = true;
      }
    }
  }
}
