/*
 * After a no-doubter, places the camera at a randomly chosen enabled stationary camera and keeps
 * turning it toward the ball with an elastic lag. The aim is shifted by a vertical viewport offset
 * so the ball sits off center, and turning stops while the pause-menu context is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class PostNoDoubterCamera: ICameraModeData
    {
        [SerializeField]
        private SharedNoDoubterCameraConstants          _noDoubterCameraConstants;

        private BallGameModelAbstraction _model = new BallGameModelAbstraction();

        public override CameraMode Mode { get { return CameraMode.PostNoDoubter; } }

        public void OnEnable()
        {
            // find a stationary camera that is enabled
            List<StationaryCameraConstants> enabledStationaryCameras = new List<StationaryCameraConstants>(); 
    		foreach( StationaryCameraConstants constants in _noDoubterCameraConstants.StationaryFieldCameras )
            {
                if( constants.Enabled )
                {
                    enabledStationaryCameras.Add(constants);
                }
            }
            
            if(enabledStationaryCameras.Count > 0)
            {
                // The integer Random.Range excludes the upper bound, so each enabled entry can be
                // picked; with none enabled, the camera keeps its pose.
                int index = Random.Range(0, enabledStationaryCameras.Count);
                StationaryCameraConstants constants = enabledStationaryCameras[index];

                if(constants != null)
                {
                    GetComponent<Camera>().fieldOfView = constants.FieldOfView;
			        transform.position = constants.Position;
			        transform.rotation = CalculateTargetRotation();
                }
            }
        }

        public void LateUpdate()
        {
            // Rotation holds whenever the pause-menu context id is anything other than 0.
            if( ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().CurrentContextUid != 0u ) {
                return;
            }

            Quaternion newRotation = CalculateTargetRotation();

		    float angle = Quaternion.Angle( transform.rotation, newRotation );
		    // The step in degrees is the angle raised to Elasticity, times deltaTime; an angle of
		    // 10 with elasticity 1 and deltaTime 0.02 gives a step of 0.2 and a slerp fraction of
		    // 0.02.
		    float slerp = Mathf.Pow( angle, _noDoubterCameraConstants.Elasticity ) * Time.deltaTime;

		    // Skipping near-zero values avoids dividing by a zero angle.
		    if( !GameFramework.Math.Float.FloatExt.AreEqual( angle, 0f, 0.0001f) && !GameFramework.Math.Float.FloatExt.AreEqual( slerp, 0f, 0.0001f) )
            {
			    float amount = slerp / angle;
			    transform.rotation = Quaternion.Slerp( transform.rotation, newRotation, amount );  
		    }

        }

        /// <summary>
        /// The offset is computed from the camera's current view, so a viewport offset of 0.5 adds
        /// nothing and the ball is centered.
        /// </summary>
        private Quaternion CalculateTargetRotation()
        {
            Vector3 dir = _model.GetBallPosition() - transform.position;
            float distance = dir.magnitude;
            Vector3 screenCenterPoint = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, distance));
            Vector3 verticalOffsetPoint = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, _noDoubterCameraConstants.BallTargetVerticalViewportOffset, distance));
            Vector3 offsetDir = screenCenterPoint - verticalOffsetPoint;
            dir += offsetDir;
            dir.Normalize();

            return Quaternion.LookRotation(dir);
        }
    }
}
