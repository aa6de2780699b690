/*
 * Rates the device from its core count, a fixed High GPU rating and its memory size, keeps the
 * lowest rating, and maps it to an Android quality level. After applying that level, setup
 * overrides several quality and screen settings. It then disables objects tagged VideoCamera and
 * touches the public methods of the listed types so they compile before gameplay.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class QualityManager
{
  /// <summary>
  /// Values are cast to int and passed to SetQualityLevel as indices, so their order must match the
  /// quality levels in project settings.
  /// </summary>
  public enum UnityQualitySettings
  {
    mobileLow,
    mobileHigh,
    console,
    androidLow,
    androidHigh
  }

  /// <summary>
  /// Normal is declared before High, so Min picks Normal if any check reports it.
  /// </summary>
  public enum eQuality
  {
    Normal,
    High
  }

  static readonly int kHighSpecMemoryMinimumRequirement = 2048;

  public static eQuality currentQualityLevel { get; private set; }

  public static void InitializeQuality()
  {
    currentQualityLevel = GetCurrentQuality();
    SetAndroidSpecificQuality();
  }

  static eQuality GetQualitySettingsForCPU()
  {
    eQuality q = eQuality.High;

    // One to three cores rate Normal; four or more, and any other count including zero, rate High.
    switch (SystemInfo.processorCount)
    {
      case 1:
      case 2:
      case 3:
        q = eQuality.Normal;
        break;
      case 4:
      default:
        q = eQuality.High;
        break;
    }
    return q;
  }

  static QualityManager.eQuality GetQualitySettingsForGPU()
  {
    eQuality q = eQuality.High;
    return q;
  }

  static eQuality GetQualitySettingsForSystemMemory()
  {
    eQuality q = eQuality.Normal;
    // A non-positive size rates Normal; otherwise 2048 MB or more rates High, so 1536 MB gives
    // Normal.
    if (SystemInfo.systemMemorySize > 0)
    {
      if (SystemInfo.systemMemorySize < kHighSpecMemoryMinimumRequirement)
      {
        q = eQuality.Normal;
      }
      else
      {
        q = eQuality.High;
      }
    }
    return q;
  }

  public static void AndroidJitInit()
  {
    GameObject[] camera = GameObject.FindGameObjectsWithTag("VideoCamera");
    foreach (GameObject go in camera)
    {
      go.SetActive(false);
    }

    // These names have no assembly qualifier, so GetType searches only the calling assembly and
    // mscorlib, and names it cannot resolve are skipped.
    var nspaceMethodFilter = new string[] {
      "Game.BaseballTrajectory", "Game.BaseballSubTrajectory",
      "Game.SwingHitCalculator", "Game.BallGameModel", "Game.BattingSimulation", "Game.RunnerStateSwing",
      "Game.SimulationManager", "Game.Baseball", "Game.FenceSimpleCollisionDetection", "Game.FenceEvent", "Game.MeshEdgesUtils",
      "Game.LineSegment"
                };

    var hardCodedPositiveFilter = new List<string>();

    var hardCodedNegativeFilter = new List<string>();
    hardCodedNegativeFilter.Add("Game.Baseball.SendEvent");

    string output = "\t---JitPreCompilation---";

    foreach (string tnspace_currEntry in nspaceMethodFilter)
    {
      var currType = System.Type.GetType(tnspace_currEntry);
      if (currType != null)
      {
        var methods = currType.GetMethods();
        foreach (var method in methods)
        {
          var methodFootprint = tnspace_currEntry + "." + method.Name;
          //hard coded check
          if (hardCodedPositiveFilter.Contains(methodFootprint) || hardCodedNegativeFilter.Contains(methodFootprint))
          {
            output += "\n[*] QualityManager.AndroidJitInit() ::: methodFootprint already exists: " + methodFootprint;
            continue;
          }
          output += "\n[*] QualityManager.AndroidJitInit() ::: " + methodFootprint;
          hardCodedPositiveFilter.Add(methodFootprint);
          // Fetching the function pointer forces the method to be compiled now instead of on its
          // first call.
          method.MethodHandle.GetFunctionPointer();
        }
      }
    }
  }

  public static void SetAndroidSpecificQuality()
  {
    switch (currentQualityLevel)
    {
      case eQuality.Normal:
        QualitySettings.SetQualityLevel((int)UnityQualitySettings.androidLow);
        break;
      case eQuality.High:
        QualitySettings.SetQualityLevel((int)UnityQualitySettings.androidHigh);
        break;
      default:
        break;
    }

    // These run after the level switch, so they override whatever the chosen level set.
    QualitySettings.vSyncCount = 0;
    QualitySettings.antiAliasing = 0;
    QualitySettings.shadowCascades = 0;
    QualitySettings.shadowDistance = 15;
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    AndroidJitInit();
  }

  public static eQuality GetCurrentQuality()
  {
    eQuality q = eQuality.Normal;

    List<eQuality> eList;
    eList = new List<eQuality> 
        {
          GetQualitySettingsForCPU(),
          GetQualitySettingsForGPU(),
          GetQualitySettingsForSystemMemory()
        };
    // Four cores and 1024 MB give High, High and Normal, so Normal is chosen.
    q = eList.Min();
    return q;
  }
}
