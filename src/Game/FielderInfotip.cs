/*
 * Fills a set of serialized UI labels with one fielder's name, number, ball possession, role,
 * behaviour-tree branch, current action and touching base, then turns the tip toward the main
 * camera.
 */
using UnityEngine;

namespace Game
{
	public class FielderInfotip : MonoBehaviour
	{
		[SerializeField] private UILabel _fielderInfoFirstName;
		[SerializeField] private UILabel _fielderInfoLastName;
		[SerializeField] private UILabel _fielderInfoNumber;
		[SerializeField] private UILabel _fielderInfoHasBall;
		[SerializeField] private UILabel _fielderInfoRole;
		[SerializeField] private UILabel _fielderInfoAction;
		[SerializeField] private UILabel _fielderInfoState;
		[SerializeField] private UILabel _fielderInfoLTC;
		[SerializeField] private GameObject _infoTipPrefab;

		public void UpdateInfoTip(Fielder fielder)
		{
			_fielderInfoFirstName.text = fielder.PlayerData.FirstName;
			_fielderInfoLastName.text = fielder.PlayerData.LastName;
			_fielderInfoNumber.text = fielder.PlayerData.Number.ToString();
			_fielderInfoHasBall.text = fielder.HasBall.ToString();
			_fielderInfoRole.text = fielder.FielderRole.ToString();
			_fielderInfoState.text = fielder.FielderBT.CurrentBranch.ToString();
			_fielderInfoAction.text = fielder.FielderRole.GetCurrentAction();
			_fielderInfoLTC.text = fielder.CurrentTouchingBase.ToString();
			// Rotates the tip so its forward axis points at the main camera, with world up keeping
			// it upright.
			transform.LookAt(Camera.main.transform.position, Vector3.up);
		}
	}
}
