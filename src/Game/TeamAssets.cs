using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class SingleTeamAssets
	{
		[SerializeField]
		private eTeam						_team;
		[SerializeField]
		private GameObject					_logo3d;
		[SerializeField]
		private Texture2D					_bigLogo2d;

		public eTeam						Team			{ get { return _team; } }
		public GameObject					Logo3D			{ get { return _logo3d; } }
		public Texture2D					BigLogo2d		{ get { return _bigLogo2d; } }
	}

	/// <summary>
	/// There only should be one of these per game -- part of a singleton object. Contains tool friendly list of Uniforms(sprites for head and feet, and textures for full body)
	/// </summary>
	public class TeamAssets : ManagerSingleton<TeamAssets>
	{
		#region Paths and Filenames
		public const string					kBasePlayerPictureDirectory = "PlayerHeads";
		public const string					kPlayerPictureDirectory = kBasePlayerPictureDirectory + "/Portraits";
		public static string				kBackEndTeamAssetFile = "TeamSpecific/Mobile/BackEnd/TeamAssets";
		public static string				kFrontEndTeamAssetFile = "TeamSpecific/Mobile/FrontEnd/TeamAssets";
		public const string					kUpdatedPlayerHeadsDirectory = "Assets/UI/Textures/UpdatedPlayerHeads";

		private const string				_kImageNotFound = "ImageNotFound";
		private const string				_kTextureExtension = ".png";
		#endregion Paths and Filenames

		/// <summary>
		/// Static so that DeleteTeamAssets clears only once per instance; SetNewInstance resets it.
		/// </summary>
		protected static bool				_cleared;

		[SerializeField]
		private Texture2D					_fallBackUniform;
		[SerializeField]
		private TeamAssets					_teamDataPrefab;
		[SerializeField]
		private List<SingleTeamAssets>		_teams;
		[SerializeField]
		private List<UniformAsset>			_uniformList;

		private Dictionary<eUniform, UniformAsset> _uniforms;

		public List<SingleTeamAssets>		Teams				{ get { return _teams; } }

		public List<UniformAsset>			UniformList			{ get { return _uniformList; } set { _uniformList = value; } }
		public Dictionary<eUniform, UniformAsset> Uniforms		{ get { return _uniforms; } }

		#region Statics

		private static string GetPlayerPicturePath(int playerId, eRosterType rosterType, bool includeExtension, string dir)
		{
			// The roster type is not used, so every roster shares the same path, e.g.
			// "PlayerHeads/Portraits/123".
			string fileName = string.Format("{0}/{1}", dir, playerId.ToString());

			if (includeExtension)
			{
				fileName += _kTextureExtension;
			}

			return fileName;
		}
		public static string				GetPlayerPicturePath(int playerId, eRosterType rosterType, bool includeExtension)	{ return GetPlayerPicturePath(playerId, rosterType, includeExtension, kPlayerPictureDirectory); }
		public static string				GetUpdatedPlayerPicturePath(int playerId, eRosterType rosterType, bool includeExtension) { return GetPlayerPicturePath(playerId, rosterType, includeExtension, kUpdatedPlayerHeadsDirectory); }
		private static string				GetPlayerPictureImageNotFound(bool includeExtension)
		{
			string fileName = string.Format("{0}/{1}", kBasePlayerPictureDirectory, _kImageNotFound);

			if (includeExtension)
			{
				fileName += _kTextureExtension;
			}

			return fileName;
		}

		/// <summary>
		/// Determine if a player picture is the updated version (which wasn't loaded from resources).
		/// Tool's player heads are the resources-loaded version, with no paths containing the "UpdatedPlayerHeads" directory name.
		/// </summary>
		/// <param name="path"></param>
		/// <returns>True only if path contains "Assets/UI/Textures/UpdatedPlayerHeads" directory name</returns>
		public static bool					IsUpdatedPlayerPicture(string path) { return path.Contains(kUpdatedPlayerHeadsDirectory); }
		#endregion Statics

		#region Unity backs

		protected override void				Awake()
		{
			base.Awake();

			DontDestroyOnLoad(gameObject);

			// Add throws on a duplicate eUniform, so each uniform may appear only once in the
			// list.
			_uniforms = new Dictionary<eUniform, UniformAsset>();
			foreach (var uni in _uniformList)
			{
				_uniforms.Add(uni.Uniform, uni);
			}
		}
		
		protected override void				Init()
		{
			Validate();
		}

		protected override void DoDestroy()
		{
			DeleteTeamAssets();
			base.DoDestroy();
		}
		#endregion Unity backs

		#region Parsing
		
		private void						Validate()
		{
			for (eTeam e = eTeam.Arizona; (int)e < 32; ++e)
			{
			}
		}

		#endregion Parsing

		#region Resources.Get
		/// <summary>
		/// Return the player picture for the given id
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		private Texture2D					GetPlayerPictureFromResources(int id, eRosterType rosterType)
		{
			string filePath = GetPlayerPicturePath(id, rosterType, false);

			Texture2D tex = Resources.Load<Texture2D>(filePath);

			// Falls back to the shared image-not-found texture, which may itself load as null.
			if (tex == null)
			{
				string errorPath = GetPlayerPictureImageNotFound(false);
				tex = Resources.Load<Texture2D>(errorPath);
			}
			
			return tex;
		}

		/// <summary>
		/// Return the player picture for the given id
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public Texture2D					GetPlayerPicture(int id, eRosterType rosterType)
		{
			Texture2D tex;
			UnityEngine.Object obj;

			// the updated heads are always looked up with the current rosterType
			string playerPicturePath = GetUpdatedPlayerPicturePath(id, eRosterType.Current, false);

			// first try the updated heads, then try the default
			if (ManagerSingleton<ResourceStreamer>.Instance.TryGetAsset(playerPicturePath, out obj))
			{
				// A non-texture asset at this path gives null instead of falling back.
				tex = obj as Texture2D;
			}
			else
			{
				tex = GetPlayerPictureFromResources(id, rosterType);
			}

			return tex;
		}
			#endregion Resources.Get

		/// <summary>
		/// This should be called when returning to FE or starting a new game, to avoid calling .Clear()
		/// </summary>
		public static void		 DeleteTeamAssets()
		{
			TeamAssets ta = (TeamAssets)FindObjectOfType(typeof(TeamAssets));

			// The _cleared guard stops a repeated call from clearing lists a second time.
			if (ta != null && !_cleared)
			{
				ta.ClearLists();
				_cleared = true;
			}
		}
		/// <summary>
		/// This should be called when unloading, to prevent some memories from being leaked
		/// </summary>
		public void ClearLists()
		{
			for (int i = 0; i < _teams.Count; ++i)
			{
				_teams[i] = null;
			}
			_teams.Clear();

			for (int i = 0; i < Teams.Count; ++i)
			{
				Teams[i] = null;
			}
			Teams.Clear();

			foreach (eUniform u in Uniforms.Keys.ToList())
			{
				Uniforms[u] = null;
			}
			Uniforms.Clear();

			foreach (eUniform u in _uniforms.Keys.ToList())
			{
				_uniforms[u] = null;
			}
			_uniforms.Clear();

			for (int i = 0; i < _uniformList.Count; ++i)
			{
				_uniformList[i] = null;
			}
			_uniformList.Clear();

			// Runs after references are dropped so the released textures can be unloaded.
			Resources.UnloadUnusedAssets();
		}

        /// <summary>
        /// This should be called when the game is unloading, to prevent some memory leaks
        /// </summary>
        public void ClearSelectLists(eTeam home, eTeam away)
        {
            for (int i = 0; i < _teams.Count; ++i)
            {
                _teams[i] = null;
            }
            _teams.Clear();

            for (int i = 0; i < Teams.Count; ++i)
            {
                Teams[i] = null;
            }
            Teams.Clear();

            foreach (eUniform u in Uniforms.Keys.ToList())
            {
                Uniforms[u] = null;
            }
            Uniforms.Clear();

            foreach (eUniform u in _uniforms.Keys.ToList())
            {
                _uniforms[u] = null;
            }
            _uniforms.Clear();

            for (int i = 0; i < _uniformList.Count; ++i)
            {
                _uniformList[i] = null;
            }
            _uniformList.Clear();

            Resources.UnloadUnusedAssets();
        }

		/// <summary>
		/// This should only be called once on boot, as is DontDestroyOnLoad, but now if re-called will set the singleton to the new instance, without re-parsing
		/// </summary>
		public static void CreateTeamAssets(string name)
		{
			TeamAssets ta = (TeamAssets)FindObjectOfType(typeof(TeamAssets));
			
				// The prefab must exist at name under Resources, otherwise Instantiate fails.
				GameObject prefab = Resources.Load(name) as GameObject;
				GameObject instance = Instantiate<GameObject>(prefab);
				DontDestroyOnLoad(instance);
			
			// The new instance is registered before the old object is destroyed, so the singleton
			// always points at a live instance.
			SetNewInstance(instance);

			if (ta != null)
			{
				DestroyImmediate(ta.gameObject);
			}
		}

        /// <summary>
        /// This should only be called once on boot, as is DontDestroyOnLoad, but now if re-called will set the singleton to the new instance, without re-parsing
        /// </summary>
        public static void CreateTeamAssets(string name, string homeTeam, string awayTeam)
        {
            TeamAssets ta = (TeamAssets)FindObjectOfType(typeof(TeamAssets));

            GameObject prefab = Resources.Load(name) as GameObject;
            GameObject instance = Instantiate<GameObject>(prefab);

            TeamAssets teamAssets = instance.GetComponent<TeamAssets>();
            foreach (UniformAsset uniform in teamAssets._uniformList)
            {
                // Uniforms whose enum name contains neither team string lose their body texture to
                // save memory; the match is by substring.
                if(!uniform.Uniform.ToString().Contains(homeTeam) && !uniform.Uniform.ToString().Contains(awayTeam))
                {
                    uniform.FullBody = null;
                }
            }

            DontDestroyOnLoad(instance);

            SetNewInstance(instance);

            if (ta != null)
            {
                DestroyImmediate(ta.gameObject);
            }
        }

        public static void SetNewInstance(GameObject go)
		{
			_instance = go.GetComponent<TeamAssets>();
			// Resets the guard so the new instance can be cleared again.
			_cleared = false;
		}
	}
}
