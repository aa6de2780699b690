/*
 * Serializable swipe axis filter: horizontal, vertical or any.
 */
using System;
[Serializable]
public enum eSwipeDirection
{
	Horizontal,
	Vertical,
	Any
}
