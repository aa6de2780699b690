/*
 * Spawns the body prefab and parents it under this object. It then spawns the hat prefab and
 * attaches it to the head joint found in the body's animator hierarchy.
 */
using Game;
using UnityEngine;

namespace Game
{
  public class MatrixTest : MonoBehaviour
  {
    private const string _kPelvisJointPath = "joint_Char/joint_Pelvis";
    private const string _kTorsoBJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB";
    private const string _kHeadJointPath = "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_Neck/joint_Head";

    [SerializeField]
    GameObject bodyPrefab;
    [SerializeField]
    GameObject hatPrefab;
    void Start()
    {
      GameObject body = GameObject.Instantiate(bodyPrefab) as GameObject;
      Animator anim = body.GetComponentInChildren<Animator>();
      // The path is relative to the animator's transform, and Find returns null if the rig lacks
      // that joint chain.
      Transform headTransform = anim.transform.Find(_kHeadJointPath);
      Utilities.AttachObjectToTarget(body.transform, this.transform);

      GameObject hat = GameObject.Instantiate(hatPrefab) as GameObject;
      Utilities.AttachObjectToTarget(hat.transform, headTransform);
    }
  }
}
