// Stand-in for AudioObject (audio toolkit): one playing sound. Nothing is heard: the object
// records which audio item plays, in which category, with what volume, pitch and pan, and how
// long it has played; it lives for its clip's length (at its pitch; a looping item until it is
// stopped), fades out for the given time when stopped with one, and then destroys its
// GameObject.
using UnityEngine;

public class AudioObject : MonoBehaviour
{
    /// <summary>The name of the audio item playing.</summary>
    public string audioID;

    /// <summary>The category of the audio item playing.</summary>
    public AudioCategory category;

    /// <summary>Seconds of the clip picked (0 when the item has no clip).</summary>
    public float clipLength;

    public float volumeItem = 1f;

    public float pitch = 1f;

    public float pan;

    private bool _loop;
    private float _playedTime;
    private bool _paused;
    private bool _finished;
    private bool _fadingOut;
    private float _fadeOutLeft;

    public bool isFadingOut
    {
        get { return _fadingOut && !_finished; }
    }

    /// <summary>Set up by AudioController when it plays the item; a delay holds it silent first.</summary>
    internal void Begin(string id, AudioCategory itemCategory, float length, bool loop, float volume, float delay, float startTime)
    {
        audioID = id;
        category = itemCategory;
        clipLength = length;
        _loop = loop;
        volumeItem = volume;
        _playedTime = startTime - delay;
    }

    /// <summary>True from the call that plays it until it ends or stops; false while paused.</summary>
    public bool IsPlaying()
    {
        return !_finished && !_paused;
    }

    internal bool IsPaused
    {
        get { return _paused && !_finished; }
    }

    internal bool IsFinished
    {
        get { return _finished; }
    }

    public void Pause()
    {
        _paused = true;
    }

    public void Unpause()
    {
        _paused = false;
    }

    /// <summary>Stops the sound, at once when fadeOutLength is 0 or less, else after fading that long.</summary>
    public void Stop(float fadeOutLength)
    {
        if (_finished)
        {
            return;
        }
        if (fadeOutLength > 0f)
        {
            if (!_fadingOut || fadeOutLength < _fadeOutLeft)
            {
                _fadeOutLeft = fadeOutLength;
            }
            _fadingOut = true;
        }
        else
        {
            Finish();
        }
    }

    protected void Update()
    {
        if (_finished || _paused)
        {
            return;
        }

        float delta = Time.unscaledDeltaTime;
        _playedTime += delta * pitch;

        if (_fadingOut)
        {
            _fadeOutLeft -= delta;
            if (_fadeOutLeft <= 0f)
            {
                Finish();
                return;
            }
        }

        if (!_loop && _playedTime >= clipLength)
        {
            Finish();
        }
    }

    private void Finish()
    {
        _finished = true;
        Destroy(gameObject);
    }
}
