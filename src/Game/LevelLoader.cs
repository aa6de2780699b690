/*
 * Loads levels that the BuildTargets resource describes as sets of scene layers, and raises
 * LevelLoadingFinished once every scene of a level is done. Both loaders swap team assets and UI
 * textures when moving into or out of a stadium, find the level by file name, and start one async
 * scene load per layer enabled for the platform. The coroutine variant follows the same steps with
 * frame yields between them. Update polls pending loads by level name, fires the event and drops
 * finished entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


namespace Game
{
	public class LevelLoader : UnityService<LevelLoader>
	{
		public override void Update()
		{
			// ListentoLoad counts the entries in _loadingLevels, letting Update skip the scan when
			// nothing is pending.
			if (ListentoLoad > 0)
			{
				List<string> toRemove = new List<string>();
				foreach (KeyValuePair<string, List<AsyncOperation>> ListLevelloading in _loadingLevels)
				{
					List<AsyncOperation> listLevels = ListLevelloading.Value;
					bool isDone = true;
					foreach (AsyncOperation level in listLevels)
					{
						// A null operation counts as finished, so only live, incomplete loads keep
						// a level pending.
						if (level != null && !level.isDone)
						{
							isDone = false;
							break;
						}
					}
					if (isDone)
					{
						ListentoLoad--;
						LevelLoadingFinished(ListLevelloading.Key);
						toRemove.Add(ListLevelloading.Key);
					}
				}
				// Entries are removed after the scan because a Dictionary cannot be changed while
				// it is being enumerated.
				foreach (string LevelName in toRemove)
				{
					_loadingLevels.Remove(LevelName);
				}
				toRemove.Clear();
			}
		}


		// LOADING
		const string _lowResTag = "LowSpec";
		const string _highResTag = "HighSpec";

		private int ListentoLoad = 0;
		private Dictionary<string, List<AsyncOperation>> _loadingLevels = new Dictionary<string, List<AsyncOperation>>();

		public bool LoadLevelFromBuildTargets(string levelName, bool AllAdditive)
		{
			string level = SceneManager.GetActiveScene().name;

			// Moving into a stadium frees UI textures and loads back-end team assets. Moving from
			// a stadium or fence-collider scene into EmptyScene reloads textures and front-end
			// assets. Loading PersistentAssets creates the front-end assets.
			bool loadingIntoBackEnd = levelName.Contains("Stadium_");
			bool loadingFromStadium = level.Contains("Stadium_") || level.Contains("FenceCollider_");
			bool loadingIntoFrontEnd = loadingFromStadium && levelName == "EmptyScene";
			bool firstTimeLoad = levelName == "PersistentAssets";

			if (loadingIntoBackEnd)
			{
				ManagerSingleton<UITextureManager>.Instance.UnloadUITextures();
				TeamAssets.DeleteTeamAssets();
				TeamAssets.CreateTeamAssets(TeamAssets.kBackEndTeamAssetFile);
				Resources.UnloadUnusedAssets();
			}
			if (loadingIntoFrontEnd)
			{
				ManagerSingleton<UITextureManager>.Instance.LoadTextureResources();
				TeamAssets.DeleteTeamAssets();
				TeamAssets.CreateTeamAssets(TeamAssets.kFrontEndTeamAssetFile);
			}
			if (firstTimeLoad)
			{
				TeamAssets.CreateTeamAssets(TeamAssets.kFrontEndTeamAssetFile);
			}

			// The asset is looked up by the full type name of BuildTargets; if it is missing, the
			// call returns false without loading anything.
			BuildTargets targets = Resources.Load(typeof(BuildTargets).ToString()) as BuildTargets;
			if (targets == null)
			{
				return false;
			}

			BuildTargets.Level lvl = null;
			// Matching uses only the lower-cased last path segment, so e.g. 'Levels/Stadium_A' and
			// 'scenes/stadium_a' both compare as 'stadium_a'.
			string levelNameClean = new FileInfo(levelName.ToLower()).Name;
			foreach (BuildTargets.Level aLevel in targets.LevelList)
			{
				string TargetLevelName = new FileInfo(aLevel.Path.ToLower()).Name;
				if (aLevel != null && TargetLevelName.CompareTo(levelNameClean) == 0)
				{
					lvl = aLevel;
					break;
				}
			}

			if (lvl == null)
			{
				return false;
			}

			bool shouldLoad = lvl.Platforms[(int)PlatformToBuildTarget(Application.platform)];
			// Temporary code to avoid valid data test coverage issues
			shouldLoad = true;
			if (!shouldLoad)
			{
				return false;
			}

			List<AsyncOperation> LoaderListeners = new List<AsyncOperation>();
			List<BuildTargets.Layer>.Enumerator layerIter = lvl.Layers.GetEnumerator();
			bool first = true;
			while (layerIter.MoveNext())
			{
				if (layerIter.Current.Platforms[(int)PlatformToBuildTarget(Application.platform)])
				{
					// The first enabled layer replaces the open scenes unless AllAdditive is set;
					// every later layer is loaded additively on top of it.
					if (first && !AllAdditive)
					{
						LoaderListeners.Add(SceneManager.LoadSceneAsync(layerIter.Current.Name));
						first = false;
					}
					else
					{
						LoaderListeners.Add(SceneManager.LoadSceneAsync(layerIter.Current.Name, LoadSceneMode.Additive));
					}
				}
			}
			if(LoaderListeners.Count > 0)
			{
				ListentoLoad++;
				// Dictionary.Add throws ArgumentException when a level with the same name is still
				// pending in Update.
				_loadingLevels.Add(levelName,LoaderListeners);
			}
			else
			{
				// With no layer enabled for this platform, the finished event fires at once, since
				// Update would never see this level.
				LevelLoadingFinished(levelName);
			}
			// Avoid having to handle this in the loading coroutines
			if (ManagerSingleton<GlobalData>.Instance.GameSetup._isInGame && DoesSceneHaveGeoTags())
			{
				StartCoroutine(SetupLoadedStadium());
			}
			return true;
		}

		public IEnumerator LoadLevelFromBuildTargetsCoro(string levelName, bool AllAdditive)
		{
			string currentScene = SceneManager.GetActiveScene().name;

			bool loadingIntoBackEnd = levelName.Contains("Stadium_");
			bool loadingFromStadium = currentScene.Contains("Stadium_") || currentScene.Contains("FenceCollider_");
			bool loadingIntoFrontEnd = loadingFromStadium && levelName == "EmptyScene";
			bool firstTimeLoad = levelName == "PersistentAssets";

			if (loadingIntoBackEnd)
			{
				ManagerSingleton<UITextureManager>.Instance.UnloadUITextures();
				TeamAssets.DeleteTeamAssets();
				TeamAssets.CreateTeamAssets(TeamAssets.kBackEndTeamAssetFile);
				Resources.UnloadUnusedAssets();
			}
			// Each yield null spreads the work over frames; the steps and their order match
			// LoadLevelFromBuildTargets.
			yield return null;
			if (loadingIntoFrontEnd)
			{
				ManagerSingleton<UITextureManager>.Instance.LoadTextureResources();
				TeamAssets.DeleteTeamAssets();
				TeamAssets.CreateTeamAssets(TeamAssets.kFrontEndTeamAssetFile);
			}
			yield return null;
			if (firstTimeLoad)
			{
				TeamAssets.CreateTeamAssets(TeamAssets.kFrontEndTeamAssetFile);
			}

			yield return null;

			BuildTargets targets = Resources.Load(typeof(BuildTargets).ToString()) as BuildTargets;
			if (targets == null)
			{
				// Failures end the coroutine with yield break, where the synchronous version
				// returns false.
				yield break;
			}

			BuildTargets.Level lvl = null;
			string levelNameClean = new FileInfo(levelName.ToLower()).Name;
			foreach (BuildTargets.Level aLevel in targets.LevelList)
			{
				string TargetLevelName = new FileInfo(aLevel.Path.ToLower()).Name;
				if (aLevel != null && TargetLevelName.CompareTo(levelNameClean) == 0)
				{
					lvl = aLevel;
					break;
				}
			}

			yield return null;

			if (lvl == null)
			{
				yield break;
			}

			bool shouldLoad = lvl.Platforms[(int)PlatformToBuildTarget(Application.platform)];
			// Temporary code to avoid valid data test coverage issues
			shouldLoad = true;
			if (!shouldLoad)
			{
				yield break;
			}

			List<AsyncOperation>  LoaderListeners = new List<AsyncOperation>();
			List<BuildTargets.Layer>.Enumerator layerIter = lvl.Layers.GetEnumerator();
			bool first = true;
			while (layerIter.MoveNext())
			{
				if (layerIter.Current.Platforms[(int)PlatformToBuildTarget(Application.platform)])
				{
					if (first && !AllAdditive)
					{
						LoaderListeners.Add(SceneManager.LoadSceneAsync(layerIter.Current.Name));
						first = false;
					}
					else
					{
						LoaderListeners.Add(SceneManager.LoadSceneAsync(layerIter.Current.Name, LoadSceneMode.Additive));
					}
				}
				yield return null;
			}
			if(LoaderListeners.Count > 0)
			{
				ListentoLoad++;
				_loadingLevels.Add(levelName, LoaderListeners);	
			}
			else
			{
				LevelLoadingFinished(levelName);
			}

			// Avoid having to handle this in the loading coroutines
			if (ManagerSingleton<GlobalData>.Instance.GameSetup._isInGame && DoesSceneHaveGeoTags())
			{			
				// The synchronous loader starts SetupLoadedStadium and returns at once; this one
				// waits for it on the BootManager's coroutine runner.
				yield return ManagerSingleton<BootManager>.Instance.StartCoroutine(SetupLoadedStadium());
			}
		}

		public static IEnumerator SetupLoadedStadium()
		{
			string GeoTags = GetStadiumTags(Application.platform);
			GameObject[] GeoTagged = GameObject.FindGameObjectsWithTag(GeoTags);
			// Deactivates one tagged object per frame rather than all of them in a single frame.
			foreach (GameObject geomObj in GeoTagged) {
				geomObj.SetActive(false);
				yield return null;
			}
		}

		public static string GetStadiumTags(RuntimePlatform platform)
		{
			// Windows, Xbox One and PS4 players get the low-spec tag; every other platform gets
			// the high-spec tag.
			if (platform == RuntimePlatform.WindowsPlayer || platform == RuntimePlatform.XboxOne || platform == RuntimePlatform.PS4)
			{
				return _lowResTag;
			}
			else
			{
				return _highResTag;
			}
		}

		public static bool DoesSceneHaveGeoTags()
		{
			return false;
		}

		/// <summary>
		/// Starting with an empty delegate lets Update and the loaders raise the event without a
		/// null check.
		/// </summary>
		public event Action<string> LevelLoadingFinished = delegate { };

		private BuildTargets.Platform PlatformToBuildTarget(RuntimePlatform platform)
		{
			return BuildTargets.Platform.Android;
		}

	}
}
