// The engine's input settings for the game (what a project's input manager settings hold): which keys
// of a keyboard or pad hold each named button the game reads, and which move each named axis. The
// game reads them by the names Game.InputUtils makes, input name + "_C" + controller (the first
// controller, 0, here); its device feeder passes them on to InputManagerAbstractionLayer. A typed key
// is held for one frame (Input.PressKey); Escape is also read by the game's code as a key itself.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Player
{
    public static class KeyTable
    {
        private const string kController = "_C0";

        /// <summary>Named button -> the keys that hold it.</summary>
        private static readonly KeyValuePair<string, KeyCode[]>[] s_Buttons =
        {
            Button("UI_Select", KeyCode.Return, KeyCode.KeypadEnter, KeyCode.JoystickButton0),
            Button("UI_Back", KeyCode.Backspace, KeyCode.JoystickButton1),
            Button("UI_Action1", KeyCode.X, KeyCode.JoystickButton2),
            Button("UI_Action2", KeyCode.Y, KeyCode.JoystickButton3),
            Button("UI_LeftBumper", KeyCode.PageUp, KeyCode.Q, KeyCode.JoystickButton4),
            Button("UI_RightBumper", KeyCode.PageDown, KeyCode.E, KeyCode.JoystickButton5),
            Button("UI_Start", KeyCode.Tab, KeyCode.JoystickButton7),
            Button("Batting_Swing", KeyCode.Space, KeyCode.JoystickButton0),
            Button("Batting_Bunt", KeyCode.B, KeyCode.JoystickButton2),
            Button("Pitching_Pitch", KeyCode.Space, KeyCode.JoystickButton0),
            Button("Pitching_PickOff", KeyCode.P, KeyCode.JoystickButton2),
            Button("Fielding_Throw", KeyCode.Space, KeyCode.JoystickButton0),
            Button("Fielding_Switch", KeyCode.F, KeyCode.JoystickButton2),
            Button("Running_Advance", KeyCode.R, KeyCode.JoystickButton5),
            Button("Running_Return", KeyCode.T, KeyCode.JoystickButton4),
        };

        /// <summary>Named axis -> the key that moves it to -1 and the key that moves it to +1.</summary>
        private static readonly Axis[] s_Axes =
        {
            new Axis("DPad_Horizontal", KeyCode.LeftArrow, KeyCode.RightArrow),
            new Axis("DPad_Vertical", KeyCode.DownArrow, KeyCode.UpArrow),
            new Axis("AnalogHorizontal", KeyCode.A, KeyCode.D),
            new Axis("AnalogVertical", KeyCode.S, KeyCode.W),
            // The pad's triggers: axes from 0 (released) to 1 (held).
            new Axis("UI_LeftTrigger", KeyCode.None, KeyCode.Z),
            new Axis("UI_RightTrigger", KeyCode.None, KeyCode.C),
        };

        private sealed class Axis
        {
            public readonly string Name;
            public readonly KeyCode Negative, Positive;

            public Axis(string name, KeyCode negative, KeyCode positive)
            {
                Name = name + kController;
                Negative = negative;
                Positive = positive;
            }
        }

        private static KeyValuePair<string, KeyCode[]> Button(string name, params KeyCode[] keys)
            => new KeyValuePair<string, KeyCode[]>(name + kController, keys);

        /// <summary>Gives the engine stand-in the button settings (call after every Input.Reset).</summary>
        public static void MapButtons()
        {
            foreach (KeyValuePair<string, KeyCode[]> b in s_Buttons)
                foreach (KeyCode k in b.Value) Input.MapButton(b.Key, k);
        }

        /// <summary>The key of a typed name (the engine's key names, any case), or null.</summary>
        public static KeyCode? Parse(string name)
        {
            if (string.IsNullOrEmpty(name) || char.IsDigit(name[0]) || name[0] == '-') return null;
            if (!Enum.TryParse(name, true, out KeyCode key) || key == KeyCode.None || !Enum.IsDefined(typeof(KeyCode), key)) return null;
            return key;
        }

        /// <summary>Sets each axis for the next frame from the keys held in it (0 when none).</summary>
        public static void SetAxes(ICollection<KeyCode> held)
        {
            foreach (Axis a in s_Axes)
            {
                float value = (held.Contains(a.Positive) ? 1f : 0f) - (held.Contains(a.Negative) ? 1f : 0f);
                Input.SetAxis(a.Name, value);
            }
        }

        /// <summary>The key names and what they do, for the `keys` line.</summary>
        public static string Describe()
        {
            SortedDictionary<string, List<string>> byKey = new SortedDictionary<string, List<string>>(StringComparer.Ordinal);
            void Add(KeyCode k, string what)
            {
                if (!byKey.TryGetValue(k.ToString(), out List<string> list)) byKey[k.ToString()] = list = new List<string>();
                list.Add(what);
            }
            foreach (KeyValuePair<string, KeyCode[]> b in s_Buttons)
                foreach (KeyCode k in b.Value) Add(k, b.Key);
            foreach (Axis a in s_Axes)
            {
                if (a.Negative != KeyCode.None) Add(a.Negative, a.Name + " -1");
                Add(a.Positive, a.Name + " +1");
            }
            Add(KeyCode.Escape, "the Escape key");
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, List<string>> kv in byKey)
                sb.Append("  ").Append(kv.Key).Append(": ").AppendLine(string.Join(", ", kv.Value));
            return sb.ToString();
        }
    }
}
