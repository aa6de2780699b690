/*
 * Creates and destroys game objects of several prefab types in batches, waiting on a multiplayer
 * barrier before acting. Once the create barrier releases, one coroutine per type instantiates
 * that type's objects off-screen and waits until its list is full. Local objects are added at
 * once; network objects are counted through OnNetworkInstanceCreated. When every type is marked
 * created, the callback receives the batch and the stored state is cleared. Destruction works
 * likewise and finishes when OnInstanceDestroyed removes the last listed instance. The factory
 * also serves shared models, colours, shaders and textures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Describes one type's share of a creation batch: how many objects to make, whether this peer
	/// owns the network copies, and the objects gathered so far. The factory coroutine sets
	/// IsCreated and IsMultiplayerAborted.
	/// </summary>
	public class CreationInfo
	{
		public CreationInfo(Type type, int quantity, bool isMine)
		{
			this.Type = type;
			this.Quantity = quantity;
			this.IsMine = isMine;
			this.IsCreated = false;
			this.IsMultiplayerAborted = false;
			this.CreatedObjects = new List<MonoBehaviour>(this.Quantity);
		}

		public Type Type { get; private set; }
		public List<MonoBehaviour> CreatedObjects { get; private set; }
		public int Quantity { get; private set; }
		public bool IsNetworkObject { get; private set; }
		public bool IsMine { get; private set; }
		public bool IsCreated { get; set; }
		public bool IsMultiplayerAborted { get; set; }

		/// <summary>
		/// Casts each stored object to T. An object that is not a T throws InvalidCastException, so
		/// T must match the type the batch was created for.
		/// </summary>
		public List<T> GetCreatedObjects<T>() where T : MonoBehaviour
		{
			List<T> objects = new List<T>(this.Quantity);
			T obj;

			foreach (MonoBehaviour iter in this.CreatedObjects)
			{
				obj = (T)iter;
				objects.Add((T)obj);
			}
			return objects;
		}
	}

	public class PlayerFactory : ManagerSingleton<PlayerFactory>
	{
		public delegate void InstancesCreated(Dictionary<Type, CreationInfo> creationData);
		public delegate void InstancesDestroyed();

		[SerializeField]
		private Base _basePrefab;
		[SerializeField]
		private BaseballBatDrop _baseballBatDropPrefab;
		[SerializeField]
		private Baseball _baseballPrefab;
		[SerializeField]
		private Runner _runnerPrefab;
		[SerializeField]
		private Fielder _fielderPrefab;
		[SerializeField]
		private PlatformDependantUmpire _umpirePrefab;
		[SerializeField]
		private NetworkInput _networkInputPrefab;
		[SerializeField]
		private PlatformDependentGameObject _playerModel;
		[SerializeField]
		private PlatformDependentGameObject _catcherHelmetModel;
		[SerializeField]
		private PlatformDependentGameObject[] _batterHelmetModel;
		[SerializeField]
		private PlatformDependentGameObject _fielderHelmetModel;
		[SerializeField]
		private PlatformDependentGameObject _chestPlateModel;

		[SerializeField]
		private Color32[] _skinTones;
		[SerializeField]
		private Color32[] _hairColors;
		[SerializeField]
		private Shader _battingViewShader;
		[SerializeField]
		private Shader _fieldingViewShader;
		[SerializeField]
		private Shader _iOSBattingViewShader;
		[SerializeField]
		private Shader _iOSFieldingViewShader;
		[SerializeField]
		private Texture2D[] _facialHairTextures;
		[SerializeField]
		private Texture2D _catcherGloveOverrideDiffuse;
		[SerializeField]
		private Texture2D _catcherGloveOverrideNormal;

		private Dictionary<Type, CreationInfo> _creationData;
		private Transform _parent;
		private ICollection<MonoBehaviour> _instancesToDestroy;
		/// <summary>
		/// Start as empty delegates. CreateInstances and DestroyInstances replace them with the
		/// caller's callbacks, and completion sets them back to null.
		/// </summary>
		private InstancesCreated _onInstancesCreated = delegate { };
		private InstancesDestroyed _onInstancesDestroyed = delegate { };

		/// <summary>
		/// Objects are parked at (1000, 1000, 1000) right after instantiation so they stay out of
		/// view until placed.
		/// </summary>
		private static readonly Vector3 _kPlayerCreationPosition = Vector3.one * 1000f;

		public GameObject PlayerModel
		{
			get
			{
				return this._playerModel;
			}
		}

		/// <summary>
		/// Enum values index straight into the serialized arrays, so array order must match enum
		/// order, and an out-of-range value throws.
		/// </summary>
		public Color32 Get(eSkinTone tone)
		{
			return this._skinTones[(int)tone];
		}

		public Color32 Get(eHairColor c)
		{
			return this._hairColors[(int)c];
		}

		public Shader BattingViewShader
		{
			get
			{
				return this._battingViewShader;
			}
		}

		public Shader FieldingViewShader
		{
			get
			{
				return this._fieldingViewShader;
			}
		}

		public Shader iOSBattingViewShader
		{
			get
			{
				return _iOSBattingViewShader;
			}
		}

		public Shader iOSFieldingViewShader
		{
			get
			{
				return _iOSFieldingViewShader;
			}
		}

		public Texture2D Get(eFacialHairType type)
		{
			return this._facialHairTextures[(int)type];
		}

		public Texture2D GetCatcherGloveOverrideDiffuse()
		{
			return this._catcherGloveOverrideDiffuse;
		}

		public Texture2D GetCatcherGloveOverrideNormal()
		{
			return this._catcherGloveOverrideNormal;
		}

		[SerializeField]
		private ControllerTreeCache _defAnimControllerCache;

		[SerializeField]
		private ControllerTreeCache _offAnimControllerCache;

		public ControllerTreeCache DefAnimControllerCache
		{
			get
			{
				return this._defAnimControllerCache;
			}
		}

		public ControllerTreeCache OffAnimControllerCache
		{
			get
			{
				return this._offAnimControllerCache;
			}
		}

		public bool IsCreating { get; private set; }
		public bool IsDestroying { get; private set; }

		/// <summary>
		/// True while either a creation batch or a destruction batch is running.
		/// </summary>
		public bool IsActive
		{
			get
			{
				return this.IsCreating || this.IsDestroying;
			}
		}

		private bool IsMultiplayer
		{
			get
			{
				return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer;
			}
		}

		protected override void Init()
		{
			this.ClearConsoleData();
		}

		/// <summary>
		/// Maps a requested type to its serialized prefab; any type not listed returns null.
		/// </summary>
		private MonoBehaviour GetPrefab(Type prefabType)
		{
			if (prefabType == typeof(BaseballBatDrop))
			{
				return this._baseballBatDropPrefab;
			}
			else if (prefabType == typeof(Baseball))
			{
				return this._baseballPrefab;
			}
			else if (prefabType == typeof(Fielder))
			{
				return this._fielderPrefab;
			}
			else if (prefabType == typeof(Runner))
			{
				return this._runnerPrefab;
			}
			else if (prefabType == typeof(Umpire))
			{
				return this._umpirePrefab;
			}
			else if (prefabType == typeof(Base))
			{
				return this._basePrefab;
			}

			return null;
		}

		public GameObject GetCatcherHelmetModel()
		{
			return this._catcherHelmetModel;
		}

		public GameObject GetFielderHelmetModel()
		{
			return this._fielderHelmetModel;
		}

		/// <summary>
		/// Right-handed batters use index 1 of the helmet array and left-handed batters index 0.
		/// </summary>
		public int GetBatterHelmetModelIndex(bool isRightHanded)
		{
			return isRightHanded ? 1 : 0;
		}

		public GameObject GetBatterHelmetModel(bool isRightHanded)
		{
			return this._batterHelmetModel[this.GetBatterHelmetModelIndex(isRightHanded)];
		}

		public GameObject GetChestPlateModel()
		{
			return this._chestPlateModel;
		}

		public void CreateInstances(Transform parent, Dictionary<Type, CreationInfo> creationData, InstancesCreated onInstancesCreated)
		{
			this.IsCreating = true;
			this._creationData = creationData;
			this._parent = parent;
			this._onInstancesCreated = onInstancesCreated;
			// Nothing is instantiated until the CreateInstances barrier calls OnCreateBarrier.
			MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.CreateInstances, OnCreateBarrier);
		}

		private void OnCreateBarrier(System.Object data)
		{
			// Starts every per-type coroutine at once. Each one checks on finishing whether the
			// others are done, so whichever finishes last triggers completion.
			foreach (Type iter in this._creationData.Keys)
			{
				base.StartCoroutine(this.CreateObjectsCoroutine(this._creationData[iter]));
			}
		}

		private void OnCreationComplete()
		{
			this.IsCreating = false;

			if (this._onInstancesCreated != null)
			{
				this._onInstancesCreated(this._creationData);
			}

			this._creationData = null;
			this._parent = null;
			this._onInstancesCreated = null;
		}

		public void DestroyInstances(ICollection<MonoBehaviour> instancesToDestroy, InstancesDestroyed onInstancesDestroyed)
		{
			this.IsDestroying = true;
			this._instancesToDestroy = instancesToDestroy;
			this._onInstancesDestroyed = onInstancesDestroyed;

			// When barriers are skipped, destruction runs immediately within this call.
			if (!ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier)
			{
				MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.DestroyInstances, OnDestroyInstancesBarrier);
			}
			else
			{
				this.OnDestroyInstancesBarrier(null);
			}
		}

		/// <summary>
		/// Only issues the destroys. The batch finishes later, when OnInstanceDestroyed has removed
		/// every instance from the collection.
		/// </summary>
		private void OnDestroyInstancesBarrier(System.Object data)
		{
			if (this._instancesToDestroy != null)
			{
				foreach (MonoBehaviour instance in this._instancesToDestroy)
				{
					this.DestroyObject(instance);
				}
			}

		}

		private void OnDestructionComplete()
		{
			this.IsDestroying = false;
			this._onInstancesDestroyed();

			this._instancesToDestroy = null;
			this._onInstancesDestroyed = null;
		}

		private IEnumerator CreateObjectsCoroutine(CreationInfo creationInfo)
		{
			//Instantiate all objects of this type at a distance, so they're not visible, the position will be set later.
			for (int creationIter = 0; creationIter < creationInfo.Quantity; ++creationIter)
			{
				this.InstantiateObject(creationInfo);
			}

			// Waits one frame at a time until enough objects are registered. In multiplayer, a
			// lost connection marks the batch aborted and stops the wait, and the type is still
			// marked created.
			while (creationInfo.CreatedObjects.Count < creationInfo.Quantity)
			{
				if (this.IsMultiplayer && !MultiplayerManager.IsConnected)
				{
					creationInfo.IsMultiplayerAborted = true;
					break;
				}

				yield return 0;
			}

			creationInfo.IsCreated = true;

			// Completion runs only once every type in the batch is marked created. With Runner and
			// Fielder types, for example, the first coroutine to finish exits here and the second
			// calls OnCreationComplete.
			foreach (CreationInfo creationItem in this._creationData.Values)
			{
				if (!creationItem.IsCreated)
				{
					yield break;
				}
			}

			this.OnCreationComplete();
		}

		private void InstantiateObject(CreationInfo creationInfo)
		{
			MonoBehaviour obj = null;
			MonoBehaviour prefab = this.GetPrefab(creationInfo.Type);
			// When connected in multiplayer, prefabs with a NetworkView are created through
			// Network.Instantiate, and only by the owning peer. The result is not added to
			// CreatedObjects here; it is counted instead through OnNetworkInstanceCreated.
			bool hasNetworkView = prefab.GetComponent<NetworkView>() != null;
			// Runner, Fielder, Player and Umpire objects are scaled to 1.2 on every axis.
			float playerScale = 1.2f;

			if (hasNetworkView && this.IsMultiplayer && MultiplayerManager.IsConnected)
			{
				if (creationInfo.IsMine)
				{
					obj = (MonoBehaviour)Network.Instantiate(prefab, Vector3.zero, Quaternion.identity, 1);

					if (creationInfo.Type == typeof(Runner) ||
						creationInfo.Type == typeof(Fielder) ||
						creationInfo.Type == typeof(Player) ||
						creationInfo.Type == typeof(Umpire))
					{
						obj.gameObject.transform.localScale = new Vector3(playerScale, playerScale, playerScale);
					}
				}
			}
			else
			{
				obj = GameObject.Instantiate(prefab) as MonoBehaviour;

				if (creationInfo.Type == typeof(Runner) ||
					creationInfo.Type == typeof(Fielder) ||
					creationInfo.Type == typeof(Player) ||
					creationInfo.Type == typeof(Umpire))
				{
					obj.gameObject.transform.localScale = new Vector3(playerScale, playerScale, playerScale);
				}

				creationInfo.CreatedObjects.Add(obj);
			}

			if (obj != null)
			{
				Utilities.AttachObjectToTarget(obj.transform, this._parent);
				obj.transform.position = PlayerFactory._kPlayerCreationPosition;
			}
		}

		private void DestroyObject(MonoBehaviour obj)
		{
			NetworkView networkView = obj.GetComponent<NetworkView>();

			// A networked object is destroyed with Network.Destroy, and only by its owner, while
			// connected and while barriers are in use. Anything else is destroyed locally.
			if (networkView != null && this.IsMultiplayer && MultiplayerManager.IsConnected && !ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier)
			{
				if (networkView.isMine)
				{
					Network.Destroy(obj.gameObject);
				}
			}
			else
			{
				GameObject.Destroy(obj.gameObject);
			}
		}

		public void ClearConsoleData()
		{
			this._playerModel.ClearConsoleData();
			// Frees assets no longer referenced once the player model's console data is cleared.
			Resources.UnloadUnusedAssets();
		}

		public void OnNetworkInstanceCreated<T>(T networkInstance) where T : MonoBehaviour
		{
			Utilities.AttachObjectToTarget(networkInstance.transform, this._parent);
			// Counts the arriving instance toward its type's batch, which lets the waiting
			// creation coroutine finish. typeof(T) must be a key in the batch, or the lookup
			// throws KeyNotFoundException.
			this._creationData[typeof(T)].CreatedObjects.Add(networkInstance);
			float playerScale = 1.2f;

			if (this._creationData[typeof(T)].Type == typeof(Runner) ||
				this._creationData[typeof(T)].Type == typeof(Fielder) ||
				this._creationData[typeof(T)].Type == typeof(Player))
			{
				networkInstance.gameObject.transform.localScale = new Vector3(playerScale, playerScale, playerScale);
			}

			// Runners are placed at local (0, 0, -1000) and everything else at the parent's
			// origin.
			Vector3 position = Vector3.zero;

			if (networkInstance.GetType() == typeof(Runner))
			{
				position = new Vector3(0f, 0f, -1000f);
			}

			networkInstance.transform.localPosition = position;
		}

		public void OnInstanceDestroyed(MonoBehaviour instance)
		{
			if (this._instancesToDestroy != null)
			{
				// Removing the last instance completes the batch and invokes the destroyed
				// callback.
				this._instancesToDestroy.Remove(instance);

				if (this._instancesToDestroy.Count == 0)
				{
					this.OnDestructionComplete();
				}
			}
		}

		[Serializable]
		private class PlatformDependantUmpire : PlatformDependentObject<Umpire>
		{
		}
	}
}
