/*
 * Wraps a Unity Animator so game code can set parameters, triggers, speed and root motion through
 * one component that also mirrors those changes to other clients. A setter first exits when there
 * is no Animator, when the value is unchanged, and for most setters when this client is a network
 * observer. Otherwise it sends the matching RPC when ShouldSendRPC holds, then applies the change
 * locally. The RPC_ methods are the receiving side and apply a change only on observers. SetBool
 * and the speed setter skip the observer check, and SetBool is never sent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class Mecanim : MonoBehaviour
    {
        /// <summary>
        /// The wrapped animator. Most members do nothing or return a default when it is null, but
        /// the runtimeAnimatorController and applyRootMotion getters, GetComponent,
        /// GetComponentsInChildren and the state-info methods throw NullReferenceException.
        /// </summary>
        private Animator _animator;

        /// <summary>
        /// True only in a connected online game with networkEnabled set and a NetworkView on this
        /// object that reports isMine. The checks short-circuit left to right, so GetComponent runs
        /// only after the earlier checks pass.
        /// </summary>
        private bool ShouldSendRPC
        {
            get
            {
                return MultiplayerManager.IsOnlineGame && MultiplayerManager.IsConnected && networkEnabled &&
                    null != gameObject.GetComponent<NetworkView>() && gameObject.GetComponent<NetworkView>().isMine;
            }
        }

        private bool IsNetworkObserver
        {
            get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
        }

        /// <summary>
        /// Filled by StringToHash for every name it hashes. Entries are never removed, and when two
        /// names give the same hash, the first one added is kept.
        /// </summary>
        private static Dictionary<int, string> animHashToName = new Dictionary<int, string>();
        /// <summary>
        /// Returns the recorded name only when the GlobalData debug flag check passes. Otherwise,
        /// and for hashes never passed through StringToHash, it returns an empty string.
        /// </summary>
        public static string HashToString(int hash)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                if (animHashToName.ContainsKey(hash))
                {
                    return animHashToName[hash];
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public static int StringToHash(string name)
        {
            int hash = Animator.StringToHash(name);
            if (!animHashToName.ContainsKey(hash))
            {
                animHashToName.Add(hash, name);
            }
            return hash;
        }

        /// <summary>
        /// Hides the component's own transform: it returns the Animator's transform, which may
        /// belong to a different object, or null when no Animator is set.
        /// </summary>
        public Transform transform
        {
            get
            {
                if (null != Animator)
                {
                    return Animator.transform;
                }
                else
                {
                    return null;
                }
            }
        }

        // Animator MonoBehaviour API

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                return Animator.runtimeAnimatorController;
            }
            set
            {
                if (Animator != null)
                {
                    Animator.runtimeAnimatorController = value;
                }
            }
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Animator.GetComponentsInChildren<T>();
        }

        public T GetComponent<T>()
        {
            return Animator.GetComponent<T>();
        }

        public Animator Animator
        {
            get { return _animator; }
            // Assigning an animator sets its speed from the simulation's pause state (0 while
            // paused, 1 otherwise) and turns root motion off. This writes to the Animator directly
            // and sends no RPC; assigning null just clears the field.
            set
            {
                _animator = value;
                if (Animator != null)
                {
                    Animator.speed = ManagerSingleton<SimulationManager>.Instance.IsPaused ? 0 : 1;
                    Animator.applyRootMotion = false;
                }
            }
        }

        public bool GetBool(int id)
        {
            // With no Animator the getters return false, 0 and 0f, and the setters compare new
            // values against these.
            return null != Animator && Animator.GetBool(id);
        }

        public int GetInt(int id)
        {
            return null != Animator ? Animator.GetInteger(id) : 0;
        }

        public float GetFloat(int id)
        {
            return null != Animator ? Animator.GetFloat(id) : 0f;
        }

        public void SetInt(int id, int value)
        {
            SetInt( id, value, false );
        }

        /// <summary>
        /// localOnly lets an observer change its own animator and keeps the change from being sent.
        /// Because of the unchanged-value check, a repeated value is not resent: SetInt(h, 3)
        /// called twice sends one RPC. The RPC goes out before the local write.
        /// </summary>
        public void SetInt(int id, int value, bool localOnly)
        {
            if (null == Animator || GetInt(id) == value || (IsNetworkObserver && !localOnly))
            {
                return;
            }

            if (ShouldSendRPC && !localOnly)
            {
                SendRPC("RPC_SetInt", RPCMode.Others, id, value);
            }

            Animator.SetInteger(id, value);
        }

        /// <summary>
        /// Receiving side. The change is applied only on observers, so a client that is not an
        /// observer ignores incoming values; the other RPC_ methods follow the same rule.
        /// </summary>
        [RPC]
        private void RPC_SetInt(int id, int value)
        {
            if (null != Animator && IsNetworkObserver)
            {
                Animator.SetInteger(id, value);
            }
        }

        public void SetFloat(int id, float value)
        {
            SetFloat( id, value, false );
        }

        public void SetFloat(int id, float value, bool localOnly)
        {
            if (null == Animator || GetFloat(id) == value || (IsNetworkObserver && !localOnly))
            {
                return;
            }

            if (ShouldSendRPC && !localOnly)
            {
                SendRPC("RPC_SetFloat", RPCMode.Others, id, value);
            }

            Animator.SetFloat(id, value);
        }

        [RPC]
        private void RPC_SetFloat(int id, float value)
        {
            if (null != Animator && IsNetworkObserver)
            {
                Animator.SetFloat(id, value);
            }
        }

        /// <summary>
        /// Triggers have no unchanged-value check, so every call is sent and applied. With no
        /// localOnly overload, an observer cannot fire a trigger through this wrapper.
        /// </summary>
        public void SetTrigger(int id)
        {
            if (null == Animator || IsNetworkObserver)
            {
                return;
            }

            if (ShouldSendRPC)
            {
                SendRPC("RPC_SetTrigger", RPCMode.Others, id);
            }

            Animator.SetTrigger(id);
        }

        [RPC]
        private void RPC_SetTrigger(int id)
        {
            if (null != Animator && IsNetworkObserver)
            {
                Animator.SetTrigger(id);
            }
        }

        public void ResetTrigger(int id)
        {
            if (null == Animator || IsNetworkObserver)
            {
                return;
            }

            if (ShouldSendRPC)
            {
                SendRPC("RPC_ResetTrigger", RPCMode.Others, id);
            }

            Animator.ResetTrigger(id);
        }

        [RPC]
        private void RPC_ResetTrigger(int id)
        {
            if (null != Animator && IsNetworkObserver)
            {
                Animator.ResetTrigger(id);
            }
        }

        /// <summary>
        /// Applied locally only: there is no observer check and no RPC, so bool parameters are not
        /// mirrored to other clients by this class.
        /// </summary>
        public void SetBool(int id, bool value)
        {
            if (null == Animator || GetBool(id) == value)
            {
                return;
            }
            Animator.SetBool(id, value);
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
            if (null != Animator)
            {
                Animator.SetLookAtPosition(lookAtPosition);
            }
        }

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
        {
            if (null != Animator)
            {
                Animator.SetLookAtWeight(weight, bodyWeight, headWeight, eyesWeight, clampWeight);
            }
        }

        /// <summary>
        /// Defaults to false, so nothing is sent until a caller sets it.
        /// </summary>
        public bool networkEnabled { get; set; }

        public float speed
        {
            get
            {
                float result = 0f;
                if (Animator != null)
                {
                    result = Animator.speed;
                }
                return result;
            }
            set
            {
                // The new value is compared with the current speed, which reads 0 when no Animator
                // is set, so setting 0 in that case does nothing. This setter has no observer
                // check, so an observer's own change still applies locally.
                if (value == speed)
                {
                    return;
                }

                if (ShouldSendRPC)
                {
                    SendRPC("RPC_speed", RPCMode.Others, value);
                }

                SetSpeed(value);
            }
        }

        private void SetSpeed(float value)
        {
            if (null != Animator)
            {
                Animator.speed = value;
            }
        }

        [RPC]
        private void RPC_speed(float value)
        {
            if (IsNetworkObserver)
            {
                SetSpeed(value);
            }
        }

        public bool applyRootMotion
        {
            get
            {
                // Throws NullReferenceException when no Animator is set, although the setter below
                // tolerates that case.
                return Animator.applyRootMotion;
            }
            set
            {
                if (null == Animator || value == applyRootMotion || IsNetworkObserver)
                {
                    return;
                }

                if (ShouldSendRPC)
                {
                    SendRPC("RPC_applyRootMotion", RPCMode.Others, value);
                }

                Animator.applyRootMotion = value;
            }
        }

        [RPC]
        private void RPC_applyRootMotion(bool value)
        {
            if (null != Animator && IsNetworkObserver)
            {
                Animator.applyRootMotion = value;
            }
        }
        /// <summary>
        /// Always crossfades on layer 0, and the call is neither sent to other clients nor checked
        /// for observer status.
        /// </summary>
        public void Crossfade(int stateNameHash, float duration, float normalizedTime)
        {
            if (null != Animator)
            {
                Animator.CrossFade(stateNameHash, duration, 0, normalizedTime);
            }
        }

        public AnimatorClipInfo GetCurrentAnimationClipState(int layerIndex)
        {
            // Returns the first clip playing on the layer. It throws when the Animator is null,
            // and throws IndexOutOfRangeException when the layer has no clip.
            return Animator.GetCurrentAnimatorClipInfo(layerIndex)[0];
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return Animator.GetCurrentAnimatorStateInfo(layerIndex);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return Animator.GetNextAnimatorStateInfo(layerIndex);
        }

        /// <summary>
        /// Hands the call to RPCManager, tagged as an animation RPC. The name strings callers pass
        /// are the names of this class's RPC_ methods.
        /// </summary>
        private void SendRPC(string name, RPCMode mode, params object[] args)
        {
            ManagerSingleton<RPCManager>.Instance.SendRPC(gameObject.GetComponent<NetworkView>(), eRPCType.Animation, name, mode, args);
        }
    }
}
