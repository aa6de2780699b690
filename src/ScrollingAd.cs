/*
 * Scrolls a material's main texture along U, V or both as Time.time advances, wrapping the offset
 * into the 0 to 1 range.
 */
using UnityEngine;

public class ScrollingAd : MonoBehaviour
{
    [SerializeField]
    private bool _scrollU = false;
    [SerializeField]
    private bool _scrollV = false;
    [SerializeField]
    private float _scrollSpeed = 0.5f;
    [SerializeField]
    private Material _matToScroll = null;

    private int _tick = 0;
    private Vector2 _texOffset;

    void Start()
    {
        _texOffset = new Vector2(0f, 0f);
    }
    void Update()
    {
        _tick++;
        // _tick is incremented first, so updates happen on odd ticks, every other frame.
        if ((_tick % 2) == 0)
            return;

        // With speed 0.5 at Time.time 3.0, 1.5 % 1 gives 0.5.
        float offset = Time.time * _scrollSpeed % 1f;

        if (_scrollU || _scrollV)
        {
            if (_scrollU && _scrollV)
            {
                _texOffset.x = offset;
                _texOffset.y = offset;
            }
            else if (_scrollU)
            {
                _texOffset.x = offset;
                _texOffset.y = 0f;
            }
            else if (_scrollV)
            {
                _texOffset.x = 0f;
                _texOffset.y = offset;
            }

            _matToScroll.SetTextureOffset("_MainTex", _texOffset);

            // _tick is odd here and 50 is even, so the wrap keeps the alternation.
            _tick %= 50;
        }
    }
}
