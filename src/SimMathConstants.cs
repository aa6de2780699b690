/*
 * Places home plate at the world origin and defines three unit directions in the XZ plane: (1/√2,
 * 0, 1/√2), its negation, and (1/√2, 0, −1/√2).
 */
using UnityEngine;

public static class SimMathConstants {
    private static readonly float _oneOverSqrtTwo = 1f / Mathf.Sqrt(2f);
    public static readonly Vector3 InFrontOfHomePlate = new Vector3(_oneOverSqrtTwo, 0f, _oneOverSqrtTwo);
    public static readonly Vector3 BehindHomePlate = -InFrontOfHomePlate;
    public static readonly Vector3 LeftOfHomePlate = new Vector3(_oneOverSqrtTwo, 0f, -_oneOverSqrtTwo);
    public static readonly Vector3 HomePlatePosition = Vector3.zero;
}
