/*
 * Builds and drives a player character's visible body and keeps it in step with the network.
 * SetPlayerData is the entry point: it stores the lineup entry and uniform, instantiates the body
 * model if needed, and then applies uniform textures, skin tone, hair and glove. SetBodySize and
 * OnModelChange must run before the texture and LOD updates, because they fill the material lists
 * and cache the joint and LOD transforms those updates read. Each Execute call either interpolates
 * toward the last pose received from the network or copies the animator's root onto the player and
 * runs the mechanics. Materials created along the way are tracked by instance ID so that Dispose
 * can destroy each one once.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

namespace Game
{
	public abstract class Player : Character, ISimulationObject
	{
		#region Constants
		// Hierarchy path components
		public const string _kPelvisJointPath				= "joint_Char/joint_Pelvis";
		public const string _kHipJointPath					= "joint_Char/joint_Pelvis/joint_HipMaster";
		public const string _kTorsoBJointPath				= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB";
		public const string _kHeadJointPath					= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_Neck/joint_Neck2/joint_Head";

		public const string _kLeftHandJointPath				= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleLT/joint_ShoulderLT/joint_ElbowLT/joint_HandLT";
		public const string _kRightHandJointPath			= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleRT/joint_ShoulderRT/joint_ElbowRT/joint_HandRT";
		public const string _kLeftFingersJointPath			= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleLT/joint_ShoulderLT/joint_ElbowLT/joint_HandLT/joint_FingersALT";
		public const string _kRightFingersJointPath			= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleRT/joint_ShoulderRT/joint_ElbowRT/joint_HandRT/joint_FingersART";
		public const string _kLeftWeaponJointPath			= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleLT/joint_ShoulderLT/joint_ElbowLT/joint_HandLT/joint_WeaponLT";
		public const string _kRightWeaponJointPath			= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleRT/joint_ShoulderRT/joint_ElbowRT/joint_HandRT/joint_WeaponRT";

		public const string _kLeftThighRollJointPath		= "joint_Char/joint_Pelvis/joint_HipMaster/joint_HipLT/joint_ThighRollLT";
		public const string _kRightThighRollJointPath		= "joint_Char/joint_Pelvis/joint_HipMaster/joint_HipRT/joint_ThighRollRT";
		public const string _kLeftForearmRollJointPath		= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleLT/joint_ShoulderLT/joint_ElbowLT/joint_ForeArmRollLT";
		public const string _kRightForearmRollJointPath		= "joint_Char/joint_Pelvis/joint_TorsoA/joint_TorsoB/joint_ClavicleRT/joint_ShoulderRT/joint_ElbowRT/joint_ForeArmRollRT";

		public const string _kLeftToeJointPath				= "joint_Char/joint_Pelvis/joint_HipMaster/joint_HipLT/joint_KneeLT/joint_FootLT/joint_ToeLT";
		public const string _kRightToeJointPath				= "joint_Char/joint_Pelvis/joint_HipMaster/joint_HipRT/joint_KneeRT/joint_FootRT/joint_ToeRT";

		private const string _kPlayerFullLODPath			= "Player_Full_LOD";

		private const string kMaterialName					= "Player_Medium_M (Instance)";
		protected const string kHatMaterialName				= "Med_Clothes 1 (Instance)";

		private const string kGloveLeft 					= "GloveL";
		private const string kGloveRight					= "GloveR";
		#endregion

		#region Public members
		public const float  kMinTagTime						= 0.3f;
		#endregion

		#region Protected members
		/// <summary>
		/// Index 0 holds the weapon-joint offset for right-handers and index 1 for left-handers, so
		/// ForceWeaponJointPosition needs both arrays to have at least two entries.
		/// </summary>
		[SerializeField]private Vector3[] _ballPositionThrowHand;
		[SerializeField]private Vector3[] _ballPositionGloveHand;
		private Renderer[] _renderers;
		protected LineupCard.PlayerEntry _lineupEntry;
		private List<Material> _bodyMaterials;
		private List<Material> _uniformMaterials;
		/// <summary>
		/// Keyed by material instance ID, so registering the same material twice keeps one entry
		/// and Dispose destroys it only once.
		/// </summary>
		protected Dictionary<int, Material> _materialsToDestroy;
		#endregion

		#region Private members
		private GameObject __body;
		protected Transform _leftHandJoint;
		protected Transform _rightHandJoint;
		protected Transform _leftFingersJoint;
		protected Transform _rightFingersJoint;
		protected Transform _leftToeJoint;
		protected Transform _rightToeJoint;
		protected Transform _leftWeaponJoint;
		protected Transform _rightWeaponJoint;
		protected Transform _leftThighRollJoint;
		protected Transform _rightThighRollJoint;
		protected Transform _leftForearmRollJoint;
		protected Transform _rightForearmRollJoint;
		protected Transform _pelvisJoint;
		protected Transform _playerFullLOD;

		/// <summary>
		/// LOD index forced on the LODGroup while a side camera renders this player.
		/// </summary>
		[SerializeField] private int _lodSideCamera = 2;
		private float _syncTime;
		private const float _syncThreshold = 1.5f;
		/// <summary>
		/// Interpolation endpoints for network observers: DeserializeNetworkView sets them and
		/// resets _syncTime, and Execute blends between them.
		/// </summary>
		private Vector3 _syncPreviousPosition = Vector3.zero;
		private Vector3 _syncLatestPosition = Vector3.zero;
		private Quaternion _syncPreviousRotation = Quaternion.identity;
		private Quaternion _syncLatestRotation = Quaternion.identity;

		private enum eMaterialType
		{
			None = -1,
			Hat = 0,
			Body = 1,
			Helmet = 2,

			Count,
		}
		
		protected GameObject Body
		{
			get { return __body; }
			// Assigning a new body, or null, destroys the current body GameObject first, so a body
			// is never left orphaned in the scene.
			set
			{
				if (Body != null)
				{
					Destroy(Body);
				}

				__body = value;
			}
		}

		private MechanicsHandler _mechanicsHandler;
		#endregion

		public abstract bool IsReadyToEndPlay { get; }

		protected abstract void SetAttachedItems(bool isSubstitution = false);

		public virtual LineupCard.PlayerEntry LineupEntry
		{
			get { return _lineupEntry; }
			// Setting the entry also reruns UpdateStats, so subclasses recompute their stats
			// whenever the lineup entry changes.
			protected set
			{
				_lineupEntry = value;
				UpdateStats();
			}
		}

		protected int allBodyJointTransformCount = 0;
		protected Transform HeadJoint { get; private set; }
		protected List<Transform> AllBodyJointTransforms { get; private set; }

		public MechanicsHandler MechanicsHandler { get { return _mechanicsHandler; } }

		public Renderer[] Renderers { get { return _renderers; } }

		/// <summary>
		/// Returns null when there is no lineup entry or it has no game data. RightHanded,
		/// SkinToneColor and SetPlayerData dereference it, so they need a lineup entry first.
		/// </summary>
		public PlayerData PlayerData
		{
			get
			{
				PlayerData playerData = null;
				if (GamePlayerData != null)
				{
					playerData = GamePlayerData.PlayerData;
				}

				return playerData;
			}
		}

		public GamePlayerData GamePlayerData
		{
			get
			{
				GamePlayerData gamePlayerData = null;

				if (_lineupEntry != null)
				{
					gamePlayerData = _lineupEntry.GameData;
				}

				return gamePlayerData;
			}
		}

		public TeamSide TeamSide
		{
			get;
			private set;
		}

		public bool RightHanded
		{
			get { return PlayerData.ThrowSide == eHandedness.Right; }
		}

		protected UniformInfo UniformInfo
		{
			get;
			private set;
		}

		private Color BattingGloveColor
		{
			get { return UniformInfo.BattingGloveColor; }
		}

		private Color BattingHelmetColor
		{
			get { return UniformInfo.BattingHelmetColor; }
		}

		private Color SkinToneColor
		{
			get { return ManagerSingleton<PlayerFactory>.Instance.Get(PlayerData.SkinTone); }
		}

		private UniformTextRenderer.UniformTextTexture _nameTexture;
		private UniformTextRenderer.UniformTextTexture NameTexture
		{
			get{ return _nameTexture; }
			// Hands the previous texture back to the UniformTextRenderer before it is replaced,
			// but only while that manager is still valid. Assigning null therefore just releases
			// the current texture.
			set
			{
				if (NameTexture != null && ManagerSingleton<UniformTextRenderer>.IsValid())
				{
					ManagerSingleton<UniformTextRenderer>.Instance.Release(NameTexture);
				}

				_nameTexture = value;
			}
		}

		public Player()
		{
			TeamSide = TeamSide.None;
		}

		/// <summary>
		/// Creates the lists before InitMechanics and before any body is built, because
		/// OnModelChange and Dispose use them without null checks.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			ManagerSingleton<CameraManager>.Instance.OnSideCameraChange += OnSideCameraChange;

			AllBodyJointTransforms = new List<Transform>();
			_bodyMaterials = new List<Material>();
			_uniformMaterials = new List<Material>();
			_materialsToDestroy = new Dictionary<int, Material>();

			InitMechanics();
		}

		private void InitMechanics()
		{
			// Registers the move-to-position-and-orientation mechanic and starts it inactive.
			// FaceDirection_XZ later turns it off again when the player is turned directly.
			_mechanicsHandler = new MechanicsHandler();
			_mechanicsHandler.AddMechanic(new MechanicMoveToPositionAndOrientation(this));
			_mechanicsHandler.ActivateAllMechanics(false);
		}

		public override void Dispose()
		{
			// The animator is detached before animation events are unsubscribed, the same order
			// OnModelChange uses in reverse when it attaches a new model.
			Mecanim.Animator = null;
			Mecanim.runtimeAnimatorController = null;

			UnsubscribeAnimationEvents();

			// The event is removed only while the camera manager is still valid, so disposal does
			// not go through a manager that no longer exists.
			if (ManagerSingleton<CameraManager>.IsValid())
			{
				ManagerSingleton<CameraManager>.Instance.OnSideCameraChange -= OnSideCameraChange;
			}

			DestroyMaterials();

			// These two assignments release the name texture and destroy the body through their
			// property setters.
			NameTexture = null;
			Body = null;

			base.Dispose();
		}

		private void DestroyMaterials()
		{
			foreach (Material material in _materialsToDestroy.Values)
			{
				DestroyMaterial(material);
			}
			_materialsToDestroy.Clear();
		}

		protected void DestroyMaterial(Material mat)
		{
			if (mat != null)
			{
				// In the editor the material is destroyed at once with DestroyImmediate; in a
				// player build Destroy defers it to the end of the frame.
				if (Application.isEditor)
				{
					DestroyImmediate(mat);
				}
				else
				{
					Destroy(mat);
				}
			}
		}

		public override void Execute(float deltaTime)
		{
			base.Execute(deltaTime);

			// Observers never run mechanics or root motion. They only blend between the last two
			// synced poses.
			if (IsNetworkObserver)
			{
				float latency = StateSyncNetworkView.AverageLatency;
				// The blend factor advances at deltaTime * kLatencyDelayFactor / latency. With a
				// latency of 0.2 s and a factor of 1, _syncTime gains 5 per second and reaches the
				// latest pose after 0.2 s.
				float speedUp = 1.0f/latency;
				speedUp *= StateSyncNetworkView.kLatencyDelayFactor;
				_syncTime += deltaTime*speedUp;
				
				// Vector3.Lerp and Quaternion.Lerp clamp t to [0, 1], so once _syncTime passes 1
				// the player holds the latest pose until the next packet arrives.
				Vector3 position = Vector3.Lerp(_syncPreviousPosition, _syncLatestPosition, _syncTime);
				Quaternion rotation = Quaternion.Lerp(_syncPreviousRotation, _syncLatestRotation, _syncTime);

				SetPosition(position);
				SetRotation(rotation);

				ResetLocalTransform();
			}
			else
			{
				if (Mecanim != null && MecanimTransform != null)
				{
					// Position follows the animator only while root motion is on (see
					// OnEnableRootMotion), but rotation is always copied.
					if (Mecanim.applyRootMotion)
					{
						SetPosition(MecanimTransform.position);
					}
					
					SetRotation(MecanimTransform.rotation);
				}

				ResetLocalTransform();

				_mechanicsHandler.Execute(deltaTime);
			}
		}

		public virtual void Reset()
		{
		}

		protected virtual void UpdateStats()
		{
		}

		public void SetPlayerNameTexture(UniformTextRenderer.UniformTextTexture nameTexture)
		{
			NameTexture = nameTexture;
		}

		/// <summary>
		/// The call order matters. PlayerData is read from the lineup entry just assigned, and the
		/// body must exist before the texture, skin-tone and hair updates run, because those read
		/// _uniformMaterials and _playerFullLOD, which OnModelChange fills.
		/// </summary>
		public virtual void SetPlayerData(LineupCard.PlayerEntry lineupEntry, UniformInfo uniformInfo, TeamSide teamSide, bool withGlove = false, bool isSubstitution = false )
		{
			bool renderGlove = withGlove;
			TeamSide = teamSide;
			LineupEntry = lineupEntry;
			UniformInfo = uniformInfo;

			UniformTextRenderer.FacialHairInfo Info = new UniformTextRenderer.FacialHairInfo(
				ManagerSingleton<PlayerFactory>.Instance.Get(PlayerData.FacialHairType),
				ManagerSingleton<PlayerFactory>.Instance.Get(PlayerData.HairColor)
				);

			// Releases any earlier name texture before the asynchronous request.
			// OnPlayerNameTextureReady stores the new one and binds it when it arrives.
			NameTexture = null;
			ManagerSingleton<UniformTextRenderer>.Instance.AsyncAcquire(
				lineupEntry.PlayerData,
				uniformInfo,
				Info,
				OnPlayerNameTextureReady
				);

			// A new body model is built only when none exists or a substitution is taking place.
			// Otherwise the existing body and its materials are reused.
			if( !Body || isSubstitution )
				SetBodySize(PlayerData.BodySize);
			SetAttachedItems( isSubstitution );
			
			
			if (UniformInfo.FullBodyTexture != null)
			{
                SetMainBodyTexture(UniformInfo.FullBodyTexture);
			}
			else
			{
				Debug.Log("Main body tex is null for " + gameObject.name);
			}
			
            UpdateHeadSkinTone(Info);
			UpdatePlayerHair();

			// withGlove defaults to false, so the glove is switched on only when the caller asks
			// for it.
			if (renderGlove) 
			{
				UpdateGlove ();
			}
		}

		private void OnPlayerNameTextureReady(UniformTextRenderer.UniformTextTexture texture)
		{
			NameTexture = texture;
			// The texture goes to the _NameTex slot of every uniform material, so the name may
			// show up after the body textures have already been applied.
			SetBodyTexture("_NameTex", NameTexture.Texture);
		}

		/// <summary>
		/// Reading renderer.materials gives per-renderer instances, so every one is registered for
		/// destruction, not just the ones whose name matches.
		/// </summary>
		protected void SetMainTexture(Renderer renderer, string materialName, Texture texture)
		{
			foreach (Material material in renderer.materials)
			{
				_materialsToDestroy[material.GetInstanceID()] = material;

				if (material.name == materialName)
				{
					material.mainTexture = texture;
				}
			}
		}

		protected void UpdateHeadSkinTone(UniformTextRenderer.FacialHairInfo Info)
		{
			// GetComponentsInChildren without includeInactive skips inactive objects, so LODs
			// hidden by an earlier call are not visited again.
			Transform[] AllPlayerLODS = _playerFullLOD.GetComponentsInChildren<Transform>();
			bool Found = false;
			string skinTone = PlayerData.SkinTone.ToString();
			bool toneExists = false;
			for (int i = 0; i < AllPlayerLODS.Length; i++)
			{
				// First pass: checks whether any head LOD exists for the player's tone. If none
				// does, the second pass keeps the Caucasian variant instead.
				if (IsEthnicityLOD(AllPlayerLODS[i]) && AllPlayerLODS[i].name.EndsWith(skinTone))
				{
					toneExists = true;
					break;
				}
			}
			if (!toneExists)
			{
				skinTone = eSkinTone.Caucasian.ToString();
			}
			for (int i = 0; i < AllPlayerLODS.Length; i++)
			{
				//Remember if transform ENDS in the eSKinTone, then it is a LOD head
				if (IsEthnicityLOD(AllPlayerLODS[i]))
				{
					//we want to remove the materials/LODS that don't equal the color we want them to be
					if (!AllPlayerLODS[i].name.EndsWith(skinTone))
					{
						// For a mismatched head, the renderer is disabled, then scheduled for
						// destruction, then the object is deactivated, leaving one visible head
						// variant.
						AllPlayerLODS[i].gameObject.GetComponent<Renderer>().enabled = false;
						Destroy( AllPlayerLODS[i].gameObject.GetComponent<Renderer>());
						AllPlayerLODS[i].gameObject.SetActive(false);
					}
					else
					{
						// The matching head gets the facial-hair decal texture and colour from the
						// FacialHairInfo built in SetPlayerData.
						AllPlayerLODS[i].gameObject.GetComponent<Renderer>().material.SetTexture("_DecalTex", Info.Texture);
						AllPlayerLODS[i].gameObject.GetComponent<Renderer>().material.SetColor("_DecalColor", Info.Color);
						Found = true;
					}
				}
			}
			//Hack for null skin tone. we need to default to decalcaucasian
			if (!Found)
			{
				for (int i = 0; i < AllPlayerLODS.Length; i++)
				{
					if (AllPlayerLODS[i].name.EndsWith(eSkinTone.Caucasian.ToString()))
					{
						AllPlayerLODS[i].gameObject.SetActive(true);
					}
				}
			}
		}

		/// <summary>
		/// Returns true when the transform's name ends with one of the first five eSkinTone names
		/// (values 0 to 4). Such a name suffix is what marks a head LOD.
		/// </summary>
		protected bool IsEthnicityLOD(Transform transform)
		{
			for (int i = 0; i < 5; i++)
			{
				if (transform.name.EndsWith(((eSkinTone)i).ToString()))
				{
					return true;
				}
			}

			return false;
		}

		protected void UpdatePlayerHair()
		{
			// Follows the same keep-one pattern as UpdateHeadSkinTone: every hair LOD whose suffix
			// differs from HairType is stripped and hidden, and the kept one is tinted with the
			// hair colour on its first material.
			Transform[] AllPlayerLODS = _playerFullLOD.GetComponentsInChildren<Transform>();
			for(int i = 0; i < AllPlayerLODS.Length; i++)
			{
				if (IsHairLOD(AllPlayerLODS[i]))
				{
					//we want to remove the materials/LODS that don't equal the color we want them to be
					if (!AllPlayerLODS[i].name.EndsWith(PlayerData.HairType.ToString()))
					{
						AllPlayerLODS[i].gameObject.GetComponent<Renderer>().enabled = false; ;
						Destroy(AllPlayerLODS[i].gameObject.GetComponent<Renderer>());
						AllPlayerLODS[i].gameObject.SetActive(false);
					}
					else
					{
						AllPlayerLODS[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0].color = ManagerSingleton<PlayerFactory>.Instance.Get(PlayerData.HairColor);
					}
				}
			}

        }

		/// <summary>
		/// Returns true when the transform's name ends with one of the first seven eHairType names
		/// (values 0 to 6).
		/// </summary>
		protected bool IsHairLOD(Transform transform)
		{
			for (int i = 0; i < 7; i++)
			{
				if (transform.name.EndsWith(((eHairType)i).ToString()))
				{
					return true;
				}
			}

			return false;
		}

		protected void UpdateGlove()
		{
			// Passes true to include inactive children, because this method switches glove objects
			// on rather than finding visible ones.
			Transform[] AllPlayerLODS = _playerFullLOD.GetComponentsInChildren<Transform>(true);
			// The glove goes on the hand opposite the throwing hand: a right-handed thrower wears
			// GloveL and a left-handed one wears GloveR.
			string gloveSide = RightHanded ? kGloveLeft : kGloveRight;
			// The cast assumes this player is a Fielder.
			bool isCatcher = ((Fielder)this).DefensivePosition == eDefensePosition.ke_Catcher;
			Material catcherMat = null;

			bool sceneRenderSettingsValid = SceneRenderSettings.Instance != null;

			for(int i = 0; i < AllPlayerLODS.Length; i++)
			{
				if( AllPlayerLODS[i].name.EndsWith(gloveSide) )
				{
					AllPlayerLODS[i].gameObject.SetActive(true);

					//If the player is a catcher then we need to swap out the texture on the mitt.
					if( isCatcher )
					{
						// The first matching glove's material instance gets the catcher diffuse
						// and normal map, and later matching gloves share that same material.
						if(catcherMat == null)
						{
							catcherMat = AllPlayerLODS[i].gameObject.GetComponent<SkinnedMeshRenderer>().material;
							catcherMat.mainTexture = ManagerSingleton<PlayerFactory>.Instance.GetCatcherGloveOverrideDiffuse();
							catcherMat.SetTexture("Normalmap", ManagerSingleton<PlayerFactory>.Instance.GetCatcherGloveOverrideNormal());
						}
						else
						{
							AllPlayerLODS[i].gameObject.GetComponent<SkinnedMeshRenderer>().material = catcherMat;
						}

					}

					Color materialColor = AllPlayerLODS[i].gameObject.GetComponent<SkinnedMeshRenderer>().material.color;
					// When the scene settings override equipment, the glove colour is multiplied
					// component-wise by gloveOverride; a white override leaves it unchanged.
					if(sceneRenderSettingsValid && SceneRenderSettings.Instance.overrideParaphanelia)
					{
						materialColor *= SceneRenderSettings.Instance.gloveOverride;

						AllPlayerLODS[i].gameObject.GetComponent<SkinnedMeshRenderer>().material.color = materialColor;
					}
				}
			}
		}

		protected void UpdateHandColors()
		{
			// _Color2 and _Color3 are set on the body materials only, so hair and glove materials
			// keep their own colours.
			if (HasBattingGloves)
			{
				// If we have batting gloves, they should be the right colors, and we'll forget about the skin tone
				SetBodyMaterialColor("_Color2", BattingGloveColor);
                SetBodyMaterialColor("_Color3", Color.black);
			}
			else 
			{
				// Batting gloves for this team are just a mirror of the skin tone, so we can return it if
				// we don't have the item
				SetBodyMaterialColor("_Color2", SkinToneColor); 
				SetBodyMaterialColor("_Color3", SkinToneColor);
			}
		}

		// Supported by subclasses that have has batting gloves
		protected virtual bool HasBattingGloves 
		{
			get { return false; }
			set { }
		}

		protected void SetBodySize(int bodySize)
		{
			// Assigning Body destroys any previous model before the new one is wired up.
			GameObject modelObject = GameObject.Instantiate(ManagerSingleton<PlayerFactory>.Instance.PlayerModel) as GameObject;
			Body = modelObject.transform.gameObject;

			Body.GetComponent<PlayerScale>().ScaleValue = bodySize;

			// OnModelChange runs before the model is parented, so animator, materials and joints
			// are bound to the new model right away.
			OnModelChange(modelObject);

			Utilities.AttachObjectToTarget(modelObject.transform, GetTransform());
			Utilities.CallOnChildren<Renderer>(Body.transform, SetPlayerRenderQueueOnMaterials);
			// Resets the scale after attaching, so the attach step does not leave the model scaled
			// by its parent.
			Body.transform.localScale = Vector3.one;
			AllBodyJointTransforms.Clear();
			Transform[] allTransforms = Body.GetComponentsInChildren<Transform>();
			for (int i = 0; i < allTransforms.Length; ++i)
			{
				// Collects every transform whose name contains "joint" (case-sensitive match), so
				// the list and allBodyJointTransformCount cover the whole skeleton of the new
				// model.
				int jointIndex = (allTransforms[i].gameObject.name).IndexOf("joint");
				if (jointIndex != -1)
				{
					AllBodyJointTransforms.Add(allTransforms[i]);
				}
			}

			allBodyJointTransformCount = AllBodyJointTransforms.Count;
		}

		private void OnModelChange(GameObject newModel)
		{
			// Unsubscribes before the animator is swapped and subscribes again afterwards, so
			// root-motion events are never registered twice.
			UnsubscribeAnimationEvents();

			Animator animator = newModel.GetComponentInChildren<Animator>();

			Mecanim = gameObject.GetComponent<Mecanim>();
			Mecanim.networkEnabled = false;
			Mecanim.Animator = animator;
			Mecanim.runtimeAnimatorController = GetRuntimeAnimationController();

			SubscribeAnimationEvents();

			_renderers = Mecanim.GetComponentsInChildren<Renderer>();
			_bodyMaterials.Clear();
			foreach (Renderer renderer in _renderers)
			{
				Material[] materials = renderer.materials;
				foreach (Material mat in materials)
				{
					// Hair and glove materials are left out of the body and uniform lists, so
					// uniform textures and hand colours never land on them. They are also not
					// added to _materialsToDestroy here.
					if (mat.name.Contains("Hair"))
					{
						continue;
					}

					if (mat.name.Contains("Glove"))
					{
						continue;
					}

					_bodyMaterials.Add(mat);
					_uniformMaterials.Add(mat);
					_materialsToDestroy[mat.GetInstanceID()] = mat;
				}
			}

			// Joint paths are resolved from the animator's transform, not from the model root.
			CacheJoints(animator.transform);
		}

		private void ApplySceneLighting()
		{
		}

		private void CacheJoints(Transform root)
		{
			HeadJoint = FindJoint(root, _kHeadJointPath);

			_leftHandJoint = FindJoint(root, _kLeftHandJointPath);
			_rightHandJoint = FindJoint(root, _kRightHandJointPath);
			_leftFingersJoint = FindJoint(root, _kLeftFingersJointPath);
			_rightFingersJoint = FindJoint(root, _kRightFingersJointPath);
			_leftToeJoint = FindJoint(root, _kLeftToeJointPath);
			_rightToeJoint = FindJoint(root, _kRightToeJointPath);
			_leftWeaponJoint = FindJoint(root, _kLeftWeaponJointPath);
			_rightWeaponJoint = FindJoint(root, _kRightWeaponJointPath);
			_leftThighRollJoint = FindJoint(root, _kLeftThighRollJointPath);
			_rightThighRollJoint = FindJoint(root, _kRightThighRollJointPath);
			_leftForearmRollJoint = FindJoint(root, _kLeftForearmRollJointPath);
			_rightForearmRollJoint = FindJoint(root, _kRightForearmRollJointPath);

			_pelvisJoint = FindJoint(root, _kPelvisJointPath);
			_playerFullLOD = FindJoint(root, _kPlayerFullLODPath);
		}

		private Transform FindJoint(Transform root, string path)
		{
			// Transform.Find returns null when the path does not exist, so any cached joint can be
			// null for a model that lacks it.
			Transform joint = root.Find(path);

			return joint;
		}

		protected void SwapRotations(Transform transformOne, Transform transformTwo)
		{
			// Copies the first rotation into a temporary, then exchanges the two transforms' local
			// rotations.
			Quaternion oldLocalRot = new Quaternion(transformOne.localRotation.x, transformOne.localRotation.y, transformOne.localRotation.z, transformOne.localRotation.w);
			transformOne.localRotation = new Quaternion(transformTwo.localRotation.x, transformTwo.localRotation.y, transformTwo.localRotation.z, transformTwo.localRotation.w);
			transformTwo.localRotation = oldLocalRot;
		}

		protected void ForceWeaponJointPosition(bool rightHander)
		{
			// Only the right weapon joint is checked; the method assumes the left joint exists
			// whenever the right one does.
			if(_rightWeaponJoint == null)
			{
				return;
			}

			Transform throwHand;
			Transform gloveHand;
			Vector3 throwHandPosition;
			Vector3 gloveHandPosition;

			if(rightHander)
			{
				throwHand = _rightWeaponJoint;
				gloveHand = _leftWeaponJoint;
				throwHandPosition = _ballPositionThrowHand[0];
				gloveHandPosition = _ballPositionGloveHand[0];
			}
			else
			{
				throwHand = _leftWeaponJoint;
				gloveHand = _rightWeaponJoint;
				throwHandPosition = _ballPositionThrowHand[1];
				gloveHandPosition = _ballPositionGloveHand[1];
			}

			// Clears both joints' local rotation and places them at the serialized offsets for the
			// current handedness.
			throwHand.localEulerAngles = Vector3.zero;
			throwHand.localPosition = throwHandPosition;
			gloveHand.localEulerAngles = Vector3.zero;
			gloveHand.localPosition = gloveHandPosition;
		}

		protected virtual RuntimeAnimatorController GetRuntimeAnimationController()
		{
			return null;
		}

		private void SetMainBodyTexture(Texture2D texture)
		{
			for (int i = 0; i < _uniformMaterials.Count; ++i)
			{
				_uniformMaterials[i].SetTexture("_UniformTex", texture);
			}
		}

		private void SetBodyTexture(string name, Texture2D texture)
		{
			for (int i = 0; i < _uniformMaterials.Count; ++i)
			{
				_uniformMaterials[i].SetTexture(name, texture);
			}
		}

		private void SetBodyMaterialColor(string name, Color color)
		{
			_bodyMaterials.ForEach(m => m.SetColor(name, color));
		}

		public void SetBattingHandednessAnim(bool right)
		{
			Mecanim.SetBool(OffAnimHelper.RightHandedHash, right);
		}

		public void SetBattingParams(eBattingHeight battingHeight, eBattingStance battingStance)
		{
			Mecanim.SetInt(OffAnimHelper.BattingHeightHash, (int)battingHeight);
			Mecanim.SetInt(OffAnimHelper.BattingStanceHash, (int)battingStance);
		}

		public bool WasBattingRight()
		{
			return Mecanim.GetBool(OffAnimHelper.RightHandedHash);
		}

		private void OnSideCameraChange(bool firstBaseCameraActive, bool thirdBaseCameraActive)
		{
			UpdateVisibility(firstBaseCameraActive, thirdBaseCameraActive);
		}

		protected virtual void UpdateVisibility(bool firstBaseCameraActive, bool thirdBaseCameraActive)
		{
		}

		protected void SetSideCameraRender(bool sideCameraActive, string layer)
		{
			LODGroup lodGroup = Mecanim.GetComponentInChildren<LODGroup>();
			if (sideCameraActive)
			{
				Utilities.SetRenderLayer(transform, layer);
				// ForceLOD with a non-negative index pins that LOD level, and ForceLOD(-1) returns
				// the LODGroup to automatic selection.
				lodGroup.ForceLOD(_lodSideCamera);
			}
			else
			{
				Utilities.SetRenderLayer(transform, "Player");
				lodGroup.ForceLOD(-1);
			}
		}

		private void OnEnableRootMotion(AnimationEvent animEvent)
		{
			// An event int of 1 turns root motion on and any other value turns it off, which
			// controls whether Execute copies the animator's position.
			Mecanim.applyRootMotion = animEvent.intParameter == 1;
		}

		protected void SetPlayerRenderQueueOnMaterials(Renderer renderer)
		{
		}

		protected void SetEquipmentRenderQueueOnMaterials(Renderer renderer)
		{
		}

		protected void SetRenderQueueOnMaterials(Renderer renderer, int renderqueue)
		{
			// This writes to sharedMaterials, so the render queue changes for every renderer that
			// uses the same material asset.
			foreach (Material material in renderer.sharedMaterials)
			{
				material.renderQueue = renderqueue;
			}
		}

		protected void SetShaderOnBodyMaterials(Shader shader)
		{
		}

		protected override void SubscribeAnimationEvents()
		{
			base.SubscribeAnimationEvents();

			AnimationEventDispatcher.OnEnableRootMotionAnimEvent += OnEnableRootMotion;
		}

		protected override void UnsubscribeAnimationEvents()
		{
			base.UnsubscribeAnimationEvents();

			// The null check lets this run from Dispose and OnModelChange even when no dispatcher
			// is present.
			if(null != AnimationEventDispatcher)
			{
				AnimationEventDispatcher.OnEnableRootMotionAnimEvent -= OnEnableRootMotion;
			}
		}

		public override void FaceDirection_XZ(Vector3 av3_Direction)
		{
			// Turning the player directly cancels an active move-to mechanic, which would
			// otherwise keep steering the orientation on its next Execute.
			if (MechanicsHandler.GetMechanicMoveToPositionAndOrientation().IsActivate())
			{
				MechanicsHandler.GetMechanicMoveToPositionAndOrientation().Activate(false);
			}

			base.FaceDirection_XZ(av3_Direction);
		}

		public override void SerializeNetworkView(BinaryWriter writer)
		{
			base.SerializeNetworkView(writer);
			SerializeUtilities.SerializeCompressedVector3(writer, GetPosition(), 256);
			short rotYCompressed = FloatCompression.FloatToShort(GetRotation().eulerAngles.y, 360);
			writer.Write(rotYCompressed);
			writer.Write(FloatCompression.FloatToByte(Mecanim.GetFloat(CommonAnimHelper.RunSpeedHash), 1));
		}

		public override void DeserializeNetworkView(BinaryReader reader, int number)
		{
			base.DeserializeNetworkView(reader, number);
			DeserializeNetworkView(this, reader);
		}

		public static void FlushPlayerStreamData(BinaryReader reader)
		{
			FlushStreamData(reader);
		}

		private static void DeserializeNetworkView(Player player, BinaryReader reader)
		{
			// The reads happen before the null check, so the stream advances by the same amount
			// whether or not a player receives the values.
			Vector3 position = SerializeUtilities.DeserializeCompressedVector3(reader, 256);
			short compressedRot = reader.ReadInt16();
			float rot = FloatCompression.ShortToFloat(compressedRot, 360);
			sbyte compressedBlend = reader.ReadSByte();
			float blend = FloatCompression.ByteToFloat(compressedBlend, 1);
			if (player != null)
			{
				player._syncLatestPosition = position;
				player._syncLatestRotation = Quaternion.AngleAxis(rot, Vector3.up);
				Vector3 delta = position - player.GetPosition();
				// 2.25 is 1.5 squared. A packet more than 1.5 units from the current position
				// snaps the player by making both endpoints the new pose, for example a 2-unit
				// jump (4 > 2.25).
				float warpDistanceSqrStandard = 2.25f;
				if (delta.sqrMagnitude > warpDistanceSqrStandard)
				{
					player._syncPreviousPosition = player._syncLatestPosition;
					player._syncPreviousRotation = player._syncLatestRotation;
				}
				else
				{
					// For smaller moves, interpolation starts from where the player is now, so the
					// blend is continuous, for example a 1-unit move (1 < 2.25).
					player._syncPreviousPosition = player.GetPosition();
					player._syncPreviousRotation = player.GetRotation();
				}
				player._syncTime = 0f;

				// The run-speed blend is applied to the animator as it arrives, while position and
				// rotation are blended over the following Execute calls.
				player.Mecanim.SetFloat(CommonAnimHelper.RunSpeedHash, blend, true);
			}
		}
	}
}
