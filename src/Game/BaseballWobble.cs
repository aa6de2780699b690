/*
 * Shakes a ball's visual transform along a direction with a sine offset. Start records the
 * un-wobbled local position and notifies other peers through an RPC. Execute must then be called
 * each frame with the current time, and Stop restores the recorded position and sends the matching
 * RPC.
 */
using UnityEngine;

namespace Game
{
    public class BaseballWobble
    {
        Baseball _baseball;
        Vector3 _initialBallVisualsOffset; // The un-wobbled local position of the wobblable object.
        bool _active;
        float _startTime;
        Vector3 _direction;
        float _amplitude;
        float _frequency;

        public BaseballWobble(Baseball baseball)
        {
            _baseball = baseball;
        }

        public void Start(Vector3 direction, float amplitude, float frequency, float currentTime)
        {
            _direction = direction;
            _amplitude = amplitude;
            _frequency = frequency;
            _startTime = currentTime;
            _initialBallVisualsOffset = _baseball.VisualTransform.localPosition;
            _active = true;

            var sendParams = new object[] { direction, amplitude, frequency, currentTime };
            _baseball.SendServerToClientRPC("RPC_StartWobble", RPCMode.Others, sendParams);
        }

        public void Stop()
        {
            _baseball.VisualTransform.localPosition = _initialBallVisualsOffset;
            _active = false;

            _baseball.SendServerToClientRPC("RPC_StopWobble", RPCMode.Others, new object[0]);
        }

        public void Execute(float currentTime)
        {
            if (_active)
            {
                float time = currentTime - _startTime;

                var wobbleOffset = ComputeWobbleOffset(time, _amplitude, _frequency, _direction);

                var visualsTransform = _baseball.VisualTransform;
                // Turns the world offset into the visual's local axes and divides by its x scale,
                // assuming uniform scale, so the world-space shake equals the amplitude.
                var localWorldMatrix = visualsTransform.InverseTransformDirection(wobbleOffset) / visualsTransform.lossyScale.x;
                visualsTransform.localPosition = _initialBallVisualsOffset + localWorldMatrix;
            }
        }

        /// <summary>
        /// One full cycle every 1/frequency seconds. With frequency 2 at time 0.125 the sine is 1,
        /// giving the full amplitude along the direction.
        /// </summary>
        static Vector3 ComputeWobbleOffset(float time, float wobbleAmplitude, float wobbleFrequency, Vector3 wobbleDirection)
        {
            return Mathf.Sin(time * wobbleFrequency * 2.0f * Mathf.PI) * wobbleAmplitude * wobbleDirection;
        }
    }
}
