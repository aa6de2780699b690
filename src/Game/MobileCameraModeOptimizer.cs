/*
 * Switches which components and game objects are enabled each time the camera manager reports a
 * new camera mode, using one inspector configuration per mode. It subscribes to the camera event
 * and the game-model event on Awake. Once the game model finishes unsetup, it unsubscribes from
 * both.
 */
using System;
using Game;
using UnityEngine;

namespace Game
{
  public class MobileCameraModeOptimizer : MonoBehaviour
  {
    [Serializable]
    public class CameraModeConfiguration
    {
      public MonoBehaviour[] MonoBehaviourToDeactivate;
      public MonoBehaviour[] MonoBehaviourToActivate;
      public GameObject[] GameObjectToDeactivate;
      public GameObject[] GameObjectToActivate;
    }

    /// <summary>
    /// Indexed by the CameraMode value cast to int, so entries must follow the enum's order.
    /// </summary>
    public CameraModeConfiguration[] Configurations;

    void Awake()
    {
      ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
      ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted += OnUnsetupCompleted;
    }

    public void OnUnsetupCompleted()
    {
      ManagerSingleton<BallGameModel>.Instance.OnUnsetupCompleted -= OnUnsetupCompleted;
      ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
    }

    void OnCameraModeChanged(CameraMode cameraMode)
    {
      if (cameraMode == CameraMode.None)
      {
        return;
      }

      // Within each kind, deactivations run before activations, so an item listed in both arrays
      // ends up enabled.
      foreach (MonoBehaviour monoBehaviour in Configurations[(int)cameraMode].MonoBehaviourToDeactivate)
      {
        monoBehaviour.enabled = false;
      }
      foreach (MonoBehaviour monoBehaviour in Configurations[(int)cameraMode].MonoBehaviourToActivate)
      {
        monoBehaviour.enabled = true;
      }
      foreach (GameObject gameObject in Configurations[(int)cameraMode].GameObjectToDeactivate)
      {
        gameObject.SetActive(false);
      }
      foreach (GameObject gameObject in Configurations[(int)cameraMode].GameObjectToActivate)
      {
        gameObject.SetActive(true);
      }
    }
  }
}
