// What the start program reads of the running game to print it and to know when the screens wait
// for input: the current context of each of the game's context managers (those of
// BootManager.Instance.GameContextSystem), whether the start menu takes its start key, the text
// of the active labels (those of the user interface, under a UI root), what the last
// immediate-mode GUI pass drew (GUI.LastDrawn), and where a ball in play is from the user's
// focused fielder, or a pitch to his batter from home plate (the renderer's part: the console
// shows no field).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Game;
using GameFramework;
using GFContextLib;
using UnityEngine;

namespace Player
{
    public sealed class GameScreen
    {
        /// <summary>The game flow's context where the start menu waits for a key.</summary>
        public const string StartMenuContext = "eStartMenuContext";

        private const string kGameFlowMgr = "GameFlowContextMgr";

        private GFContextSystem _contextSystem;
        private List<GFContextMgr> _managers;

        /// <summary>The game's context system; null until the boot manager has started it.</summary>
        public GFContextSystem ContextSystem
        {
            get
            {
                if (_contextSystem == null && BootManager.Instance != null) _contextSystem = BootManager.Instance.GameContextSystem;
                return _contextSystem;
            }
        }

        /// <summary>The context managers of the context system, the game flow first, then by name.</summary>
        public List<GFContextMgr> ContextManagers
        {
            get
            {
                GFContextSystem system = ContextSystem;
                if (system == null) return new List<GFContextMgr>();
                if (_managers != null) return _managers;

                _managers = new List<GFContextMgr>();
                MethodInfo get = typeof(GFContextSystem).GetMethod(nameof(GFContextSystem.GetContextMgr));
                foreach (Type t in typeof(GFContextMgr).Assembly.GetTypes())
                {
                    if (!typeof(GFContextMgr).IsAssignableFrom(t) || t.IsAbstract) continue;
                    GFContextMgr mgr = get.MakeGenericMethod(t).Invoke(system, null) as GFContextMgr;
                    if (mgr != null && !_managers.Contains(mgr)) _managers.Add(mgr);
                }
                _managers.Sort((a, b) =>
                {
                    int ga = a.GetType().Name == kGameFlowMgr ? 0 : 1, gb = b.GetType().Name == kGameFlowMgr ? 0 : 1;
                    return ga != gb ? ga - gb : string.CompareOrdinal(a.GetType().Name, b.GetType().Name);
                });
                return _managers;
            }
        }

        public GFContextMgr GameFlow
        {
            get
            {
                foreach (GFContextMgr m in ContextManagers) if (m.GetType().Name == kGameFlowMgr) return m;
                return null;
            }
        }

        /// <summary>The game flow's current context once entered (null when none is).</summary>
        public string GameFlowContext
        {
            get
            {
                GFContextMgr flow = GameFlow;
                if (flow == null || flow.CurrentContextUid == 0) return null;
                GFContext ctx = flow.Get(flow.CurrentContextUid);
                return ctx != null && ctx.EnterStatus == GFContextEnterStatus.eEntered ? ContextName(flow, flow.CurrentContextUid) : null;
            }
        }

        /// <summary>True when no context manager has a transition to run or a context on its way in
        /// or out, no download runs, and a popup on screen has a button to answer or, with none, no busy
        /// icon shows, so the screens wait for input.</summary>
        public bool IsSettled
        {
            get
            {
                if (ContextSystem == null || WWW.RunningRequests > 0) return false;
                foreach (GFContextMgr mgr in ContextManagers)
                    if (!IsSettledMgr(mgr)) return false;
                // A popup waiting for its answer may show over the busy icon; one without a button to
                // answer (e.g. "Downloading rosters...") waits for the game.
                return PopupShows ? PopupWaitsForAnswer : !BusyIconShows;
            }
        }

        /// <summary>A popup (of the popup or TRC flow) shows a button to answer it: a touch target on the
        /// popup or TRC layer.</summary>
        public bool PopupWaitsForAnswer
        {
            get
            {
                if (!PopupShows) return false;
                foreach (TouchTarget t in TouchTargets())
                    for (Transform p = t.Object.transform; p != null; p = p.parent)
                        if (p.CompareTag(Tags.UIPopupLayer) || p.CompareTag(Tags.UITRCLayer)) return true;
                return false;
            }
        }

        /// <summary>The screen shows its saving or loading icon (the game is busy, e.g. with a roster check).</summary>
        public bool BusyIconShows
        {
            get
            {
                GameObject menu = GameObject.FindGameObjectWithTag("UIIndependantMenu");
                IndependantMenuView view = menu != null ? menu.GetComponentInChildren<IndependantMenuView>() : null;
                return view != null && view.SavingIcon != null && view.IsSavingLoadingIconActive();
            }
        }

        /// <summary>A popup (of the popup or TRC flow) is on screen.</summary>
        public bool PopupShows
        {
            get
            {
                GFContextSystem system = ContextSystem;
                if (system == null) return false;
                PopupFlowContextMgr popups = system.GetContextMgr<PopupFlowContextMgr>();
                TrcFlowContextMgr trc = system.GetContextMgr<TrcFlowContextMgr>();
                return (popups != null && popups.CurrentContextUid != 0) || (trc != null && trc.CurrentContextUid != 0);
            }
        }

        /// <summary>Each manager's current context and statuses, to tell frames where nothing changed.</summary>
        public string StateSignature
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (GFContextMgr mgr in ContextManagers)
                {
                    sb.Append(mgr.CurrentContextUid).Append(':').Append(mgr.NextContextUid).Append(':').Append(mgr.PendingContextTransitionCount);
                    GFContext ctx = mgr.CurrentContextUid != 0 ? mgr.Get(mgr.CurrentContextUid) : null;
                    if (ctx != null) sb.Append(':').Append((int)ctx.EnterStatus).Append(':').Append((int)ctx.FocusStatus);
                    sb.Append(';');
                }
                return sb.ToString();
            }
        }

        /// <summary>The start menu is entered, every flow has settled, and the menu takes its start key:
        /// the session is ready and the menu's opening animation has ended (the start button shows).</summary>
        public bool StartMenuWaits
            => GameFlowContext == StartMenuContext && IsSettled
               && GlobalData.Instance != null && GlobalData.Instance.Session != null && GlobalData.Instance.Session.IsReady
               && UIScreenFactory.StartMenuViewInstance != null && UIScreenFactory.StartMenuViewInstance.IsAnimationComplete;

        private static bool IsSettledMgr(GFContextMgr mgr)
        {
            if (mgr.PendingContextTransitionCount > 0 || mgr.NextContextUid != 0) return false;
            if (mgr.CurrentContextUid == 0) return true;
            GFContext ctx = mgr.Get(mgr.CurrentContextUid);
            if (ctx == null) return true;
            return ctx.EnterStatus == GFContextEnterStatus.eEntered
                   && (ctx.FocusStatus == GFContextFocusStatus.eFocused || ctx.FocusStatus == GFContextFocusStatus.eUnfocused);
        }

        /// <summary>The name of a context uid: the member of the manager's context enum (the nested enum
        /// named ContextUid, else another nested enum that has the value), else the number.</summary>
        public static string ContextName(GFContextMgr mgr, uint uid)
        {
            if (uid == 0) return "none";
            Type found = null;
            for (Type t = mgr.GetType(); t != null && found == null; t = t.BaseType)
            {
                foreach (Type nested in t.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!nested.IsEnum || !HasValue(nested, uid)) continue;
                    if (nested.Name == "ContextUid") { found = nested; break; }
                    if (found == null) found = nested;
                }
            }
            return found != null ? Enum.GetName(found, Enum.ToObject(found, uid)) : uid.ToString();
        }

        private static bool HasValue(Type enumType, uint uid)
        {
            foreach (object v in Enum.GetValues(enumType))
                if (Convert.ToUInt64(v) == uid) return true;
            return false;
        }

        /// <summary>What `show` prints: each manager's current context and each active label's text.</summary>
        public string Describe()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("-- screen at frame " + Time.frameCount + " (" + Time.unscaledTime.ToString("0.0") + " s), scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            if (ContextSystem == null)
            {
                sb.AppendLine("contexts: not started yet");
            }
            else
            {
                sb.AppendLine("contexts:");
                foreach (GFContextMgr mgr in ContextManagers)
                {
                    sb.Append("  ").Append(mgr.GetType().Name).Append(": ").Append(ContextName(mgr, mgr.CurrentContextUid));
                    GFContext ctx = mgr.CurrentContextUid != 0 ? mgr.Get(mgr.CurrentContextUid) : null;
                    if (ctx != null) sb.Append(" (").Append(Status(ctx)).Append(')');
                    if (mgr.NextContextUid != 0) sb.Append(" -> ").Append(ContextName(mgr, mgr.NextContextUid));
                    if (mgr.PendingContextTransitionCount > 0) sb.Append(", ").Append(mgr.PendingContextTransitionCount).Append(" pending");
                    sb.AppendLine();
                }
            }
            // A ball in play on the user's defense: where it is from his focused fielder, on the axes the keys steer him by.
            // The dispatcher may still name a fielder of the last half inning, disposed (no controller) when the sides changed.
            BallGameModel model = ManagerSingleton<BallGameModel>.IsValid() ? ManagerSingleton<BallGameModel>.Instance : null;
            Fielder focused = model != null && model.FieldingMode && model.FielderDispatcher != null ? model.FielderDispatcher.FocusedFielder : null;
            if (focused != null && focused.FielderController != null && !focused.FielderController.UserIsAI && model.Baseball != null && ManagerSingleton<CameraManager>.IsValid())
            {
                Camera main = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);
                Vector3 offset = model.Baseball.GetPosition() - focused.GetPosition();
                float ahead = Vector3.Dot(offset, InputUtils.InputDirectionToWorldDirection(Vector2.up, main)), right = Vector3.Dot(offset, InputUtils.InputDirectionToWorldDirection(Vector2.right, main));
                sb.AppendLine("ball: " + model.Baseball.CurrentState + ", " + Math.Abs(ahead).ToString("0.0") + " m " + (ahead < 0 ? "behind (S)" : "ahead of (W)") + " and "
                    + Math.Abs(right).ToString("0.0") + " m " + (right < 0 ? "left (A)" : "right (D)") + " of the focused fielder " + focused.DefensivePosition + ", " + offset.y.ToString("0.0") + " m up");
            }
            // A pitch to the user's batter: how far it is from home plate, and how far to one side of
            // the bat's sweet spot (the batter's stance, as the AI batter's strategy takes it) along the
            // way the stick's right (D) steps the batter in the box, which the player sees coming.
            else if (model != null && model.Baseball != null && model.Baseball.CurrentState == Baseball.BallState.Pitched && model.CurrentBatter != null && model.CurrentBatter.BatterController is UserBatterController)
            {
                Runner batter = model.CurrentBatter;
                Vector3 ball = model.Baseball.GetPosition();
                Vector2 batToRight = (batter.BattingRighHanded ? batter.transform.right : -batter.transform.right).ToVector2XZ().normalized;
                Vector2 sweetSpot = batter.transform.position.ToVector2XZ() + batToRight * (model.BatConstants.BatLength * ManagerSingleton<HitQualityCalculator>.Instance.HitConstants.SwingConstants.DistanceQualityMiddlePositionRatio + model.BatConstants.BatHandleLength);
                float side = Vector2.Dot(ball.ToVector2XZ() - sweetSpot, Vector3.Project(SimMathConstants.LeftOfHomePlate, model.BatterBoxes.Right).ToVector2XZ().normalized);
                sb.AppendLine("ball: " + model.Baseball.CurrentState + ", " + Vector2.Distance(ball.ToVector2XZ(), model.GetBasePosition(eBaseType.ke_HomePlate)).ToString("0.0") + " m from home plate, "
                    + Math.Abs(side).ToString("0.00") + " m " + (side < 0 ? "left (A)" : "right (D)") + " of the bat's sweet spot");
            }
            if (BusyIconShows) sb.AppendLine("the busy icon shows (saving or loading)");
            if (Network.peerType != NetworkPeerType.Disconnected) sb.AppendLine("network: " + Network.peerType.ToString().ToLowerInvariant() + " (the engine's legacy networking)");
            sb.AppendLine("touch targets (tap ...):");
            List<TouchTarget> targets = TouchTargets();
            foreach (TouchTarget t in targets)
                sb.Append("  ").Append(t.Label ?? t.Object.name).Append("  (").Append(t.Path).AppendLine(")");
            int buttons = 0;
            foreach (GUIDrawnControl c in GUI.LastDrawn)
                if (c.Kind == "Button") { sb.Append("  ").Append(c.Text).AppendLine("  (IMGUI button)"); buttons++; }
            if (targets.Count + buttons == 0) sb.AppendLine("  (none)");
            sb.AppendLine("labels:");
            int count = 0;
            foreach (GameObject root in EngineLoop.RootObjects)
                count += AppendLabels(sb, root.transform, root.name);
            foreach (GUIDrawnControl c in GUI.LastDrawn)
            {
                if (c.Kind == "Button" || c.Text.Length == 0) continue;
                sb.Append("  IMGUI ").Append(c.Kind).Append(": ").AppendLine(c.Text.Replace("\n", "\\n"));
                count++;
            }
            if (count == 0) sb.AppendLine("  (none)");
            return sb.ToString();
        }

        /// <summary>An object a touch can reach (active, with an enabled collider, as NGUI hit-tests),
        /// with the text of its first active label, if any.</summary>
        public sealed class TouchTarget
        {
            public GameObject Object;
            public string Path;
            public string Label;
        }

        /// <summary>The touch targets on screen, in hierarchy order (later ones are drawn over earlier ones).</summary>
        public List<TouchTarget> TouchTargets()
        {
            List<TouchTarget> targets = new List<TouchTarget>();
            foreach (GameObject root in EngineLoop.RootObjects)
                CollectTargets(targets, root.transform, root.name);
            return targets;
        }

        private static void CollectTargets(List<TouchTarget> targets, Transform t, string path)
        {
            if (!t.gameObject.activeInHierarchy) return;
            Collider collider = t.GetComponent<Collider>();
            // NGUI's camera touches only the widgets under a UI root, not the colliders of the field
            if (collider != null && collider.enabled && t.GetComponentInParent<UIRoot>() != null)
            {
                string label = null;
                foreach (UILabel l in t.GetComponentsInChildren<UILabel>())
                    if (l.enabled && !string.IsNullOrEmpty(l.text)) { label = l.text.Replace("\n", " "); break; }
                targets.Add(new TouchTarget { Object = t.gameObject, Path = path, Label = label });
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                CollectTargets(targets, child, path + "/" + child.name);
            }
        }

        /// <summary>The touch target a typed name means: the one whose label text, name or path end is
        /// that name (any case); of several, the last (the one drawn on top) that lies on the screen, else
        /// the last. Null when none is.</summary>
        public TouchTarget FindTouchTarget(string name)
        {
            TouchTarget found = null;
            bool foundOnScreen = false;
            foreach (TouchTarget t in TouchTargets())
            {
                if (string.Equals(t.Label?.Trim(), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(t.Object.name, name, StringComparison.OrdinalIgnoreCase)
                    || t.Path.EndsWith("/" + name, StringComparison.OrdinalIgnoreCase))
                {
                    bool onScreen = OnScreen(t.Object);
                    if (onScreen || !foundOnScreen) { found = t; foundOnScreen = onScreen; }
                }
            }
            return found;
        }

        /// <summary>The middle of the object's collider lies on the screen, as the user-interface camera shows it.</summary>
        private static bool OnScreen(GameObject go)
        {
            Camera cam = UICamera.currentCamera;
            if (cam == null) return true;
            Vector3 p = cam.WorldToScreenPoint(go.GetComponent<Collider>().bounds.center);
            return p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
        }

        /// <summary>The button of the last immediate-mode GUI pass whose text is that name (any case); of
        /// several, the last drawn (the one on top). Null when none is.</summary>
        public GUIDrawnControl FindGuiButton(string name)
        {
            GUIDrawnControl found = null;
            foreach (GUIDrawnControl c in GUI.LastDrawn)
                if (c.Kind == "Button" && string.Equals(c.Text.Trim(), name, StringComparison.OrdinalIgnoreCase)) found = c;
            return found;
        }

        private static string Status(GFContext ctx)
        {
            string enter = ctx.EnterStatus.ToString().Substring(1).ToLowerInvariant();
            string focus = ctx.FocusStatus.ToString().Substring(1).ToLowerInvariant();
            return enter + ", " + focus;
        }

        private static int AppendLabels(StringBuilder sb, Transform t, string path)
        {
            if (!t.gameObject.activeInHierarchy) return 0;
            int count = 0;
            foreach (UILabel label in t.GetComponents<UILabel>())
            {
                if (!label.enabled || string.IsNullOrEmpty(label.text) || label.GetComponentInParent<UIRoot>() == null) continue;
                sb.Append("  ").Append(path).Append(": ").AppendLine(label.text.Replace("\n", "\\n"));
                count++;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                count += AppendLabels(sb, child, path + "/" + child.name);
            }
            return count;
        }
    }
}
