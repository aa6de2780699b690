/*
 * Keeps a float setting clamped to a range and mirrors it on an NGUI slider and a percentage
 * label. A direction held on keys or pad steps the value in Update every _repeatKeySpeed seconds,
 * while slider drags arrive through OnExternalValueChanged. Both paths raise OnValueChanged and
 * start the volume select sound. Update stops that sound when the input ends, and for directional
 * input it also raises OnValueChangeFinish.
 */
using UnityEngine;

namespace Game
{
	public class UISettingSlider : MonoBehaviour
	{
		[SerializeField] private UILabel _descriptionField;
		[SerializeField] private UILabel _valueField;
		[SerializeField] private UISlider _slider;

		[SerializeField] private float _minValue = 0;
		[SerializeField] private float _maxValue = 1;
		[SerializeField] private float _incValue = 0.01f;

		[SerializeField] private bool _isHorizontal = true;

		[SerializeField] private float _repeatKeySpeed = 0.1f;

		public event ValueChanged OnValueChanged = (float value) => {};
		public event ValueChangeFinish OnValueChangeFinish = () => {};

		private bool _isInitializing = true;
		private float _lastValue = 0;
		private bool _mouseChangeValueSoundRequested = false;
		private bool _changeValueSoundRequested = false;
		private float _repeatTimeCount = 0;
		private float _mouseRepeatTimeCount = 0;
		private InputUtils.eInputQuadrant _inputDirection = InputUtils.eInputQuadrant.None;
		private float _value = 0;
		
		public UISlider Slider { get { return _slider; } }
		
		public string Description
		{
			set
			{
				if(_descriptionField != null)
				{
					_descriptionField.text = value == null ? string.Empty : value;
				}
			}
		}

		public float Value
		{
			get
			{
				return _value;
			}
			// Clamps first, so with range 0 to 1, setting 0.456 shows "46%" and moves the slider
			// to 0.456.
			set
			{
				_value = GetValidValue(value);
				
				if(_valueField != null)
				{
					_valueField.text = Mathf.Round(GetPercentageValue(_value)) + "%";
				}
				
				if(_slider != null)
				{
					_slider.value = GetNormalizedValue(_value);
				}
			}
		}
		
		#region Behaviour

		private void Awake()
		{
			Reset();
		}
		
		private void Update()
		{
			if(_inputDirection != InputUtils.eInputQuadrant.None)
			{
				// Counts up to _repeatKeySpeed and then steps once. OnDirectionalInput presets the
				// counter to that limit, so a fresh press steps on the very next frame.
				if(_repeatTimeCount < _repeatKeySpeed)
				{
					_repeatTimeCount += Time.deltaTime;
				}
				else if(_repeatTimeCount >= _repeatKeySpeed)
				{
					ChangeValue();
					_repeatTimeCount = 0f;
				}
			}
			else if(_changeValueSoundRequested)
			{
				// The direction was released after a change started the sound, so the sound is
				// stopped and the change reported as finished.
				_changeValueSoundRequested = false;
				UISound.Stop(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume);
				OnValueChangeFinish();
			}
			else if(_mouseChangeValueSoundRequested)
			{
				if(_mouseRepeatTimeCount < _repeatKeySpeed)
				{
					_mouseRepeatTimeCount += Time.deltaTime;
				}
				else if(_mouseRepeatTimeCount >= _repeatKeySpeed)
				{
					// The value is sampled every _repeatKeySpeed seconds. If it has not moved
					// since the last sample, the drag is taken as over and the sound stops.
					if(_lastValue == Value)
					{
						_mouseChangeValueSoundRequested = false;
						UISound.Stop(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume);
					}

					_lastValue = Value;
					_mouseRepeatTimeCount = 0f;
				}
			}
		}
		
		private void OnHover(bool focused)
		{
			if(!focused)
			{
				_inputDirection = InputUtils.eInputQuadrant.None;
				
				// Clearing the flag here also means Update will not raise OnValueChangeFinish for
				// this change.
				if(_changeValueSoundRequested)
				{
					_changeValueSoundRequested = false;
					UISound.Stop(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume);
				}
			}
		}
		
		private void OnFocus(bool focused)
		{
			OnHover(focused);
		}
		
		private void OnDirectionalInput(InputUtils.eInputQuadrant direction)
		{
			_inputDirection = direction;
			if(direction != InputUtils.eInputQuadrant.None)
			{
				_repeatTimeCount = _repeatKeySpeed;
			}
		}
		
		/// <summary>
		/// Steps by _incValue toward the pressed direction within the range. OnValueChanged fires
		/// even when the value was already at a limit.
		/// </summary>
		protected void ChangeValue()
		{
			InputUtils.eInputQuadrant prevQuad = (_isHorizontal)? 
				InputUtils.eInputQuadrant.Left : InputUtils.eInputQuadrant.Down;
			InputUtils.eInputQuadrant nextQuad = (_isHorizontal)? 
				InputUtils.eInputQuadrant.Right : InputUtils.eInputQuadrant.Up;

			float oldValue = Value;
			
			if(_inputDirection == prevQuad) 
			{
				float value = Value - _incValue;
				Value = Mathf.Max(_minValue, value);
			}
			else if(_inputDirection == nextQuad) 
			{
				float value = Value + _incValue;
				Value = Mathf.Min(_maxValue, value);
			}

			OnValueChanged(Value);

			// The sound starts only on a real change, and pressing against a limit stops it
			// instead.
			if(oldValue != Value && !UISound.IsPlaying(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume))
			{
				_changeValueSoundRequested = true;
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume, false);
			}
			else if(_changeValueSoundRequested && oldValue == Value)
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
			return (value - _minValue)/(_maxValue - _minValue);
		}
		
		protected float GetPercentageValue(float value)
		{
			return GetNormalizedValue(value) * 100f;
		}
		
		#endregion
		
		#region Utils
		public void Reset()
		{
			Description = null;
			// This is clamped, so the value resets to _minValue when the range excludes 0.
			Value = 0;
			_repeatTimeCount = _repeatKeySpeed;
			_inputDirection = InputUtils.eInputQuadrant.None;
		}
		
		/// <summary>
		/// The first call only clears _isInitializing. Later calls map the slider's 0 to 1 position
		/// back into the range, so a range of 10 to 20 at 0.3 gives 13.
		/// </summary>
		public void OnExternalValueChanged()
		{
			if(_isInitializing)
			{
				_isInitializing = false;
				return;
			}
			
			if(!_mouseChangeValueSoundRequested)
			{
				_mouseChangeValueSoundRequested = true;
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eVolume, false);
			}

			Value = _minValue + _slider.value * (_maxValue - _minValue);
			OnValueChanged(Value);
		}
		
		#endregion
		
		#region Delegates
		public delegate void ValueChanged(float value);
		public delegate void ValueChangeFinish();
		#endregion
	}
}
