/*
 * Serializable swipe monitor kind: single or multi.
 */
using System;
[Serializable]
public enum eSwipeMonitorType
{
	Single,
	Multi
}
