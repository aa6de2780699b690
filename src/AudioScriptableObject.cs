/*
 * Declares two enums with explicit integer values: eleven modes for picking sub-items, and the two
 * sub-item kinds Clip and Item.
 */
using UnityEngine;

#region enums

public enum AudioPickSubItemMode
{
    Disabled = 0,
    Random = 1,
    RandomNotSameTwice = 2,
    Sequence = 3,
    SequenceWithRandomStart = 4,
    AllSimultaneously = 5,
    TwoSimultaneously = 6,
    StartLoopSequenceWithFirst = 7,
    RandomNotSameTwiceOddsEvens = 8,
    AllSequentially = 9,
    ShuffleOldest = 10,
};

public enum AudioSubItemType
{
    Clip = 0,
    Item = 1
};

#endregion
