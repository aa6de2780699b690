/*
 * A singleton debug helper that exposes rendering and performance switches to the in-game debug
 * menu: quality level, FPS label, vsync, half resolution, crowd visibility, the player camera
 * layer and light shadows. Init captures the current quality, the main camera, the crowd objects
 * and the field logos, and InitializeAttributes reads the vsync state and finds the FPS label.
 * OnSceneRenderSettingsReady repeats that read once the scene render settings exist. Each
 * DebugMenuInvoke method flips one boolean field and applies it straight to Unity objects or
 * global settings, so the inspected fields mirror the last toggle rather than being polled.
 */
using GameFramework.debug;
using Game.debug;

using UnityEngine;

namespace Game.debug
{
	public class MetricsManager : ManagerSingleton<MetricsManager>
	{	
		/// <summary>
		/// These fields are marked DebugMenuInspect with a label and category, and each mirrors
		/// state that the matching toggle below changes.
		/// </summary>
		[DebugMenuInspect("QualityLevel", "No Category")]
		private QualityManager.eQuality quality;
		[DebugMenuInspect("Crowd", "No Category")]
		private bool crowdShown = true;
		[DebugMenuInspect("Player Layer", "No Category")]
		private bool playerShown = true;
		[DebugMenuInspect("Shadows", "No Category")]
		private bool shadows = true;
		[DebugMenuInspect("vsync", "No Category")]
		private bool vsync = true;

		private bool renderCullShown = true;
		private bool fpsCounterShown = true;

		private float updateRate = 4.0f;
		private float displayRate = 1.0f;
		private bool halfRes;

		private int currentQualityLevel;
		
		private uint frameCount;
		private float dt;
		private float fps;
		
		private Camera mainCam;
		private GameObject[] renderCull;
		private GameObject[] crowd;
		private GameObject[] hair;
		private GameObject[] players;
		private FieldLogos fieldLogo;
		private GameObject fpsCounter;
		private MemoryDebug memMan;

		/// <summary>
		/// The body is empty, so every MetricsLog call in this class discards its message.
		/// </summary>
		private static void MetricsLog(string s)
		{
		}
		
		protected override void Init()
		{
			MetricsLog("[*] MetricsManager::Init");
			quality = QualityManager.GetCurrentQuality();
			
			InitializeAttributes();
			
			currentQualityLevel = (int)QualityManager.currentQualityLevel;
			mainCam = Camera.main;
			// The crowd array is captured once here, so toggleCrowd affects only objects tagged
			// Crowd that existed when Init ran.
			crowd = GameObject.FindGameObjectsWithTag("Crowd");
			fieldLogo	= FindObjectOfType(typeof(FieldLogos)) as FieldLogos;
			
			memMan = null;
		}
		
		private void InitializeAttributes()
		{
			// Any vSyncCount above zero counts as on.
			vsync 		= (QualitySettings.vSyncCount > 0);
			fpsCounter 	= GameObject.Find("Hudfps");
		}

		private void OnDestroy()
		{
		}

		private void OnSceneRenderSettingsReady()
		{
			MetricsLog("[*] MetricsManager.OnSceneRenderSettingsReady()");
			
			// attributes were set before the renderSettings for the scene were set.
			// re-set them now
			InitializeAttributes();
			
			
			if (SceneRenderSettings.Instance != null)
			{
				// Unsubscribing after the first call keeps later readiness events from running
				// this handler again; this is skipped when no SceneRenderSettings instance exists.
				SceneRenderSettings.Instance.OnSceneRenderSettingsReady -= OnSceneRenderSettingsReady;
			}
		}

		// DEBUG METHODS
		#region Debug Methods

		[DebugMenuInvoke("Toggle Quality Level")]
		private void ToggleQuality()
		{
			quality = (quality == QualityManager.eQuality.High) ? QualityManager.eQuality.Normal : QualityManager.eQuality.High;
			// Normal maps to Unity quality index 0 and High to index 1, whatever
			// QualityManager.currentQualityLevel holds.
			int qLevel = (quality == QualityManager.eQuality.High) ? 1 : 0;
			QualitySettings.SetQualityLevel(qLevel);
		}

		[DebugMenuInvoke("Toggle FPS counter")]
		private void ToggleCounter()
		{
			// toggle the visibility of the counter game object
			fpsCounter.GetComponent<UILabel>().enabled = !((UILabel)(fpsCounter.GetComponent<UILabel>())).enabled;
			// Reading the state back from the label keeps fpsCounterShown equal to what is
			// rendered.
			fpsCounterShown = ((UILabel)(fpsCounter.GetComponent<UILabel>())).enabled;
		}

		[DebugMenuInvoke("Toggle vSync")]
		private void ToggleVsync()
		{
			// Any count above zero becomes 0 and 0 becomes 1, so a starting value of 2 toggles off
			// and then comes back as 1.
			QualitySettings.vSyncCount = (QualitySettings.vSyncCount > 0) ? 0 : 1;
			vsync = (QualitySettings.vSyncCount > 0);
		}

		[DebugMenuInvoke("Toggle Resolution")]
		public void toggleRes()
		{
			int horz = Screen.width;
			int vert = Screen.height;

			// The first call halves and the next doubles, e.g. 1920x1080 to 960x540 and back;
			// integer division means an odd size such as 1081 comes back as 1080.
			vert = (halfRes) ? vert * 2 : vert / 2;
			horz = (halfRes) ? horz * 2 : horz / 2;

			halfRes = !halfRes;
			Screen.SetResolution(horz, vert, true);

			MetricsLog("[*] MetricsManager.toggleRes() ::: targetRes( x: " + vert + ", y: " + horz + " )");
		}

		[DebugMenuInvoke("Toggle Crowd")]
		public void toggleCrowd()
		{
			crowdShown = !crowdShown;

			// toggle the visibility of the crowd on screen
			foreach (GameObject crowdGO in crowd)
			{
				crowdGO.SetActive(crowdShown);
			}
			
			MetricsLog("[*] MetricsManager.toggleCrowd() ::: crowdShown("+ crowdShown +")");

		}

		[DebugMenuInvoke("Toggle Player layer")]
		public void togglePlayers()
		{
			// flip the culling mask
			Camera[] cameras	= CameraManager.Instance.GetAllCameras();

			if (playerShown)
			{
				// remove the player layer from the mask
				foreach (Camera cam in cameras)				
				{
					// Masking the layer index with 31 keeps the shift within the 32 bits of
					// cullingMask; clearing or setting the bit twice on a camera leaves it
					// unchanged.
					cam.cullingMask &= ~( 1 << (LayerMask.NameToLayer("Player") & 31));
				}
			}
			else
			{
				// renable the player layer to the mask 
				foreach (Camera cam in cameras)				
				{
					cam.cullingMask |= ( 1 << (LayerMask.NameToLayer("Player") & 31));
				}
			}

			playerShown = !playerShown;
			MetricsLog("[*] MetricsManager.togglePlayers() ::: playerShown(" + playerShown + ")");
		}


		[DebugMenuInvoke("Toggle Shadows")]
		private void ToggleShadows()
		{
			// toggle the flag
			shadows = !shadows;
			
			// get the lights
			Light[] lightAry = FindObjectsOfType(typeof(Light)) as Light[];

			// shadows setting depends on quality managers
			LightShadows targetShadowVal;
			{
				LightShadows onVal;
				// Shadows that are turned back on use Soft above quality level 0 and Hard at level
				// 0, and every light found at call time gets the same value.
				onVal 				= ((int)QualityManager.currentQualityLevel > 0) ? LightShadows.Soft : LightShadows.Hard;
				targetShadowVal 	= (shadows) ?  onVal : LightShadows.None;
			}

			// set shadows
			foreach (Light light in lightAry)
			{
				light.shadows = targetShadowVal;
			}

		}

		#endregion // Debug Methods

	}
}
