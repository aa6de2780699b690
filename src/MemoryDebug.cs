/*
 * Debug overlay that samples memory and frame statistics into a UILabel and manages memory on
 * timers. When memoryAnalysis is on, Update takes a snapshot at most every throttleStep seconds:
 * CollectData fills dataCollector from the GC, the Profiler and object searches, AnalyzeDataPacket
 * compares it with previousDataCollector, and ParseDebugData builds labelData for UpdateLabel.
 * When periodicManagement is on, Update also calls ClearMem every clearStep seconds to unload
 * unused assets and run a collection. MemoryMan holds up to five int arrays of memStep MB each and
 * drops them all on request. The static settings are shared by every instance and are changed
 * through public methods such as ShowDeepMetrics and SetPeriodicManagement.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class MemoryDebug : MonoBehaviour
{
	// singleton instance
	public static MemoryDebug Instance;

	public UILabel debugUI;

	public static string logfile;

	// constants //

	// bytes to mb
	private static int BYTES_TO_MB = 1048576;

    /// <summary>
    /// Size in MB of each block MemoryMan allocates; MemoryMan computes the byte size as an int, so
    /// values from 2048 up no longer fit (2048 × 1048576 = 2^31).
    /// </summary>
    public static int memStep = 500;

    /// <summary>
    /// Seconds between snapshots; clearStep is the seconds between automatic ClearMem calls. Both
    /// are measured with Time.realtimeSinceStartup, so they keep counting while the game's time
    /// scale is changed or paused.
    /// </summary>
    public static float throttleStep = 10;

    public static float clearStep = 60;

    /// <summary>
    /// Milliseconds, because frameTime is stored as Time.deltaTime * 1000.
    /// </summary>
    public static float frameDeltaThreshold = 10;

    /// <summary>
    /// Left at 0, so a rise of even one byte in GC memory between snapshots is flagged as a change.
    /// </summary>
    public static float memUsageDeltaThreshold;

    public static bool memoryAnalysis;

    public static bool periodicManagement = true;

    public static bool showAnalysisOutput;
    /// <summary>
    /// Logs through SceneRenderSettings.RenderLog only when showAnalysisOutput is set; called with
    /// no argument it logs "+".
    /// </summary>
    public static void SLOG(string s = "+")
    {
        if (showAnalysisOutput)
        {
            SceneRenderSettings.RenderLog(s, loglevel.error, 2, "[!]");
        }
    }

	// timers (on for profile only atm)
	private bool throttle;
	/// <summary>
	/// throttle and clear are true only in the frame their timer fired; the next Update resets them
	/// and restarts that timer.
	/// </summary>
	private bool clear;
	// set in seconds
	private float throttleTime;
	private float clearTime;
	// timestamp
	private float birthTime;

	/// <summary>
	/// Text shown on debugUI, using [RRGGBB] colour markers closed by [-].
	/// </summary>
	private string labelData = string.Empty;


	// logged data is pooled from each update into a packet
	// which is stored in the dataCollector
	private DebugDataPacket dataCollector;

	private DebugDataPacket touchStoneCollector;
	
	// packets are for logic only
	private DebugDataPacket previousDataCollector;

	public Dictionary<System.Type, bool> trackedTypes;


	// the mem blocks allocation sizes
	int[] memBlock0, memBlock1, memBlock2, memBlock3, memBlock4;


	private void Awake()
	{
        SLOG();
        // set memoryAnalysis to false because we use the menu option to disable it now.
        memoryAnalysis = false;

        // Disabling here means Update never runs until something enables the component again;
        // the setup block below uses the state the component started with.
        bool wasEnabled = enabled;
        enabled = false;

		// Called with memoryAnalysis just set false, so the debug panel always starts hidden.
		ShowDeepMetricsOutput(memoryAnalysis);

        if (wasEnabled)
        {
            // singleton init
            if (Instance == null)
            {
                // Only the first instance whose Awake runs while enabled becomes Instance; later
                // ones leave it unchanged.
                Instance = this;
            }
            // profiler log file
            UnityEngine.Profiler.logFile = logfile;

			logfile = Application.persistentDataPath + "/" + "profilerLog.txt";

			// Set init timestamps
			birthTime = Time.realtimeSinceStartup;
			// Starting both timers at birthTime means the first snapshot and the first automatic
			// ClearMem come at least throttleStep and clearStep seconds after Awake.
			clearTime = throttleTime = birthTime;

            // prevent from destruction
            DontDestroyOnLoad(this);
        }
	}

	void Start()
    {
        SLOG();
	}

	private void BuildTrackedTypes()
	{
		// track the only resources that makes 'sense'
		trackedTypes.Add( typeof( GameObject ) , false );
		trackedTypes.Add( typeof( Material ) , false );
		trackedTypes.Add( typeof( Texture2D ) , false );
		trackedTypes.Add( typeof( Mesh ) , false );
		trackedTypes.Add( typeof( MeshRenderer ) , false );
		trackedTypes.Add( typeof( AudioObject ) , false );
		trackedTypes.Add( typeof( Animator ) , false);
	}

	void Destroy()
	{
        SLOG();
		trackedTypes.Clear();
		dataCollector.ClearData();
		touchStoneCollector.ClearData();
		previousDataCollector.ClearData();
		trackedTypes = null;
		MemoryMan( false );
	}

	void Update()
	{
		// create a snapshot!
		if( memoryAnalysis )
		{
			if( !throttle )
			{
				// Example: with throttleStep 10, a frame 10.5 s after throttleTime sets throttle
				// and snapshots; the following frame takes the else branch, clearing throttle and
				// restarting the interval.
				throttle = (Time.realtimeSinceStartup - throttleTime) > throttleStep;
				
				if( throttle )
				{
					SnapShot();
				}
			}
			else
			{
				throttle = false;
				throttleTime = Time.realtimeSinceStartup;
			}
		}
		
		// clear mem if timer expires
		if( periodicManagement )
		{
			if( !clear )
			{
				// ClearMem itself resets clear and clearTime, so after an automatic clear the next
				// frame starts a fresh interval here instead of reaching the else branch.
				clear = (Time.realtimeSinceStartup - clearTime) > clearStep;
				
				if( clear )
				{
					ClearMem();
				}
			}
			else
			{
				clear = false;
				clearTime = Time.realtimeSinceStartup;
			}
		}
	}

	/// <summary>
	/// BYTES_TO_MB is 1024 × 1024, so ToMB(5242880) gives 5.0; the overloads take the uint Profiler
	/// sizes, long GC totals and float sums without casts at the call sites.
	/// </summary>
	private float ToMB( uint bytes )
	{
		return (float)bytes/BYTES_TO_MB;
	}

	private float ToMB( long bytes )
	{
		return (float)bytes/(float)BYTES_TO_MB;
	}

	private float ToMB( float bytes )
	{
		return bytes/BYTES_TO_MB;
	}

	public void ClearMem()
	{
        // Public, so callers can force a clear; it also restarts the periodic clear interval.
        SLOG();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		clear = false;
		clearTime = Time.realtimeSinceStartup;
	}
	
	private void SnapShot()
	{
        SLOG();
		CollectData();
		AnalyzeDataPacket();
		// Order matters: AnalyzeDataPacket needs both the fresh dataCollector and the copy
		// CollectData saved in previousDataCollector, and ParseDebugData reads the changed flags
		// AnalyzeDataPacket sets.
		ParseDebugData( dataCollector );
		UpdateLabel();
	}

	private void UpdateLabel()
	{
		// True only in the frame Update's timer fired, so ForceSnapShot at any other time rebuilds
		// labelData without writing it to debugUI.
		if( throttle )
		{
			debugUI.text = labelData;
		}
	}
	
	// pool all the data we are interested in
	private void CollectData()
	{
		// DebugDataPacket is a struct, so this assignment copies it and previousDataCollector
		// keeps the last snapshot's values after dataCollector is cleared below.
		previousDataCollector = dataCollector;
		
		// Clearing zeroes the counts and sums, which PoolData needs because it adds to its store
		// with += rather than assigning; frameTime and the tracked fields are not cleared but are
		// overwritten on each snapshot.
		dataCollector.ClearData();
		
		// collect data
		dataCollector.frameTime = Time.deltaTime*1000;
		dataCollector.memUsage = System.GC.GetTotalMemory( false );

		dataCollector.heapUsage = Profiler.usedHeapSize ;
		dataCollector.monoMemUsage = Profiler.GetMonoUsedSize() ;
		dataCollector.monoHeapUsage = Profiler.GetMonoHeapSize();

		// Each call searches all loaded objects of that type, so a snapshot costs more as the
		// scene grows.
		PoolData<GameObject>( ref dataCollector.objUsage , ref dataCollector.objCount );
		PoolData<Mesh>( ref dataCollector.meshUsage , ref dataCollector.meshCount );
		PoolData<Texture2D>( ref dataCollector.texUsage , ref dataCollector.texCount );
		PoolData<AudioObject>( ref dataCollector.audioUsage , ref dataCollector.audioCount );
		PoolData<Animator>( ref dataCollector.animUsage , ref dataCollector.animCount );
		PoolData<Material>( ref dataCollector.matUsage , ref dataCollector.matCount );

	}
	
	private void PoolData<T>( ref float store , ref int counter ) where T : UnityEngine.Object
	{
		T[] assets = FindObjectsOfType<T>();
		// The counter gets the number of objects found, while store accumulates their
		// Profiler.GetRuntimeMemorySize values in bytes.
		counter = assets.Length;
		foreach( T asset in assets )
		{
			store += Profiler.GetRuntimeMemorySize( asset );
		}
	}
	
	
	private void AnalyzeDataPacket()
	{
		// check for frameTime spikes
		float frameDelta = (dataCollector.frameTime) - (previousDataCollector.frameTime);
		// Example: previous 16 ms and current 30 ms give frameDelta 14; 14 - 10 = 4 > 0.1, so the
		// frame time is flagged and shown red. A drop in frame time gives a negative delta and is
		// never flagged.
		bool frameChanged = frameDelta - frameDeltaThreshold > 0.1f ? true : false;
		
		// check memory spikes
		long memUsageDelta = (dataCollector.memUsage) - (previousDataCollector.memUsage);
		// Subtracting the float threshold turns the long delta into a float for the comparison;
		// the stored data keeps the exact long delta.
		bool memUsageChanged = memUsageDelta - memUsageDeltaThreshold > 0.1f ? true : false;
		
		// submit report
		dataCollector.memUsageTracked.changed = memUsageChanged;
		dataCollector.memUsageTracked.data = memUsageDelta;

		dataCollector.frameTimeTracked.changed = frameChanged;
		dataCollector.frameTimeTracked.data = frameDelta;
	}
	
	private void ParseDebugData( DebugDataPacket d , bool append = false  )
	{
		string colorOpen;
		string frameTimeTracked;
		string memUsageTracked;
		
		if( !append )
		{
			// The heading total sums material, texture, audio, animator and mesh sizes; objUsage
			// gets its own line but is left out of this total and of TotalAssets.
			labelData = "[00FF00]Debug data (" + ToMB(d.matUsage + d.texUsage + d.audioUsage + d.animUsage + d.meshUsage).ToString("f2") + ")\n";
		}
		else
		{
			labelData += "\n==========\n\n";
			labelData = labelData + "Debug data (" + ToMB(d.matUsage + d.texUsage + d.audioUsage + d.animUsage + d.meshUsage).ToString("f2") + ")\n";
		}
		
		// formatting
		colorOpen = d.frameTimeTracked.changed ? "[FF0000]" : "[0000FF]";
		// Red marks a value whose change passed its threshold in AnalyzeDataPacket, blue one that
		// did not.
		frameTimeTracked = colorOpen + d.frameTimeTracked.data.ToString("f3") + "[-]";
		colorOpen = d.memUsageTracked.changed ? "[FF0000]" : "[0000FF]";
		memUsageTracked = colorOpen + (ToMB(d.memUsageTracked.data)).ToString("f3") + "[-]";
		
		
		labelData += "----------\n\n";
		labelData += " [*] Basic\n\n";
        labelData = labelData + "  - FrameTime: " + d.frameTime.ToString("f2")  + " [" + frameTimeTracked + "]\n\n";
        labelData = labelData + "  - usedTexMemSize: " + ToMB(d.usedTexMemSize).ToString("f2") + " MB\n\n";
        labelData = labelData + "  - usedTexCount: " + d.usedTexCount + "\n\n";

        labelData += " [*] Memory\n\n";
		labelData = labelData + "  - Alloc: " + ToMB( d.memUsage ).ToString("f2") + " MB [" + memUsageTracked + "]\n\n";
        labelData = labelData + "  - Heap: " + ToMB(d.heapUsage).ToString("f2") + " MB\n\n";
        labelData = labelData + "  - Alloc(Mono): " + ToMB(d.monoMemUsage).ToString("f2") + " MB\n\n";
        labelData = labelData + "  - Heap(Mono): " + ToMB(d.monoHeapUsage).ToString("f2") + " MB\n\n";

        labelData += " [*] Assets\n\n";
        labelData = labelData + "  - Objects(" + d.objCount + "): " + ToMB(d.objUsage).ToString("f2") + " MB\n\n";
        labelData = labelData + "  - Mesh(" + d.meshCount + "): " + ToMB(d.meshUsage).ToString("f2") + " MB\n\n";
        labelData = labelData + "  - Tex (" + d.texCount + "): " + ToMB(d.texUsage).ToString("f2") + " MB\n\n";
        labelData = labelData + "  - Audio(" + d.audioCount + "): " + ToMB(d.audioUsage).ToString("f2") + " MB\n\n";
        labelData = labelData + "  - Anim(" + d.animCount + "): " + ToMB(d.animUsage).ToString("f2") + " MB\n\n";
        labelData = labelData + "  - Mat (" + d.matCount + "): " + ToMB( d.matUsage ).ToString("f2") + " MB\n\n";
		
		labelData += "\n";
		labelData = labelData + " [*] TotalAssets: " + ToMB(d.matUsage + d.texUsage + d.audioUsage + d.animUsage + d.meshUsage ).ToString("f2");
	}
	
	public void ShowDeepMetricsOutput( bool show )
	{
		SLOG( "" + show );
		// Toggles the label's parent object, so the whole panel holding debugUI is shown or
		// hidden, not just its text.
		debugUI.gameObject.transform.parent.gameObject.SetActive( show );
	}

	public void ShowDeepMetrics()
	{
		memoryAnalysis = true;
		ShowDeepMetricsOutput( memoryAnalysis );
	}
	
	public void ForceSnapShot()
	{
		SnapShot();
	}
	
	public void SetPeriodicManagement( bool isActive )
	{
		periodicManagement = isActive;
	}

    public void SetMemDisplayStatus(bool isActive)
    {
        debugUI.transform.parent.gameObject.SetActive(isActive);
    }

	public void CreateTouchStoneSnapShot()
	{
		touchStoneCollector.ClearData();
		// Assigning copies the struct, so the touchstone keeps the current snapshot's values while
		// dataCollector goes on changing.
		touchStoneCollector = dataCollector;
	}


	public void StartProfilerCapture()
	{
        SLOG("Starting Profile capture on: "+ logfile);
		UnityEngine.Profiler.enabled = true;

	}

	public void StopProfilerCapture()
	{
        SLOG("Halting Profile capture on: "+ logfile);
		UnityEngine.Profiler.enabled = false;
	}

	public void MemoryMan( bool add = true )
	{
		if( add )
		{
			// size is in MB, we calc to bytes
			int size = memStep;
			// With the default memStep of 500: 500 MB is 524,288,000 bytes, which at 4 bytes per
			// int gives 131,072,000 ints per block.
			int byteSize = size * 1048576;
			
			// given a chunk size of 4 ( int32 ), allocate correct chunks
			int chunkSize = 4;              // int32 ( 4 bytes )
			int chunks = ((int)byteSize)/chunkSize;

            // Blocks fill in order 0 to 4, one per call; a sixth call while all five are set only
            // logs and allocates nothing.
            SLOG("adding memBlock of: " + size + " MB, " + chunkSize + " chunkSize, " + chunks + " chunks" );
			// first one unallocated?
			if( memBlock0 == null )
			{
                SLOG("allocating to block0");

				// allocate no. of chunks( ints ) required
				memBlock0 = new int[chunks];
				
				return;
			}
			
			// second one unallocated?
			if( memBlock1 == null )
			{
				SLOG("allocating to block1");

				memBlock1 = new int[chunks];
				
				return;
			}
			
			// third one unallocated?
			if( memBlock2 == null )
			{
				SLOG("allocating to block2");

				memBlock2 = new int[chunks];
				
				return;
			}
			
			// fourth one unallocated?
			if( memBlock3 == null )
			{
				SLOG("allocating to block3");

				memBlock3 = new int[chunks];
				
				return;
			}
			
			// fifth one unallocated?
			if( memBlock4 == null )
			{
				SLOG("allocating to block4");
				
				memBlock4 = new int[chunks];

				return;
			}

			SLOG( "memBlock buffers full!");
		}
		else
		{
			SLOG("clearing memBlock buffers");

			// tearing down allocations
			memBlock0 = null;
			memBlock1 = null;
			memBlock2 = null;
			memBlock3 = null;
			memBlock4 = null;

			// With the references dropped, the GC.Collect inside ClearMem can reclaim the arrays.
			ClearMem();
		}
	}

    public void AddMemStep( int amount )
    {
        // With memStep at 0, the next MemoryMan call allocates empty arrays, which still take a
        // block slot because they are not null.
        memStep += amount;
        // prevent negative range
        memStep = memStep < 0 ? 0 : memStep;
    }


	/// <summary>
	/// A struct, so each assignment between collectors copies every field rather than sharing one
	/// packet.
	/// </summary>
	struct DebugDataPacket
	{
		// debug can be pooled very easily
		public float frameTime;
        public int usedTexMemSize;
        public int usedTexCount;

		// debug that needs data manipulation
		public TrackedData<float> frameTimeTracked;
		
		

		// separate for logging purposes
		public int objCount;
		public int meshCount;
		public int texCount;
		public int audioCount;
		public int animCount;
		public int matCount;




		public long memUsage;

		public TrackedData<long> memUsageTracked;

		
		public uint heapUsage;
		
		public uint monoHeapUsage;
		
		public uint monoMemUsage;





		public float objUsage;
		public float meshUsage;
		public float texUsage;
		public float audioUsage;
		public float animUsage;
		public float matUsage;





		/// OLD STUFF VVV


		public int sceneGameObjects;

		public int totalSceneObjects;

		public int totalObjects;

		/// <summary>
		/// Resets counts, asset sizes and memory totals only; frameTime, the tracked fields and the
		/// remaining fields keep their values.
		/// </summary>
		public void ClearData()
		{
			objCount = meshCount = texCount = audioCount = animCount = matCount = 0;
			
			objUsage = meshUsage = texUsage = audioUsage = animUsage = matUsage = 0;
			
			
			memUsage = 0;
			heapUsage = monoHeapUsage = monoMemUsage = 0;
		}
	}

	struct TrackedData<T>
	{
		public T data;

		public T thresholdDelta;

		public int count;

		public string typeName;

		public bool changed;
	}
}
