/*
 * Central audio hub: it finds the per-event audio script components under its own GameObject,
 * plays and stops sounds and music through AudioController, and keeps category volumes in line
 * with the settings and the pause state. In online games, play and stop requests made on the peer
 * that owns this object's NetworkView are sent to the other peers as RPCs in network group 3. The
 * RPC handlers replay those requests locally without sending them on. Crowd reactions are queued
 * and released one at a time from Update, a short delay apart, and each caller gets an AudioIds
 * handle that can cancel a queued reaction or stop one already playing. Volume changes are either
 * applied at once or faded in a coroutine timed by the audio clock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class AudioScripts : ManagerSingleton<AudioScripts>
    {

        #region Constants
        /// <summary>
        /// Factor applied to the Crowd and Music_Rally volumes while the user has paused.
        /// SetCrowdAttenuation multiplies by it on pause and divides by it on resume, so 0.8
        /// becomes 0.4 and then 0.8 again.
        /// </summary>
        public const float kInMenuCrowdAttenuation = 0.5f;
        /// <summary>
        /// Length in seconds, measured on the audio DSP clock, of each fade run by
        /// FadeCategoryVolume.
        /// </summary>
        public const float kTimeToFadeCategory = 1.5f;
        /// <summary>
        /// These names are passed straight to AudioController's category volume calls, so they must
        /// match the category names it is configured with.
        /// </summary>
        public const string kMusicCategoryName = "Music";
        public const string kUICategoryName = "UI";
        public const string kCrowdCategoryName = "Crowd";
        public const string kGameplayCategoryName = "Gameplay";
        public const string kVOCategoryName = "VO";
        public const string kRallyCategoryName = "Music_Rally";
        /// <summary>
        /// Minimum spacing in seconds between two queued crowd reactions. It is the starting
        /// countdown of every CrowdEvent, and it is given again to the new queue head each time one
        /// plays.
        /// </summary>
        private const float _crowdSoundDelay = 0.067f;
        #endregion

        #region AudioScript Components
        /// <summary>
        /// None of these fields is assigned in the inspector. Init fills each one with the first
        /// matching component found under this singleton's GameObject, and a field stays null when
        /// no active child carries that type.
        /// </summary>
        [HideInInspector]
        public AudioScript_Crowd_Ball CrowdBallSound;
        [HideInInspector]
        public AudioScript_Crowd_Strike CrowdStrikeSound;
        [HideInInspector]
        public AudioScript_Crowd_Strikeout CrowdStrikeOutSound;
        [HideInInspector]
        public AudioScript_Crowd_Walk CrowdWalkSound;
        [HideInInspector]
        public AudioScript_Crowd_HitByPitch CrowdHitByPitchSound;
        [HideInInspector]
        public AudioScript_Crowd_CatchSuccess CrowdCatchSuccessSound;
        [HideInInspector]
        public AudioScript_Crowd_CatchSuccessSpecial CrowdCatchSuccessSpecialSound;
        [HideInInspector]
        public AudioScript_Crowd_DefaultLow CrowdDefaultLowSound;
        [HideInInspector]
        public AudioScript_Crowd_DefaultMedium CrowdDefaultMediumSound;
        [HideInInspector]
        public AudioScript_Crowd_DefaultStrong CrowdDefaultStrongSound;
        [HideInInspector]
        public AudioScript_Crowd_CaughtStealing CrowdCaughtStealingSound;
        [HideInInspector]
        public AudioScript_Crowd_CatchFail CrowdCatchFailSound;
        [HideInInspector]
        public AudioScript_Crowd_BatterSuperstar CrowdBatterSuperstarSound;
        [HideInInspector]
        public AudioScript_Crowd_Double CrowdDoubleSound;
        [HideInInspector]
        public AudioScript_Crowd_DoublePlay CrowdDoublePlaySound;
        [HideInInspector]
        public AudioScript_Crowd_Triple CrowdTripleSound;
        [HideInInspector]
        public AudioScript_Crowd_TriplePlay CrowdTriplePlaySound;
        [HideInInspector]
        public AudioScript_Crowd_Error CrowdErrorSound;
        [HideInInspector]
        public AudioScript_Crowd_FoulBunt2Strikes CrowdFoulBunt2StrikeOutSound;
        [HideInInspector]
        public AudioScript_Crowd_GrandSlam CrowdGrandSlamSound;
        [HideInInspector]
        public AudioScript_Crowd_GroundRuleDouble CrowdGroundRuleDoubleSound;
        [HideInInspector]
        public AudioScript_Crowd_HomeRun CrowdHomeRunSound;
        [HideInInspector]
        public AudioScript_Crowd_HomeRun_InsidePark CrowdHomeRunInsideParkSound;
        [HideInInspector]
        public AudioScript_Crowd_InfieldFly CrowdInfieldFlySound;
        [HideInInspector]
        public AudioScript_Crowd_Out CrowdOutSound;
        [HideInInspector]
        public AudioScript_Crowd_Third_Out CrowdThirdOutSound;
        [HideInInspector]
        public AudioScript_Crowd_PickoffAttempt CrowdPickoffAttemptSound;
        [HideInInspector]
        public AudioScript_Crowd_Rundown CrowdRundownSound;
        [HideInInspector]
        public AudioScript_Crowd_RundownFail CrowdRundownFailSound;
        [HideInInspector]
        public AudioScript_Crowd_Safe CrowdSafeSound;
        [HideInInspector]
        public AudioScript_Crowd_ScoreRun CrowdScoreRunSound;
        [HideInInspector]
        public AudioScript_Crowd_Single CrowdSingleSound;
        [HideInInspector]
        public AudioScript_Crowd_StealAttempt CrowdStealAttemptSound;
        [HideInInspector]
        public AudioScript_Crowd_StolenBase CrowdStolenBaseSound;
        [HideInInspector]
        public AudioScript_Crowd_StolenBaseHome CrowdStolenBaseHomeSound;
        [HideInInspector]
        public AudioScript_Crowd_PitcherSuperstar CrowdPitcherSuperstarSound;
        [HideInInspector]
        public AudioScript_Crowd_FoulBall CrowdFoulBallSound;
        [HideInInspector]
        public AudioScript_Crowd_StartGame CrowdStartGameSound;

        /// <summary>
        /// The rally music script is looked up together with the crowd sounds. Its volume follows
        /// the Crowd category through kRallyCategoryName.
        /// </summary>
        [HideInInspector]
        public AudioScript_Music_Rally CrowdMusicRally;

        [HideInInspector]
        public AudioScript_Gameplay_FielderCatch GameplayFielderCatchSound;
        [HideInInspector]
        public AudioScript_Gameplay_CatcherCatch GameplayCatcherCatchSound;
        [HideInInspector]
        public AudioScript_Gameplay_FielderThrow GameplayFielderThrowSound;
        [HideInInspector]
        public AudioScript_Gameplay_PitcherThrow GameplayPitcherThrowSound;
        [HideInInspector]
        public AudioScript_Gameplay_BatterSwingHit GameplayBatterSwingHitSound;
        [HideInInspector]
        public AudioScript_Gameplay_BatterBunt GameplayBatterBuntSound;
        [HideInInspector]
        public AudioScript_Gameplay_FlyBall GameplayFlyBall;
        [HideInInspector]
        public AudioScript_Gameplay_BallBounceGround GameplayBallBounceGround;
        [HideInInspector]
        public AudioScript_Gameplay_BallBounceFence GameplayBallBounceFence;
        [HideInInspector]
        public AudioScript_Gameplay_BallBounceFoulPole GameplayBallBounceFoulPole;

        [HideInInspector]
        public AudioScript_VO_UmpireStrikeout VoUmpireStrikeoutSound;
        [HideInInspector]
        public AudioScript_VO_UmpireWalk VoUmpireWalkSound;
        [HideInInspector]
        public AudioScript_VO_UmpirePlayBall VoUmpirePlayBallSound;
        [HideInInspector]
        public AudioScript_VO_StadiumGuy VoStadiumGuySound;

        [HideInInspector]
        public AudioScript_UI_Back UiBackSound;
        [HideInInspector]
        public AudioScript_UI_Error UiErrorSound;
        [HideInInspector]
        public AudioScript_UI_Highlight UiHighlightSound;
        [HideInInspector]
        public AudioScript_UI_Select UiSelectSound;
        [HideInInspector]
        public AudioScript_UI_AchievementReached UiAchievementReachedSound;

        [HideInInspector]
        public AudioScript_Music_Theme MusicTheme;
        [HideInInspector]
        public AudioScript_Music_Menus MusicMenus;
        [HideInInspector]
        public AudioScript_Music_Game_Intro MusicGameIntro;
        [HideInInspector]
        public AudioScript_Music_Game_Outro_Win MusicGameOutroWin;
        [HideInInspector]
        public AudioScript_Music_Half_Innings MusicHalfInnings;
        [HideInInspector]
        public AudioScript_Music_Home_Run MusicHomeRun;

        [HideInInspector]
        public AudioScript_Sfx_Ui_ScoreUpdate ScoreUpdate;
        [HideInInspector]
        public AudioScript_Sfx_Ui_Error Error;
        #endregion

        /// <summary>
        /// Pause state seen by the last SetCrowdAttenuation call that acted. While it is true,
        /// SetCategoryVolume also scales SFX volume changes for Crowd and Rally by
        /// kInMenuCrowdAttenuation, so the halving survives a settings change made during the
        /// pause.
        /// </summary>
        private bool _inMenuCrowdAttenuated = false;

        /// <summary>
        /// One pending crowd reaction in _soundQueue. Both audio ids are kept, and the positive or
        /// negative one is picked only when the event actually plays.
        /// </summary>
        private class CrowdEvent
        {
            public bool IsPositiveReaction;
            public string IdPositive;
            public string IdNegative;
            public string ScriptName;
            /// <summary>
            /// Countdown in seconds. UpdateCrowd lowers it every frame, but the event only plays
            /// once it is at the head of the queue and the value has reached zero or less.
            /// </summary>
            public float Delay;
            /// <summary>
            /// Handle returned to the caller of PlayCrowdScript. Its Obj is filled in when the
            /// event plays, which lets StopDelayedAudioScript either drop the queued event or stop
            /// the sound it started.
            /// </summary>
            public AudioIds Ids;

            public CrowdEvent(bool isPositiveReaction, string audioIDPositive, string audioIDNegative, string scriptName)
            {
                IsPositiveReaction = isPositiveReaction;
                IdPositive = audioIDPositive;
                IdNegative = audioIDNegative;
                ScriptName = scriptName;
                Delay = _crowdSoundDelay;
                Ids = new AudioIds();
            }
        }

        /// <summary>
        /// Caller-held identity for a delayed crowd sound. LocalId is what matches the handle to
        /// its queued event, and Obj stays null until the sound has been started.
        /// </summary>
        public class AudioIds
        {
            public long LocalId;
            public AudioObject Obj;

            /// <summary>
            /// Static counter shared by every AudioIds, so each new handle gets the next number: 0,
            /// 1, 2 and so on.
            /// </summary>
            private static long _nextAudioIds = 0;

            public AudioIds()
            {
                LocalId = _nextAudioIds++;
                Obj = null;
            }
        }

        /// <summary>
        /// Settings-level groups. SetCategoryVolume spreads each group over one or more
        /// AudioController categories: SFX covers UI, Gameplay, Crowd and Music_Rally, and Crowd
        /// covers Crowd and Music_Rally.
        /// </summary>
        public enum VolumeCategory
        {
            Music = 0,
            SFX = 1,
            VO = 2,
            Crowd = 3,
        }

        /// <summary>
        /// FIFO of pending crowd reactions. Only index 0 is checked for playback, so at most one
        /// crowd sound starts per frame.
        /// </summary>
        private List<CrowdEvent> _soundQueue = new List<CrowdEvent>();

        /// <summary>
        /// True only when this peer should broadcast its audio calls: an online game, a live
        /// connection, and a NetworkView that belongs to this peer and has an assigned view id. The
        /// &amp;&amp; short-circuits, so isMine and viewID are only read once the component is
        /// known to exist.
        /// </summary>
        private bool ShouldSendRPC
        {
            get
            {
                return MultiplayerManager.IsOnlineGame &&
                    MultiplayerManager.IsConnected &&
                    GetComponent<NetworkView>() != null &&
                    GetComponent<NetworkView>().isMine &&
                    GetComponent<NetworkView>().viewID != NetworkViewID.unassigned;
            }
        }

        private bool IsNetworkObserver
        {
            get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
        }

        /// <summary>
        /// Sets up the singleton. It needs a NetworkView on this GameObject, because the component
        /// is used directly without a null check.
        /// </summary>
        protected override void Init()
        {
            base.Init();

            // Group 3 is the same group that OnSetNetworkViewIDBarrier re-enables sending for, so
            // audio RPCs can be turned on and off separately from other network traffic.
            GetComponent<NetworkView>().group = 3;
            // Keeps the audio hub and its child sound scripts alive across scene loads, so the
            // cached component references stay valid.
            DontDestroyOnLoad(gameObject);

            InstanciateSounds();
        }

        private void InstanciateSounds()
        {
            InstanciateCrowdSounds();
            InstanciateEventSounds();
            InstanciateGameplaySounds();
            InstanciateUISounds();
            InstanciateVOSounds();
            InstanciateMusic();
            InstanciateSfx();
        }

        /// <summary>
        /// Each lookup runs from the singleton instance's GameObject and uses
        /// GetComponentInChildren. That call returns the first active component of the given type,
        /// checking the object itself and then its children, or null when there is none.
        /// </summary>
        private void InstanciateCrowdSounds()
        {
            CrowdBallSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Ball>();
            CrowdStrikeSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Strike>();
            CrowdStrikeOutSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Strikeout>();
            CrowdWalkSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Walk>();
            CrowdHitByPitchSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_HitByPitch>();
            CrowdCatchSuccessSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_CatchSuccess>();
            CrowdCatchSuccessSpecialSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_CatchSuccessSpecial>();
            CrowdDefaultLowSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_DefaultLow>();
            CrowdDefaultMediumSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_DefaultMedium>();
            CrowdDefaultStrongSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_DefaultStrong>();
            CrowdCaughtStealingSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_CaughtStealing>();
            CrowdCatchFailSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_CatchFail>();
            CrowdBatterSuperstarSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_BatterSuperstar>();
            CrowdDoubleSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Double>();
            CrowdDoublePlaySound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_DoublePlay>();
            CrowdTripleSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Triple>();
            CrowdTriplePlaySound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_TriplePlay>();
            CrowdErrorSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Error>();
            CrowdFoulBunt2StrikeOutSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_FoulBunt2Strikes>();
            CrowdGrandSlamSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_GrandSlam>();
            CrowdGroundRuleDoubleSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_GroundRuleDouble>();
            CrowdHomeRunSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_HomeRun>();
            CrowdHomeRunInsideParkSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_HomeRun_InsidePark>();
            CrowdInfieldFlySound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_InfieldFly>();
            CrowdOutSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Out>();
            CrowdThirdOutSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Third_Out>();
            CrowdPickoffAttemptSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_PickoffAttempt>();
            CrowdRundownSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Rundown>();
            CrowdRundownFailSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_RundownFail>();
            CrowdSafeSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Safe>();
            CrowdScoreRunSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_ScoreRun>();
            CrowdSingleSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_Single>();
            CrowdStealAttemptSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_StealAttempt>();
            CrowdStolenBaseSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_StolenBase>();
            CrowdStolenBaseHomeSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_StolenBaseHome>();
            CrowdPitcherSuperstarSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_PitcherSuperstar>();
            CrowdFoulBallSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_FoulBall>();
            CrowdStartGameSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Crowd_StartGame>();
            CrowdMusicRally = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Music_Rally>();
        }

        private void InstanciateEventSounds() { }

        private void InstanciateGameplaySounds()
        {
            GameplayFielderCatchSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_FielderCatch>();
            GameplayCatcherCatchSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_CatcherCatch>();
            GameplayFielderThrowSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_FielderThrow>();
            GameplayPitcherThrowSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_PitcherThrow>();
            GameplayBatterSwingHitSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_BatterSwingHit>();
            GameplayBatterBuntSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_BatterBunt>();
            GameplayFlyBall = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_FlyBall>();
            GameplayBallBounceGround = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_BallBounceGround>();
            GameplayBallBounceFence = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_BallBounceFence>();
            GameplayBallBounceFoulPole = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Gameplay_BallBounceFoulPole>();
        }

        private void InstanciateUISounds()
        {
            UiBackSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_UI_Back>();
            UiErrorSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_UI_Error>();
            UiHighlightSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_UI_Highlight>();
            UiSelectSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_UI_Select>();
            UiAchievementReachedSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_UI_AchievementReached>();
        }

        private void InstanciateVOSounds()
        {
            VoUmpireStrikeoutSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_VO_UmpireStrikeout>();
            VoUmpireWalkSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_VO_UmpireWalk>();
            VoUmpirePlayBallSound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_VO_UmpirePlayBall>();
            VoStadiumGuySound = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_VO_StadiumGuy>();
        }

        private void InstanciateMusic()
        {
            MusicTheme = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Music_Theme>();
            MusicMenus = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Music_Menus>();
            MusicGameIntro = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Music_Game_Intro>();
            MusicGameOutroWin = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Music_Game_Outro_Win>();
            MusicHalfInnings = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Music_Half_Innings>();
            MusicHomeRun = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Music_Home_Run>();
        }
        private void InstanciateSfx()
        {
            ScoreUpdate = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Sfx_Ui_ScoreUpdate>();
            Error = ManagerSingleton<AudioScripts>.Instance.gameObject.GetComponentInChildren<AudioScript_Sfx_Ui_Error>();
        }

        /// <summary>
        /// Drives the crowd queue once per frame with the scaled frame time. When Time.timeScale is
        /// 0, deltaTime is 0 as well, so queued crowd reactions wait until the game resumes.
        /// </summary>
        private void Update()
        {
            UpdateCrowd(Time.deltaTime);
        }

        /// <summary>
        /// Queues a crowd reaction instead of playing it at once. If the id for the chosen polarity
        /// is "sfx_crowd_empty", nothing is queued and null is returned, so callers must handle a
        /// null handle. The other id is not checked at all.
        /// </summary>
        public AudioIds PlayCrowdScript(bool isPositiveReaction, string audioIDPositive, string audioIDNegative, string scriptName)
        {
            if ((audioIDPositive == "sfx_crowd_empty" && isPositiveReaction) ||
                (audioIDNegative == "sfx_crowd_empty" && !isPositiveReaction))
            {
                return null;
            }

            var sound = new CrowdEvent(isPositiveReaction, audioIDPositive, audioIDNegative, scriptName);
            _soundQueue.Add(sound);

            return sound.Ids;
        }

        /// <summary>
        /// Every queued delay is lowered each frame, but only the head may play. After it plays,
        /// the next head's delay is set back to _crowdSoundDelay no matter how far it had already
        /// counted down. For example, with a deltaTime of 0.02, a head moves 0.047, 0.027, 0.007,
        /// -0.013 and plays on the fourth frame. The following event then needs another four
        /// frames.
        /// </summary>
        private void UpdateCrowd(float deltaTime)
        {
            for (int i = 0; i < _soundQueue.Count; ++i)
            {
                _soundQueue[i].Delay -= deltaTime;
            }

            if (_soundQueue.Count > 0 && _soundQueue[0].Delay <= 0)
            {
                CrowdEvent soundEvent = _soundQueue[0];
                // The AudioObject returned by the play call is stored on the shared handle, so a
                // later StopDelayedAudioScript with that handle can stop the sound that is now
                // playing.
                soundEvent.Ids.Obj = _PlayCrowdScript(soundEvent.IsPositiveReaction, soundEvent.IdPositive, soundEvent.IdNegative, soundEvent.ScriptName);
                _soundQueue.RemoveAt(0);

                if (_soundQueue.Count > 0)
                {
                    // Restarting the new head's countdown spaces consecutive crowd sounds at least
                    // _crowdSoundDelay apart, even when several were queued in the same frame.
                    _soundQueue[0].Delay = _crowdSoundDelay;
                }
            }
        }

        /// <summary>
        /// Cancels a crowd reaction through its handle. If the event is still queued, it is removed
        /// and nothing plays. If it has already played, the sound is stopped by its audio id, which
        /// goes through StopAudioScript and so also reaches other peers when this peer broadcasts.
        /// If it was neither queued nor started, the call does nothing.
        /// </summary>
        public void StopDelayedAudioScript(AudioIds ids, string scriptName)
        {
            int count = _soundQueue.RemoveAll(x => x.Ids.LocalId == ids.LocalId);

            if (count == 0 && ids.Obj != null)
            {
                StopAudioScript(ids.Obj.audioID, scriptName);
            }
        }

        /// <summary>
        /// Chooses the positive or negative id and plays it through the four-argument overload.
        /// That overload passes syncSound = true, so a released crowd reaction is broadcast to the
        /// other peers when this peer owns the NetworkView.
        /// </summary>
        private AudioObject _PlayCrowdScript(bool _isPositiveReaction, string _audioIDPositive, string _audioIDNegative, string _scriptName)
        {
            string audioId = _isPositiveReaction ? _audioIDPositive : _audioIDNegative;
            return PlayAudioScript(audioId, _scriptName, Vector3.zero, 1);
        }

        /// <summary>
        /// Convenience overload that plays without position and at full volume, with network sync
        /// turned on.
        /// </summary>
        public AudioObject PlayAudioScript(string audioID, string scriptName)
        {
            return PlayAudioScript(audioID, scriptName, true);
        }

        public AudioObject PlayAudioScript(string audioID, string scriptName, bool syncSound)
        {
            return PlayAudioScript(audioID, scriptName, Vector3.zero, 1f, syncSound, false); 
        }

        public AudioObject Play3DAudioScript(string audioID, string scriptName, Transform transform)
        {
            return Play3DAudioScript(audioID, scriptName, transform, 1);
        }

        /// <summary>
        /// Takes the transform's position once, at the moment of the call. A null transform plays
        /// at the origin. The sound goes out with syncSound = true, so it is broadcast like other
        /// synced sounds.
        /// </summary>
        public AudioObject Play3DAudioScript(string _audioID, string _scriptName, Transform _transform, float volume)
        {
            Vector3 position = _transform != null ? _transform.position : Vector3.zero;
            return PlayAudioScript(_audioID, _scriptName, position, volume);
        }

        /// <summary>
        /// Receives a sound broadcast by the owning peer. The fly-ball script is told apart by
        /// comparing the sent script name with its type name, and it gets its own playback path.
        /// Every other sound is replayed with syncSound = false and cameFromPlayAudioRPC = true, so
        /// it plays locally and is not sent back out. GameplayFlyBall must be non-null here,
        /// because its GetType is called for every incoming RPC.
        /// </summary>
        [RPC]
        private void RPC_PlayAudioScript(string audioID, Vector3 position, float volume, string scriptName)
        {
            if (scriptName == (GameplayFlyBall.GetType()).Name)
            {
                ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.PlayFromPlayAudioRPC();
            }
            else
            {
                PlayAudioScript(audioID, string.Empty, position, volume, false, true);
            }
        }

        /// <summary>
        /// Synced variant used by the crowd queue and by Play3DAudioScript.
        /// </summary>
        public AudioObject PlayAudioScript(string audioID, string scriptName, Vector3 position, float volume)
        {
            return PlayAudioScript(audioID, scriptName, position, volume, true, false);
        }

        /// <summary>
        /// Core play routine. An empty or null id returns null, and so does any call made while a
        /// video is playing. When this peer broadcasts and syncSound is true, the sound is sent to
        /// the others and also played locally. Otherwise it plays locally only if it came from an
        /// RPC or the game is offline. In an online game with no broadcast, a call that did not
        /// come from an RPC plays nothing and returns null.
        /// </summary>
        public AudioObject PlayAudioScript(string audioID, string scriptName, Vector3 position, float volume, bool syncSound, bool cameFromPlayAudioRPC)
        {
            AudioObject audioObj = null;

            if (!string.IsNullOrEmpty(audioID))
            {
                if (!ManagerSingleton<GlobalData>.Instance.IsVideoPlaying)
                {
                    if (ShouldSendRPC && syncSound)
                    {
                        // The RPC is sent before the local play, and the receiver gets the same
                        // position, volume and script name.
                        SendRPC("RPC_PlayAudioScript", RPCMode.Others, audioID, position, volume, scriptName);
                        audioObj = AudioController.Play(audioID, position, volume, 0, 0);
                    }
                    else if (cameFromPlayAudioRPC || !MultiplayerManager.IsOnlineGame)
                    {
                        audioObj = AudioController.Play(audioID, position, volume, 0, 0);
                    }
                }
            }
            else
            {
                return null;
            }

            return audioObj;
        }

        /// <summary>
        /// Stops with a fade length of -1. That value is handed unchanged to AudioController.Stop,
        /// which decides what it means.
        /// </summary>
        public void StopAudioScript(string _audioID, string _scriptName)
        {
            StopAudioScript(_audioID, _scriptName, -1);
        }

        /// <summary>
        /// Receiving side of a broadcast stop. The fly-ball script is stopped directly with 0.
        /// Other sounds go through StopAudioScript with an empty script name, which runs the
        /// ShouldSendRPC check again on this peer.
        /// </summary>
        [RPC]
        private void RPC_StopAudioScript(string audioID, float fadeOutLenght, string scriptName)
        {
            if (scriptName == (GameplayFlyBall.GetType()).Name)
            {
                ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop(0);
            }
            else
            {
                StopAudioScript(audioID, string.Empty, fadeOutLenght);
            }
        }

        /// <summary>
        /// Unlike the play path, stopping always runs locally whenever the id is non-empty. The RPC
        /// is only an addition for peers that broadcast. An empty or null id does nothing.
        /// </summary>
        public void StopAudioScript(string _audioID, string _scriptName, float fadeOutLenght)
        {
            if (!string.IsNullOrEmpty(_audioID))
            {
                if (ShouldSendRPC)
                {
                    SendRPC("RPC_StopAudioScript", RPCMode.Others, _audioID, fadeOutLenght, _scriptName);
                }

                AudioController.Stop(_audioID, fadeOutLenght);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Receiving side of a music change. cameFromPlayMusicRPC = true lets the music start on a
        /// non-owning peer in an online game.
        /// </summary>
        [RPC]
        private void RPC_PlayMusicScript(string audioID)
        {
            PlayMusicScript(audioID, string.Empty, true);
        }

        public void PlayMusicScript(string _audioID, string _scriptName)
        {
            PlayMusicScript(_audioID, _scriptName, false);
        }

        /// <summary>
        /// Any current music is stopped with no fade before anything else, even when the new id is
        /// empty. That stop is broadcast too when this peer owns the view. The new track then plays
        /// locally under the same owner, RPC or offline rules as PlayAudioScript, and on the owner
        /// the track is also sent to the others.
        /// </summary>
        public void PlayMusicScript(string _audioID, string _scriptName, bool cameFromPlayMusicRPC)
        {
            StopMusicScript(0);

            if (!string.IsNullOrEmpty(_audioID))
            {
                if (ShouldSendRPC)
                {
                    SendRPC("RPC_PlayMusicScript", RPCMode.Others, _audioID);
                    AudioController.PlayMusic(_audioID);
                }
                else if (cameFromPlayMusicRPC || !MultiplayerManager.IsOnlineGame)
                {
                    AudioController.PlayMusic(_audioID);
                }
            }
            else
            {
                return;
            }
        }

        [RPC]
        private void RPC_StopMusicScript(float fadeTime)
        {
            StopMusicScript(fadeTime);
        }

        public void StopMusicScript(float fadeTime)
        {
            StopMusicScript(string.Empty, fadeTime);
        }

        /// <summary>
        /// An empty id means stop whatever music is playing. A real id only stops the music when
        /// IsMusicPlaying reports that id, so asking to stop a track that is not current leaves the
        /// music alone.
        /// </summary>
        public void StopMusicScript(string audioID, float fadeTime)
        {
            if (audioID == string.Empty || IsMusicPlaying(audioID))
            {
                if (ShouldSendRPC)
                {
                    SendRPC("RPC_StopMusicScript", RPCMode.Others, fadeTime);
                }
                AudioController.StopMusic(fadeTime);
            }
        }

        /// <summary>
        /// True only when AudioController reports the id as playing and some music track is
        /// current. A sound effect with that id therefore does not count when no music is active.
        /// </summary>
        public bool IsMusicPlaying(string audioID)
        {
            bool playingSound = false;
            playingSound = AudioController.IsPlaying(audioID) && AudioController.GetCurrentMusic() != null;
            return playingSound;
        }

        public bool IsAudioPlaying(string audioID)
        {
            bool playingSound = false;
            playingSound = AudioController.IsPlaying(audioID);
            return playingSound;
        }

        public bool IsAudioFadingOut(string audioID)
        {
            bool playingSound = false;
            playingSound = AudioController.IsFadingOut(audioID);
            return playingSound;
        }

        /// <summary>
        /// Acts only when the user-pause state differs from the last one handled, so repeated calls
        /// during the same pause do not halve the volume again. In a game that ended by quitting,
        /// the crowd is faded over kTimeToFadeCategory from its current volume to current / 0.5,
        /// for example from 0.4 to 0.8. Otherwise the volume is halved on pause and doubled on
        /// resume, and applied at once to Crowd and Music_Rally.
        /// </summary>
        public void SetCrowdAttenuation()
        {
            if (_inMenuCrowdAttenuated != ManagerSingleton<SimulationManager>.Instance.IsPausedFromUser)
            {
                _inMenuCrowdAttenuated = ManagerSingleton<SimulationManager>.Instance.IsPausedFromUser;

                float currentCrowdAttenuation = AudioController.GetCategoryVolume(kCrowdCategoryName);


                if (ManagerSingleton<BallGameModel>.Instance != null && ManagerSingleton<BallGameModel>.Instance.GameOverType == BallGameModel.eGameOverType.QuitGame)
                {
                    // This branch always divides, whichever way the pause state changed, and it
                    // fades instead of setting the volume directly.
                    StartCoroutine(FadeCategoryVolume(VolumeCategory.Crowd, currentCrowdAttenuation, currentCrowdAttenuation / kInMenuCrowdAttenuation));
                }
                else
                {
                    currentCrowdAttenuation = _inMenuCrowdAttenuated ? 
                        currentCrowdAttenuation * kInMenuCrowdAttenuation : currentCrowdAttenuation / kInMenuCrowdAttenuation;

                    SetCategoryVolume(VolumeCategory.Crowd, currentCrowdAttenuation);
                }
            }
        }

        /// <summary>
        /// Starts a fade from the category's current AudioController volume to volumeTarget, and
        /// skips it when the two are already equal. SFX is read from the Gameplay category. Crowd
        /// has no case here, so for Crowd the starting value stays 0 and the fade begins from
        /// silence.
        /// </summary>
        public void LoadCategoryVolume(VolumeCategory category, float volumeTarget)
        {
            float currentSfxVolume = 0f;
            switch (category)
            {
                case VolumeCategory.Music:
                    currentSfxVolume = AudioController.GetCategoryVolume(kMusicCategoryName);
                    break;
                case VolumeCategory.SFX:
                    currentSfxVolume = AudioController.GetCategoryVolume(kGameplayCategoryName);
                    break;
                case VolumeCategory.VO:
                    currentSfxVolume = AudioController.GetCategoryVolume(kVOCategoryName);
                    break;
            }

            if (volumeTarget != currentSfxVolume)
            {
                StartCoroutine(FadeCategoryVolume(category, currentSfxVolume, volumeTarget));
            }
        }

        /// <summary>
        /// Uses AudioSettings.dspTime rather than Time, so the fade keeps moving while
        /// Time.timeScale is 0, for example in a pause menu. The first pass sets volumeCurrent
        /// exactly, and halfway through, at 0.75 s, the volume is the mean of the two ends. The
        /// loop's last step can stop just short of the end, so the closing call sets volumeTarget
        /// exactly.
        /// </summary>
        private IEnumerator FadeCategoryVolume(VolumeCategory category, float volumeCurrent, float volumeTarget)
        {
            float startTime = (float)AudioSettings.dspTime;
            float elapsedTime = 0f;
            while (elapsedTime <= kTimeToFadeCategory)
            {
                SetCategoryVolume(category, Mathf.Lerp(volumeCurrent, volumeTarget, elapsedTime / kTimeToFadeCategory));

                elapsedTime = (float)AudioSettings.dspTime - startTime;
                yield return null;
            }

            SetCategoryVolume(category, volumeTarget);
        }

        public void SetCategoryVolume(VolumeCategory category, float volume)
        {
            switch (category)
            {
                case VolumeCategory.Music:
                    ApplyCategoryVolume(AudioScripts.kMusicCategoryName, volume);
                    break;
                case VolumeCategory.SFX:
                    // The in-menu factor is applied here as well, so changing the SFX volume while
                    // paused keeps the crowd at half of the new value. For example, 0.6 gives UI
                    // and Gameplay 0.6 and Crowd and Rally 0.3.
                    float crowdVolume = _inMenuCrowdAttenuated ? volume * kInMenuCrowdAttenuation : volume;
                    ApplyCategoryVolume(AudioScripts.kUICategoryName, volume);
                    ApplyCategoryVolume(AudioScripts.kGameplayCategoryName, volume);
                    ApplyCategoryVolume(AudioScripts.kCrowdCategoryName, crowdVolume);
                    ApplyCategoryVolume(AudioScripts.kRallyCategoryName, crowdVolume);
                    break;
                case VolumeCategory.VO:
                    ApplyCategoryVolume(AudioScripts.kVOCategoryName, volume);
                    break;
                // Crowd and Music_Rally always move together, so the rally music follows crowd
                // attenuation and crowd fades.
                case VolumeCategory.Crowd:
                    ApplyCategoryVolume(AudioScripts.kCrowdCategoryName, volume);
                    ApplyCategoryVolume(AudioScripts.kRallyCategoryName, volume);
                    break;
            }
        }

        public void ApplyCategoryVolume(string categoryName, float volume)
        {
            AudioController.SetCategoryVolume(categoryName, volume);
        }

        /// <summary>
        /// Assigns the view id that ShouldSendRPC checks, then registers a multiplayer barrier
        /// whose callback re-enables sending for group 3.
        /// </summary>
        public void SetNetworkViewID(NetworkViewID viewID)
        {
            GetComponent<NetworkView>().viewID = viewID;
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.SetAudioViewID, OnSetNetworkViewIDBarrier, null);
        }

        /// <summary>
        /// Clearing the view id makes ShouldSendRPC false from now on. The same barrier callback is
        /// used, so group 3 sending is switched on here as well.
        /// </summary>
        public void UnsetNetworkViewID()
        {
            GetComponent<NetworkView>().viewID = NetworkViewID.unassigned;
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.UnsetAudioViewID, OnSetNetworkViewIDBarrier, null);
        }

        /// <summary>
        /// Group 3 matches the group given to this NetworkView in Init.
        /// </summary>
        void OnSetNetworkViewIDBarrier(object data)
        {
            Network.SetSendingEnabled(3, true);
        }

        public float ApplyCurve(AnimationCurve curve, float x)
        {
            return ApplyCurve(curve, x, false, 1);
        }

        public float ApplyCurve(AnimationCurve curve, float x, bool clamp)
        {
            return ApplyCurve(curve, x, clamp, 1);
        }

        /// <summary>
        /// With clamp, x is first divided by scale and held within 0..1. For example, x = 3 with
        /// scale = 4 evaluates the curve at 0.75, and x = 6 evaluates it at 1. Without clamp, x
        /// goes to the curve unchanged and scale has no effect.
        /// </summary>
        public float ApplyCurve(AnimationCurve curve, float x, bool clamp, float scale)
        {
            if (clamp)
                x = Mathf.Clamp(x / scale, 0, 1);

            return curve.Evaluate(x);
        }

        /// <summary>
        /// Every broadcast goes through RPCManager with this object's NetworkView and the Audio RPC
        /// type. The method name string must match one of the RPC handlers on this class.
        /// </summary>
        private void SendRPC(string name, RPCMode mode, params object[] args)
        {
            ManagerSingleton<RPCManager>.Instance.SendRPC(GetComponent<NetworkView>(), eRPCType.Audio, name, mode, args);
        }
    }
}
