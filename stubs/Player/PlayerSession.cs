// One run of the game on the engine stand-in: sets the application folders, registers the scenes,
// loads the entry scene and runs frames at a fixed time step; then takes typed lines (see Execute).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public sealed class PlayerSession
    {
        private readonly PlayerOptions _options;
        private readonly TextWriter _out;
        private readonly GameScreen _screen = new GameScreen();
        private long _frames;
        private string _lastGameFlowContext;
        private uint _lastPreviousUid;
        private bool _quit;

        public PlayerSession(PlayerOptions options, TextWriter output)
        {
            _options = options;
            _out = output;
        }

        public GameScreen Screen => _screen;

        /// <summary>Frames run so far.</summary>
        public long Frames => _frames;

        /// <summary>True once `quit`, the frame limit or the game's own Application.Quit ended the run.</summary>
        public bool Ended => _quit || EngineLoop.QuitRequested || (_options.FrameLimit > 0 && _frames >= _options.FrameLimit);

        /// <summary>The whole run: the start, then one typed line after the other until quit or the end of the input.</summary>
        public void Run(TextReader input)
        {
            Start();
            while (!Ended)
            {
                string line = input.ReadLine();
                if (line == null) break;
                Execute(line);
            }
            Stop();
        }

        /// <summary>Prepares the engine stand-in and runs frames until the start menu waits for a key
        /// (or the boot frame limit, or the end).</summary>
        public void Start()
        {
            EngineLoop.Reset();
            SceneManager.Reset();
            KeyTable.MapButtons();

            Directory.CreateDirectory(_options.DataPath);
            string cache = Path.Combine(Path.GetTempPath(), "baseball-player", "cache");
            Directory.CreateDirectory(cache);
            Application.SetPersistentDataPath(_options.DataPath);
            Application.SetTemporaryCachePath(cache);
            Application.SetDataPath(_options.AssetsPath);
            Application.SetSystemLanguage(_options.Language);
            // As on the Android player (the platform the stand-in reports), the streaming assets
            // folder is an address, which the game reads through WWW.
            Application.SetStreamingAssetsPath("file://" + Path.Combine(_options.AssetsPath, "StreamingAssets").Replace('\\', '/'));
            Resources.AssetsRoot = _options.AssetsPath;

            List<string> scenes = SceneFolders.RegisterAll(_options.AssetsPath);
            Say("assets " + Shown(_options.AssetsPath) + ", data " + Shown(_options.DataPath) + ", " + scenes.Count + " scenes");

            SceneManager.LoadScene(SceneFolders.EntryScene);
            int frames = RunUntil(() => _screen.StartMenuWaits, _options.BootFrames);
            if (_screen.StartMenuWaits)
            {
                // The menu shows its start button in its next update.
                RunUntil(null, 1);
                Say("the start menu waits for a key (frame " + _frames + ")");
            }
            else if (!Ended) Say("no start menu after " + frames + " frames; taking typed lines");
        }

        /// <summary>Ends the run: the game gets OnApplicationQuit.</summary>
        public void Stop()
        {
            EngineLoop.SendToAll("OnApplicationQuit");
            Say("ended at frame " + _frames);
        }

        /// <summary>One typed line: keys to hold for one frame, `tap NAME`, `wait N`, `show`, `keys` or `quit`.
        /// After keys the frames run on until the screens settle (at most --settle-frames).</summary>
        public void Execute(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t', '+', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            switch (words[0].ToLowerInvariant())
            {
                case "quit":
                case "exit":
                    _quit = true;
                    return;
                case "show":
                    _out.Write(_screen.Describe());
                    return;
                case "keys":
                    _out.Write(KeyTable.Describe());
                    return;
                case "tap":
                    Tap(line.Trim().Substring(words[0].Length).Trim());
                    return;
                case "wait":
                    int n = 1;
                    if (words.Length > 1 && (!int.TryParse(words[1], out n) || n < 0))
                    {
                        Say("wait takes a number of frames: ignored");
                        return;
                    }
                    RunUntil(null, n);
                    return;
            }

            List<KeyCode> keys = new List<KeyCode>();
            foreach (string word in words)
            {
                KeyCode? key = KeyTable.Parse(word);
                if (key == null) Say("no key '" + word + "': ignored (type 'keys' for the key names)");
                else if (!keys.Contains(key.Value)) keys.Add(key.Value);
            }
            if (keys.Count == 0) return;

            Input.SetKeysForNextFrame(keys);
            KeyTable.SetAxes(keys);
            Frame();
            KeyTable.SetAxes(new KeyCode[0]);
            // The game sees a press in the frame it is held or the next (its input layer ages inputs
            // in its own Update), then the screens take their frames to change.
            RunUntil(null, 2);
            RunUntilSettled();
        }

        /// <summary>A tap on a touch target named by its label text, name or path end: what NGUI sends the
        /// touched object (press, release, click); else on the immediate-mode GUI button of that text (a
        /// click at its centre, taken in the next OnGUI pass); then the frames run on until the screens settle.</summary>
        private void Tap(string name)
        {
            GameScreen.TouchTarget target = name.Length > 0 ? _screen.FindTouchTarget(name) : null;
            GUIDrawnControl button = target == null && name.Length > 0 ? _screen.FindGuiButton(name) : null;
            if (target == null && button == null)
            {
                Say("nothing to tap named '" + name + "': ignored (see the touch targets of 'show')");
                return;
            }
            if (target != null)
            {
                GameObject go = target.Object;
                UICamera.Notify(go, "OnPress", true);
                UICamera.Notify(go, "OnPress", false);
                UICamera.Notify(go, "OnClick", null);
            }
            else GUI.Click(button.ScreenRect.center);
            RunUntil(null, 2);
            RunUntilSettled();
        }

        /// <summary>Frames the contexts must stay unchanged, and settled, for the screens to wait for input.</summary>
        private const int kQuietFrames = 15;

        /// <summary>Runs frames until the contexts have settled and stayed unchanged for kQuietFrames
        /// (at most --settle-frames).</summary>
        private void RunUntilSettled()
        {
            string last = null;
            int quiet = 0;
            RunUntil(() =>
            {
                string now = _screen.StateSignature;
                quiet = now == last && _screen.IsSettled ? quiet + 1 : 0;
                last = now;
                return quiet >= kQuietFrames;
            }, _options.SettleFrames);
        }

        /// <summary>Runs frames until done() holds (checked before each frame) or max frames ran; returns the frames run.</summary>
        public int RunUntil(Func<bool> done, int max)
        {
            int ran = 0;
            while (ran < max && !Ended && (done == null || !done()))
            {
                Frame();
                ran++;
            }
            return ran;
        }

        private void Frame()
        {
            Input.BeginFrame();
            EngineLoop.Step(_options.DeltaTime);
            _frames++;
            ReportGameFlow();
        }

        /// <summary>Prints each game flow context once it is entered. A context entered and left within
        /// one frame is found as the one the flow came from (its back-transition history); a back
        /// transition, which returns to the context that history held before, enters no other.</summary>
        private void ReportGameFlow()
        {
            string ctx = _screen.GameFlowContext;
            if (ctx != null && ctx != _lastGameFlowContext)
            {
                string previous = GameScreen.ContextName(_screen.GameFlow, _screen.GameFlow.PreviousContextUid);
                bool back = _screen.GameFlow.CurrentContextUid == _lastPreviousUid;
                if (_screen.GameFlow.PreviousContextUid != 0 && !back && previous != _lastGameFlowContext && previous != ctx)
                    _out.WriteLine("[GameFlow] " + previous);
                _out.WriteLine("[GameFlow] " + ctx);
            }
            if (ctx != null || (_screen.GameFlow != null && _screen.GameFlow.CurrentContextUid == 0)) _lastGameFlowContext = ctx;
            if (ctx != null) _lastPreviousUid = _screen.GameFlow.PreviousContextUid;
        }

        private void Say(string text) => _out.WriteLine("[player] " + text);

        /// <summary>A folder as printed: relative to the current folder when it lies inside it.</summary>
        private static string Shown(string path)
        {
            string relative = Path.GetRelativePath(Directory.GetCurrentDirectory(), path);
            return relative == ".." || relative.StartsWith(".." + Path.DirectorySeparatorChar) || Path.IsPathRooted(relative) ? path : relative;
        }
    }
}
