using UnityEngine;

public class RotateTutorialSequence : MonoBehaviour {
  public float AngleToRotate = 10f;
  public float Speed = 10f;

  float _side = 1f;

  void Update () {
#if UNITY_IPHONE || UNITY_ANDROID
    if ((transform.localRotation.eulerAngles.z < AngleToRotate ||
      transform.localRotation.eulerAngles.z > 360f - 2f * AngleToRotate) && _side > 0f)
    {
      transform.Rotate(new Vector3(0f, 0f, 1f), Time.deltaTime * Speed);
    }
    else if ((transform.localRotation.eulerAngles.z < 2f * AngleToRotate ||
      transform.localRotation.eulerAngles.z > 360f - AngleToRotate) && _side < 0f)
    {
      transform.Rotate(new Vector3(0f, 0f, 1f), - Time.deltaTime * Speed);
    }
    else
    {
      _side *= -1f;
    }
#endif
  }
}
