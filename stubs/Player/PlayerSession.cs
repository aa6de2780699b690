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
            string cache = Path.Combine(_options.DataPath, "cache");
            Directory.CreateDirectory(cache);
            Application.SetPersistentDataPath(_options.DataPath);
            Application.SetTemporaryCachePath(cache);
            Application.SetDataPath(_options.AssetsPath);
            Application.SetSystemLanguage(_options.Language);
            Application.SetInternetReachability(_options.Network);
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

        /// <summary>One typed line: keys to hold for one frame, `hold N KEYS` (held for N frames), `tap NAME`,
        /// `swipe NAME DIRECTION`, `drag NAME TO`, `wait N`, `show`, `keys` or `quit`.
        /// After keys the frames run on until the screens settle (at most --settle-frames).</summary>
        public void Execute(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t', '+', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            int frames = 1;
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
                case "swipe":
                case "drag":
                    string rest = line.Trim().Substring(words[0].Length).Trim();
                    int cut = rest.LastIndexOfAny(new[] { ' ', '\t' });
                    if (cut < 0) Say(words[0] + " takes a name and " + (words[0] == "drag" ? "a fraction 0..1" : "left, right, up or down") + ": ignored");
                    else if (words[0] == "swipe") Swipe(rest.Substring(0, cut).Trim(), rest.Substring(cut + 1).ToLowerInvariant());
                    else Drag(rest.Substring(0, cut).Trim(), rest.Substring(cut + 1));
                    return;
                case "hold":
                    if (words.Length < 3 || !int.TryParse(words[1], out frames) || frames < 1)
                    {
                        Say("hold takes a number of frames and keys: ignored");
                        return;
                    }
                    words = words[2..];
                    break;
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

            for (int i = 0; i < frames; i++)
            {
                Input.SetKeysForNextFrame(keys);
                KeyTable.SetAxes(keys);
                Frame();
            }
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

        /// <summary>A swipe on a touch target: a finger that touches its middle and moves, over a few frames,
        /// 0.4 of its width (or height) in the direction, through the engine's touches.</summary>
        private void Swipe(string name, string direction)
        {
            Rect? r = name.Length > 0 && _screen.FindTouchTarget(name) is GameScreen.TouchTarget t ? ScreenRect(t.Object) : null;
            Vector2 step = direction switch
            {
                "left" => new Vector2(-1f, 0f), "right" => new Vector2(1f, 0f), "up" => new Vector2(0f, 1f), "down" => new Vector2(0f, -1f),
                _ => Vector2.zero,
            };
            if (r == null) Say("nothing to swipe named '" + name + "': ignored (see the touch targets of 'show')");
            else if (step == Vector2.zero) Say("swipe goes left, right, up or down, not '" + direction + "': ignored");
            else TouchAlong(r.Value.center, r.Value.center + new Vector2(step.x * r.Value.width, step.y * r.Value.height) * 0.4f);
        }

        /// <summary>A drag of the slider of a touch target (its own or its child's): a finger that touches the
        /// slider where its value stands and moves along it to the fraction 0..1 of its length, through the
        /// engine's touches.</summary>
        private void Drag(string name, string fraction)
        {
            GameScreen.TouchTarget target = name.Length > 0 ? _screen.FindTouchTarget(name) : null;
            UISlider slider = target != null ? target.Object.GetComponentInChildren<UISlider>() : null;
            Rect? r = slider != null ? ScreenRect(slider.gameObject) : null;
            if (r == null) Say("no slider to drag named '" + name + "': ignored (see the touch targets of 'show')");
            else if (!float.TryParse(fraction, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float to) || to < 0f || to > 1f)
                Say("drag takes a fraction 0..1, not '" + fraction + "': ignored");
            else TouchAlong(AlongSlider(slider, r.Value, slider.value), AlongSlider(slider, r.Value, to));
        }

        /// <summary>The screen point at a fraction of a slider's length, from the side its bar fills from.</summary>
        private static Vector2 AlongSlider(UISlider slider, Rect r, float f) => slider.fillDirection switch
        {
            UIProgressBar.FillDirection.LeftToRight => new Vector2(r.xMin + f * r.width, r.center.y),
            UIProgressBar.FillDirection.RightToLeft => new Vector2(r.xMax - f * r.width, r.center.y),
            UIProgressBar.FillDirection.BottomToTop => new Vector2(r.center.x, r.yMin + f * r.height),
            _ => new Vector2(r.center.x, r.yMax - f * r.height),
        };

        /// <summary>The screen rectangle (pixels) of an object's collider as the user-interface camera shows it.</summary>
        private static Rect? ScreenRect(GameObject go)
        {
            Collider c = go.GetComponent<Collider>();
            Camera cam = UICamera.currentCamera;
            if (c == null || cam == null) return null;
            Vector3 a = cam.WorldToScreenPoint(c.bounds.min), b = cam.WorldToScreenPoint(c.bounds.max);
            return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
        }

        /// <summary>Frames of a touch's move.</summary>
        private const int kTouchMoves = 4;

        /// <summary>One finger on the screen: it touches at `from` (Began), moves to `to` in even steps, one a
        /// frame (Moved), and lifts there (Ended); then the frames run on until the screens settle.</summary>
        private void TouchAlong(Vector2 from, Vector2 to)
        {
            Vector2 last = from;
            for (int i = 0; i <= kTouchMoves + 1; i++)
            {
                Vector2 at = from + (to - from) * (Math.Min(i, kTouchMoves) / (float)kTouchMoves);
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > kTouchMoves ? TouchPhase.Ended : TouchPhase.Moved;
                Input.SetTouchesForNextFrame(new[] { new Touch { fingerId = 0, position = at, rawPosition = from, deltaPosition = at - last, deltaTime = _options.DeltaTime, tapCount = 1, phase = phase } });
                Frame();
                last = at;
            }
            RunUntil(null, 2);
            RunUntilSettled();
        }

        /// <summary>Frames the contexts must stay unchanged, and settled, for the screens to wait for input.</summary>
        private const int kQuietFrames = 15;

        /// <summary>Runs frames until the contexts have settled and stayed unchanged for kQuietFrames
        /// (at most --settle-frames once no download runs: the next typed line waits for a download).</summary>
        private void RunUntilSettled()
        {
            string last = null;
            int quiet = 0, left = _options.SettleFrames;
            RunUntil(() =>
            {
                string now = _screen.StateSignature;
                quiet = now == last && _screen.IsSettled ? quiet + 1 : 0;
                last = now;
                left = WWW.RunningRequests > 0 ? _options.SettleFrames : left - 1;
                return quiet >= kQuietFrames || left < 0;
            }, int.MaxValue);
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
