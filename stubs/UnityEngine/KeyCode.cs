// Stand-in for UnityEngine.KeyCode (engine): the keys the game reads, with the engine's names and values.
// Besides Escape, which the game's code reads itself, the keys that the engine's input settings map to
// the game's named buttons and axes (set by the start program, stubs/Player/KeyTable.cs).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        PageUp = 280,
        PageDown = 281,
        JoystickButton0 = 330,
        JoystickButton1 = 331,
        JoystickButton2 = 332,
        JoystickButton3 = 333,
        JoystickButton4 = 334,
        JoystickButton5 = 335,
        JoystickButton6 = 336,
        JoystickButton7 = 337
    }
}
