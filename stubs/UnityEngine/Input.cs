// Stand-in for UnityEngine.Input (engine): the keys, buttons, axes, mouse and touches the game reads
// in a frame. Nothing is read from a device: the start program feeds the state from typed lines
// through the stand-in's own calls below, and the state it sets for the next frame takes effect when
// that frame begins: the start program calls Input.BeginFrame() just before each EngineLoop.Step.
//   SetKeysForNextFrame / PressKey:  keys down during the next frame only (GetKeyDown and GetKey true);
//                                    in the frame after, GetKeyUp is true, unless pressed again.
//   PressButton:                     a named button (GetButton*), same one-frame rule.
//   MapButton(name, key):            the named button is also held while that key is.
//   PressMouseButton:                a mouse button (0 left, 1 right, 2 middle), same one-frame rule.
//   SetTouchesForNextFrame:          the touches of the next frame only.
//   SetAxis / SetMousePosition / SetAcceleration: held until set again.
//   Reset:                           clears all of it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        private static readonly object s_Lock = new object();

        private static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_PreviousKeys = new HashSet<KeyCode>();

        private static HashSet<string> s_PendingButtons = new HashSet<string>();
        private static HashSet<string> s_Buttons = new HashSet<string>();
        private static HashSet<string> s_PreviousButtons = new HashSet<string>();
        private static readonly Dictionary<string, List<KeyCode>> s_ButtonKeys = new Dictionary<string, List<KeyCode>>();

        private static HashSet<int> s_PendingMouse = new HashSet<int>();
        private static HashSet<int> s_Mouse = new HashSet<int>();
        private static HashSet<int> s_PreviousMouse = new HashSet<int>();

        private static List<Touch> s_PendingTouches = new List<Touch>();
        private static Touch[] s_Touches = new Touch[0];

        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static Vector3 s_MousePosition;
        private static Vector3 s_Acceleration;

        static Input()
        {
            EngineLoop.Resetting += Reset;
        }

        // ---- stand-in API for the start program ----

        /// <summary>Stand-in's own: these keys are down during the next frame only.</summary>
        public static void SetKeysForNextFrame(IEnumerable<KeyCode> keys)
        {
            lock (s_Lock) { foreach (KeyCode k in keys) s_PendingKeys.Add(k); }
        }

        /// <summary>Stand-in's own: the key is down during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            lock (s_Lock) s_PendingKeys.Add(key);
        }

        /// <summary>Stand-in's own: the named button is down during the next frame only.</summary>
        public static void PressButton(string buttonName)
        {
            lock (s_Lock) s_PendingButtons.Add(buttonName);
        }

        /// <summary>Stand-in's own: the named button also counts as held while the key is.</summary>
        public static void MapButton(string buttonName, KeyCode key)
        {
            lock (s_Lock)
            {
                if (!s_ButtonKeys.TryGetValue(buttonName, out List<KeyCode> keys))
                    s_ButtonKeys[buttonName] = keys = new List<KeyCode>();
                if (!keys.Contains(key)) keys.Add(key);
            }
        }

        /// <summary>Stand-in's own: mouse button 0, 1 or 2 is down during the next frame only.</summary>
        public static void PressMouseButton(int button)
        {
            lock (s_Lock) s_PendingMouse.Add(button);
        }

        /// <summary>Stand-in's own: the touches of the next frame.</summary>
        public static void SetTouchesForNextFrame(IEnumerable<Touch> touches)
        {
            lock (s_Lock) s_PendingTouches.AddRange(touches);
        }

        /// <summary>Stand-in's own: the axis keeps this value until set again.</summary>
        public static void SetAxis(string axisName, float value)
        {
            lock (s_Lock) s_Axes[axisName] = value;
        }

        /// <summary>Stand-in's own: the mouse stays at this screen position until moved again.</summary>
        public static void SetMousePosition(Vector3 position)
        {
            lock (s_Lock) s_MousePosition = position;
        }

        /// <summary>Stand-in's own: the device acceleration until set again.</summary>
        public static void SetAcceleration(Vector3 value)
        {
            lock (s_Lock) s_Acceleration = value;
        }

        /// <summary>Stand-in's own: starts a frame: what was set for it becomes the current state.</summary>
        public static void BeginFrame()
        {
            lock (s_Lock)
            {
                HashSet<KeyCode> k = s_PreviousKeys; s_PreviousKeys = s_Keys; s_Keys = s_PendingKeys; s_PendingKeys = k; k.Clear();
                HashSet<string> b = s_PreviousButtons; s_PreviousButtons = s_Buttons; s_Buttons = s_PendingButtons; s_PendingButtons = b; b.Clear();
                HashSet<int> m = s_PreviousMouse; s_PreviousMouse = s_Mouse; s_Mouse = s_PendingMouse; s_PendingMouse = m; m.Clear();
                s_Touches = s_PendingTouches.ToArray();
                s_PendingTouches.Clear();
            }
        }

        /// <summary>Stand-in's own: forgets every key, button, axis, touch and position (also done by EngineLoop.Reset).</summary>
        public static void Reset()
        {
            lock (s_Lock)
            {
                s_PendingKeys.Clear(); s_Keys.Clear(); s_PreviousKeys.Clear();
                s_PendingButtons.Clear(); s_Buttons.Clear(); s_PreviousButtons.Clear(); s_ButtonKeys.Clear();
                s_PendingMouse.Clear(); s_Mouse.Clear(); s_PreviousMouse.Clear();
                s_PendingTouches.Clear(); s_Touches = new Touch[0];
                s_Axes.Clear();
                s_MousePosition = Vector3.zero;
                s_Acceleration = Vector3.zero;
            }
        }

        // ---- engine API ----

        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key) && !s_PreviousKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !s_Keys.Contains(key) && s_PreviousKeys.Contains(key);

        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

        private static KeyCode KeyFromName(string name)
        {
            if (name != null && Enum.TryParse(name.Replace(" ", ""), true, out KeyCode key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        private static bool ButtonHeld(string name, HashSet<string> buttons, HashSet<KeyCode> keys)
        {
            if (buttons.Contains(name)) return true;
            if (s_ButtonKeys.TryGetValue(name, out List<KeyCode> mapped))
                foreach (KeyCode k in mapped) if (keys.Contains(k)) return true;
            return false;
        }

        public static bool GetButton(string buttonName) => ButtonHeld(buttonName, s_Buttons, s_Keys);
        public static bool GetButtonDown(string buttonName) => ButtonHeld(buttonName, s_Buttons, s_Keys) && !ButtonHeld(buttonName, s_PreviousButtons, s_PreviousKeys);
        public static bool GetButtonUp(string buttonName) => !ButtonHeld(buttonName, s_Buttons, s_Keys) && ButtonHeld(buttonName, s_PreviousButtons, s_PreviousKeys);

        public static float GetAxis(string axisName)
        {
            lock (s_Lock) return s_Axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        /// <summary>The value as set, with no smoothing (the stand-in applies none to GetAxis either).</summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool GetMouseButton(int button) => s_Mouse.Contains(button);
        public static bool GetMouseButtonDown(int button) => s_Mouse.Contains(button) && !s_PreviousMouse.Contains(button);
        public static bool GetMouseButtonUp(int button) => !s_Mouse.Contains(button) && s_PreviousMouse.Contains(button);

        public static bool anyKey => s_Keys.Count > 0 || s_Buttons.Count > 0 || s_Mouse.Count > 0;

        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode k in s_Keys) if (!s_PreviousKeys.Contains(k)) return true;
                foreach (string b in s_Buttons) if (!s_PreviousButtons.Contains(b)) return true;
                foreach (int m in s_Mouse) if (!s_PreviousMouse.Contains(m)) return true;
                return false;
            }
        }

        public static Vector3 mousePosition => s_MousePosition;

        public static Vector3 acceleration => s_Acceleration;

        public static Touch[] touches => (Touch[])s_Touches.Clone();

        public static int touchCount => s_Touches.Length;

        public static Touch GetTouch(int index) => s_Touches[index];

        public static bool multiTouchEnabled { get; set; } = true;
    }
}
