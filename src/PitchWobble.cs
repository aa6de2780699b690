/*
 * Holds a wave shape, an amplitude and a wavelength, set only by the constructor or by
 * serialization. NoWobble is one shared instance with both values at 0, and it has no public
 * setters to change them.
 */
using System;
using UnityEngine;

[Serializable]
public class PitchWobble
{
    [SerializeField]
    private float _amplitude;
    public float Amplitude { get { return _amplitude;} }

    [SerializeField]
    private float _wavelength;
    public float Wavelength { get { return _wavelength;} }

    public static readonly PitchWobble NoWobble = new PitchWobble(0f, 0f);

    public PitchWobble(float amplitude, float wavelength)
    {
        _amplitude = amplitude;
        _wavelength = wavelength;
    }
}
