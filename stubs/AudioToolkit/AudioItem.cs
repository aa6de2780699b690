// Stand-in for AudioItem (audio toolkit): a sound the code plays by name (its audio ID), with
// the clips it picks from and whether it loops until stopped.
using System;

[Serializable]
public class AudioItem
{
    public string Name;

    public bool Loop;

    public AudioSubItem[] subItems;
}
