/*
 * Instantiates the prefabs in order, pausing after any instance whose components initialize
 * asynchronously and resuming once each of them reports back. _currentPrefab and
 * _numberOfPendingInitialization carry progress between CreateInstances and
 * OnComponentInitialized. After the last prefab, OnDidCreateInstances raises Initialized. Dispose
 * disposes the disposable scripts on the created instances.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public class SceneInitialization : MonoBehaviour, System.IDisposable, ISceneInitialization, IAsyncInitialization
    {
        [SerializeField]
        protected bool _dontDestroyOnLoad;
        [SerializeField]
        protected Object[] _prefabs;
        protected List<GameObject> _createdObjects = new List<GameObject>();

        /// <summary>
        /// Index of the next prefab to instantiate, kept between calls so CreateInstances resumes
        /// where it paused.
        /// </summary>
        protected int _currentPrefab;
        /// <summary>
        /// Async components on the current instance whose Initialized event has not fired yet.
        /// </summary>
        protected int _numberOfPendingInitialization;

        public event OnInitialized Initialized = delegate { };

        private void Awake()
        {
            if (_dontDestroyOnLoad)
            {
                DontDestroyOnLoad(this);
            }
        }

        #region Initialization

        public void InitializeLevel()
        {
            CreateInstances();
        }

        private void CreateInstances()
        {
            int numberOfPrefabs = _prefabs.Length;
            // Starts at _currentPrefab rather than zero, so a resumed call skips prefabs already
            // instantiated.
            for (;_currentPrefab < numberOfPrefabs; _currentPrefab++)
            {
                GameObject instance = Instantiate(_prefabs[_currentPrefab]) as GameObject;

                if (_dontDestroyOnLoad)
                {
                    DontDestroyOnLoad(instance);
                }

                _createdObjects.Add(instance);

                //Check whether we must wait until we are notified of initialization
                MonoBehaviour[] scripts = instance.GetComponents<MonoBehaviour>();
                foreach (MonoBehaviour script in scripts)
                {
                    if (script is IAsyncInitialization)
                    {
                        IAsyncInitialization item = script as IAsyncInitialization;
                        item.Initialized += OnComponentInitialized;
                        _numberOfPendingInitialization++;
                    }
                }

                // Stops at the first instance with pending components. The break skips the loop
                // increment, so the index is advanced by hand. Example: with prefabs A, B (two
                // async scripts) and C, the call stops with _currentPrefab at 2, and C is created
                // after both callbacks.
                if (_numberOfPendingInitialization > 0)
                {
                    _currentPrefab++;
                    break;
                }
            }

            if (_numberOfPendingInitialization == 0)
            {
                OnDidCreateInstances();
            }
        }

        protected virtual void OnDidCreateInstances()
        {
            DispatchInitialized();
        }

        protected void DispatchInitialized()
        {
            Initialized(this);
        }
        
        protected void OnComponentInitialized(IAsyncInitialization caller)
        {
            // Unsubscribing makes each component count down once. At zero the loop resumes with
            // the next prefab.
            caller.Initialized -= OnComponentInitialized;
            _numberOfPendingInitialization--;
            if (_numberOfPendingInitialization == 0)
            {
                CreateInstances();
            }
        }

        #endregion

        #region System.IDisposable

        public void Dispose()
        {
            foreach (GameObject instance in _createdObjects)
            {
                MonoBehaviour[] scripts = instance.GetComponents<MonoBehaviour>();
                foreach (MonoBehaviour script in scripts)
                {
                    if (script is System.IDisposable)
                    {
                        (script as System.IDisposable).Dispose();
                    }
                }
            }
        }

        #endregion

    }
}
