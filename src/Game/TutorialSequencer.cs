using System;
using System.Diagnostics;
using UnityEngine;

using Object = UnityEngine.Object;

namespace Game
{
  public class TutorialSequencer : MonoBehaviour
  {
    public enum SequenceActionType
    {
      Wait,
      Activate,
      Deactivate
    }
    [Serializable]
    public class Sequence
    {
      public GameObject[] Targets;
      public SequenceActionType ActionType;
      public float Duration;

      float _startTime;

      System.Action _sequenceEnded = () => { };

      public void Play(System.Action OnSequenceEnded)
      {
        _sequenceEnded = OnSequenceEnded;
        _startTime = Time.time;

        switch (ActionType)
        {
          case SequenceActionType.Activate:
            foreach (GameObject target in Targets)
            {
              target.SetActive(true);
            }
            break;
          case SequenceActionType.Deactivate:
            foreach (GameObject target in Targets)
            {
              target.SetActive(false);
            }
            break;
        }
      }

      public void Update()
      {
        if (Time.time - _startTime > Duration)
        {
          _sequenceEnded();
          _sequenceEnded = () => { };
        }
      }
    }

    public Sequence[] Sequences;
    public MobileInputListener[] InputsToListen;
    public float MinimumTimeOfTutorial = 2f;
    public bool ShouldStopAfterFirstDisplay = true;

    const string kPrefKeyPrefix = "tutotial_";

    int _sequenceIndex = -1;

    float _enableStartTime;

#if UNITY_IPHONE || UNITY_ANDROID
    [Conditional("UNITY_IPHONE")]
    [Conditional("UNITY_ANDROID")]
    void OnEnable()
    {
      if (PlayerPrefs.HasKey(kPrefKeyPrefix + gameObject.name) == true)
      {
        _sequenceIndex = -1;
        return;
      }

      foreach (MobileInputListener input in InputsToListen)
      {
        input.InputSent += OnInput;
      }
      _enableStartTime = Time.time;

      _sequenceIndex = 0;
      Sequences[_sequenceIndex].Play(IncrementSequence);
    }

    void Update()
    {
      if (_sequenceIndex >= 0)
      {
        Sequences[_sequenceIndex].Update();
      }
    }

    void IncrementSequence()
    {
      ++_sequenceIndex;
      _sequenceIndex = _sequenceIndex % Sequences.Length;
      Sequences[_sequenceIndex].Play(IncrementSequence);
    }
#endif

    void OnInput()
    {
      PlayerPrefs.SetString(kPrefKeyPrefix + gameObject.name, "done");
      OnDisable();
    }

    void OnDisable()
    {
      _sequenceIndex = -1;

      foreach (MobileInputListener input in InputsToListen)
      {
        input.InputSent -= OnInput;
      }

      if (ShouldStopAfterFirstDisplay == true && Time.time - _enableStartTime > MinimumTimeOfTutorial)
      {
        PlayerPrefs.SetString(kPrefKeyPrefix + gameObject.name, "done");
      }

      foreach (Sequence sequence in Sequences)
      {
        foreach (GameObject target in sequence.Targets)
        {
          target.SetActive(false);
        }
      }
    }
  }
}
