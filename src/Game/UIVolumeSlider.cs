/*
 * Drives a labelled slider from held directional input, keeping the value between _minValue and
 * _maxValue. OnDirectionalInput records the held direction and primes a timer so that Update steps
 * the value at once and then once every _repeatKeySpeed seconds through ChangeValue. Setting Value
 * clamps it and refreshes the percentage label and the UISlider. While the value keeps changing, a
 * volume select sound plays; releasing the input stops it and raises OnValueChangeFinish, whereas
 * losing hover stops it without raising that event.
 */
using System;
using UnityEngine;

namespace Game
{
    public class UIVolumeSlider : MonoBehaviour
    {
        [SerializeField]
        private UILabel _descriptionField = null;

        [SerializeField]
        private UILabel _valueField = null;

        [SerializeField]
        private UISlider _slider = null;

        [SerializeField]
        private float _maxValue = 1.0f;

        [SerializeField]
        private float _minValue = 0.0f;

        [SerializeField]
        private float _incValue = 0.01f;

        [SerializeField]
        private bool _isHorizontal = true;

        [SerializeField]
        private float _repeatKeySpeed = 0.1f;

        public delegate void ValueChanged(float value);
        public delegate void ValueChangeFinish();

        public event ValueChanged OnValueChanged = delegate { };
        public event ValueChangeFinish OnValueChangeFinish = delegate { };

        private bool _changeValueSoundRequested = false;

        private float _repeatTimeCount = 0.0f;
        private InputUtils.eInputQuadrant _inputDirection = InputUtils.eInputQuadrant.None;

        private float _value = 0.0f;
        public float Value
        {
            get { return _value; }
            set
            {
                // The value is clamped first, then shown. With min 0 and max 2, setting 0.5 gives
                // a normalized 0.25, so the slider reads 0.25 and the label reads "25%".
                _value = GetValidValue(value);

                if (_valueField != null)
                    _valueField.text = Mathf.Round(GetPercentageValue(_value)) + "%";
                if (_slider != null)
                    _slider.value = GetNormalizedValue(_value);
            }
        }

        public string Description
        {
            set
            {
                if (_descriptionField != null)
                    _descriptionField.text = value != null ? value : String.Empty;
            }
        }

        private void Awake()
        {
            Reset();
        }

        private void Update()
        {
            if (_inputDirection != InputUtils.eInputQuadrant.None)
            {
                // After a step the counter is reset to zero. With _repeatKeySpeed 0.1, a held key
                // therefore steps again only on the first frame after at least 0.1 seconds of
                // deltaTime have built up.
                if (_repeatTimeCount < _repeatKeySpeed)
                    _repeatTimeCount += Time.deltaTime;
                else if (_repeatTimeCount >= _repeatKeySpeed)
                {
                    ChangeValue();
                    _repeatTimeCount = 0.0f;
                }
            }
            else if (_changeValueSoundRequested)
            {
                // This runs only once per drag, on the first frame with no direction, because the
                // flag is cleared here.
                _changeValueSoundRequested = false;
                UISound.Stop(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume);
                OnValueChangeFinish();
            }
        }

        private void OnHover(bool focused)
        {
            if (!focused)
            {
                // Clearing the flag here means the next Update will not raise OnValueChangeFinish
                // for this drag.
                _inputDirection = InputUtils.eInputQuadrant.None;

                if (_changeValueSoundRequested)
                {
                    _changeValueSoundRequested = false;
                    UISound.Stop(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume);
                }
            }
        }

        private void OnDirectionalInput(InputUtils.eInputQuadrant direction)
        {
            _inputDirection = direction;
            if (direction != InputUtils.eInputQuadrant.None)
            {
                //--Repeat key to the max and DO increment an decrement the first time
                _repeatTimeCount = _repeatKeySpeed;
            }
        }

        protected void ChangeValue()
        {
            // A vertical slider treats Up as decrease and Down as increase, mirroring Left and
            // Right on a horizontal one.
            InputUtils.eInputQuadrant negDirection = _isHorizontal == true ? InputUtils.eInputQuadrant.Left : InputUtils.eInputQuadrant.Up;
            InputUtils.eInputQuadrant posDirection = _isHorizontal == true ? InputUtils.eInputQuadrant.Right : InputUtils.eInputQuadrant.Down;

            float origValue = Value;

            if (_inputDirection == negDirection)
            {
                float newValue = Value - _incValue;
                // Example with inc 0.01: holding Right from 0.50 gives 0.51, and the label shows
                // "51%".
                Value = Mathf.Max(_minValue, newValue);
            }
            else if (_inputDirection == posDirection)
            {
                float newValue = Value + _incValue;
                Value = Mathf.Min(_maxValue, newValue);
            }

            // This is raised on every step, even when the value was already at a limit and did not
            // change.
            OnValueChanged(Value);

            // The sound starts only when the value actually moved and the sound is not already
            // playing. Once the value stops moving at a limit, the branch below stops it.
            if (origValue != Value && !UISound.IsPlaying(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume))
            {
                _changeValueSoundRequested = true;
                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume);
            }
            else if (_changeValueSoundRequested && origValue == Value)
            {
                _changeValueSoundRequested = false;
                UISound.Stop(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume);
            }
        }

        protected float GetValidValue(float value)
        {
            return Mathf.Max(_minValue, Mathf.Min(value, _maxValue));
        }

        protected float GetNormalizedValue(float value)
        {
            return (value - _minValue) / (_maxValue - _minValue);
        }

        protected float GetPercentageValue(float value)
        {
            return GetNormalizedValue(value) * 100;
        }

        public void Reset()
        {
            Description = null;
            // Value is clamped, so this sets _minValue whenever the minimum is above zero.
            Value = 0.0f;
            // Priming the counter to the full delay makes the first held step happen at once.
            _repeatTimeCount = _repeatKeySpeed;
            _inputDirection = InputUtils.eInputQuadrant.None;
        }
    }
}
