/*
 * Routes five global voice commands to static C# events, one per XboxOneGlobalSpeechEventKind
 * value. Each public event stores subscriptions in a private backing event and calls SetEnabled
 * for its kind, with true on add and false on remove. OnGlobalSpeechEvent then invokes the
 * subscribers of the one matching kind.
 */
using UnityEngine;

public static class GlobalSpeechHelper
{
    public delegate void SpeechEventCallback();

    public enum XboxOneGlobalSpeechEventKind
    {
        Play,
        Pause,
        Menu,
        View,
        Back,
    };

    static GlobalSpeechHelper
        ()
    {
    }

    /// <summary>
    /// Holds the actual handler list behind onBack; because it is private, only this class can
    /// raise it.
    /// </summary>
    private static event SpeechEventCallback _onBack;
    /// <summary>
    /// SetEnabled(Back, false) runs on every remove, before the handler is taken off and whether or
    /// not other handlers stay subscribed; the other four events follow the same pattern.
    /// </summary>
    public static event SpeechEventCallback onBack
    {
        add
            {
                _onBack += value;
                SetEnabled( XboxOneGlobalSpeechEventKind.Back, true );
            }
        remove
            {
                SetEnabled( XboxOneGlobalSpeechEventKind.Back, false );
                _onBack -= value;
            }
    }

    private static event SpeechEventCallback _onView;
    public static event SpeechEventCallback onView
    {
        add
            {
                _onView += value;
                SetEnabled( XboxOneGlobalSpeechEventKind.View, true );
            }
        remove
            {
                SetEnabled( XboxOneGlobalSpeechEventKind.View, false );
                _onView -= value;
            }
    }

    private static event SpeechEventCallback _onMenu;
    public static event SpeechEventCallback onMenu
    {
        add
            {
                _onMenu += value;
                SetEnabled( XboxOneGlobalSpeechEventKind.Menu, true );
            }
        remove
            {
                SetEnabled( XboxOneGlobalSpeechEventKind.Menu, false );
                _onMenu -= value;
            }
    }

    private static event SpeechEventCallback _onPause;
    public static event SpeechEventCallback onPause
    {
        add
            {
                _onPause += value;
                SetEnabled( XboxOneGlobalSpeechEventKind.Pause, true );
            }
        remove
            {
                SetEnabled( XboxOneGlobalSpeechEventKind.Pause, false );
                _onPause -= value;
            }
    }

    private static event SpeechEventCallback _onPlay;
    public static event SpeechEventCallback onPlay
    {
        add
            {
                _onPlay += value;
                SetEnabled( XboxOneGlobalSpeechEventKind.Play, true );
            }
        remove
            {
                SetEnabled( XboxOneGlobalSpeechEventKind.Play, false );
                _onPlay -= value;
            }
    }


    public static void ForceGlobalSpeechCommands(bool back, bool view, bool menu, bool pause, bool play)
    {
    }

    /// <summary>
    /// Only the branch for the given kind runs, and a kind with no subscribers does nothing because
    /// of the null check. Handlers run synchronously in subscription order, so an exception in one
    /// stops the rest.
    /// </summary>
    private static void OnGlobalSpeechEvent( XboxOneGlobalSpeechEventKind eventKind )
    {
        if( ( eventKind == XboxOneGlobalSpeechEventKind.Back ) && ( _onBack != null ) )
        {
            _onBack();
        }
        else if( ( eventKind == XboxOneGlobalSpeechEventKind.View ) && ( _onView != null ) )
        {
            _onView();
        }
        else if( ( eventKind == XboxOneGlobalSpeechEventKind.Menu ) && ( _onMenu != null ) )
        {
            _onMenu();
        }
        else if( ( eventKind == XboxOneGlobalSpeechEventKind.Pause ) && ( _onPause != null ) )
        {
            _onPause();
        }
        else if( ( eventKind == XboxOneGlobalSpeechEventKind.Play ) && ( _onPlay != null ) )
        {
            _onPlay();
        }
    }

    private static void SetEnabled(XboxOneGlobalSpeechEventKind kind, bool enabled)
    {
    }
}
