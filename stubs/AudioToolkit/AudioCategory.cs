// Stand-in for AudioCategory (audio toolkit): a named group of audio items sharing one volume.
using System;

[Serializable]
public class AudioCategory
{
    public string Name;

    public float Volume = 1f;

    public AudioItem[] AudioItems;
}
