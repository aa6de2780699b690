// Stand-in for AudioSubItem (audio toolkit): one clip of an audio item; playing the item picks
// one of them.
using System;
using UnityEngine;

[Serializable]
public class AudioSubItem
{
    public AudioClip Clip;
}
