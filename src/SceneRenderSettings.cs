/*
 * Awake makes the first instance the static Instance and subscribes to BallGameModel's
 * setup-completed event. When that event fires, OnBallGameSetupComplete unsubscribes, finds the
 * HUD fps label, raises the render queue of the field and base objects, then fetches the main
 * camera from CameraManager. Once a camera is found it marks initialization complete, records the
 * depth-of-field focus start position and raises OnSceneRenderSettingsReady. Post effects found on
 * the main camera sit in static dictionaries keyed by GraphicsEffects, and the visibility and
 * toggle methods switch each component's enabled flag. The DoF methods move the _dofFocus object
 * onto a target and back to its recorded start.
 */
using UnityEngine;
using Game;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SceneRenderSettings : MonoBehaviour {
    public static SceneRenderSettings Instance;
    public bool FogEnabled;
    public GameObject DoF_HomeRunTarget;
    public GameObject DoF_HalfInningsTarget;
    public GameObject DoF_EndGameTarget;

    public Color AmbientLight = Color.black;
    public FogPlaneSetting FogPlane;
    private bool failedInit = false;

    public FogMode FogFalloff = FogMode.Exponential;
    [Range(0.0f, 1.0f)]
    public float FogDensityNear;
    [Range(0.0f, 1.0f)]
    public float FogDensityFar = 0.5f;
    [Range(0.0f, 1000.0f)]
    public float FogPlaneNear;
    [Range(0.0f, 1000.0f)]
    public float FogPlaneFar = 300.0f;
    [Range(0.0f, 1.0f)]
    public float FogLinearity;
    [Range(-100.0f, 100.0f)]
    public float FogCeiling;

    protected bool previousFogEnabled;
    protected Color previousAmbientLight = Color.black;
    protected Color previousFogColor = Color.grey;
    protected FogMode previousFogMode = FogMode.Exponential;
    protected float previousFogDensity = 0.5f;
    protected float previousLinearFogStart = 0.0f;
    protected float previousLinearFogEnd = 300.0f;

    public GlobalFog.FogMode fogMode;
    public float fogStartDistance = 100;
    public float fogGlobalDensity = 0.02f;
    public float fogHeight;
    public float fogHeightScale = 100.0f;
    public Color FogColor = Color.grey;
    public float helmetOverride = 1.0f;
    public float gloveOverride = 1.0f;
    public float hatOverride = 1.0f;
    public bool overrideParaphanelia;
    Camera mainCam;
    Renderer[] renderers;
    public event Action OnSceneRenderSettingsReady = delegate { };

    private bool dofUpdate = false;

    private bool initComplete = false;
    private bool camManagerInitComplete = false;
    private bool runningInEditMode = false;

    private GameObject hudFps;

    public GameObject _dofFocus;
    
    private GameObject _dofTarget;
    private Vector3 _dofInitPos;

    /// <summary>
    /// Object names matched against the cached renderer list in SetupRenderQueues; a name with no
    /// matching renderer is skipped.
    /// </summary>
    private static List<string> renderQueueList = new List<string>(new string[] {
        "HomePlate",
        "FirstBase",
        "SecondBase",
        "ThirdBase",
        "PitchersPlateGroundLevel",
        "PitchersPlate"});

    /// <summary>
    /// Static, so both maps are shared by all instances until OnDestroy clears them. effectsTypeMap
    /// records every registered type, effectsMap only those whose component was found on the main
    /// camera.
    /// </summary>
    private static Dictionary<GraphicsEffects, MonoBehaviour> effectsMap = new Dictionary<GraphicsEffects, MonoBehaviour>();
    private static Dictionary<GraphicsEffects, Type> effectsTypeMap = new Dictionary<GraphicsEffects, Type>();

    /// <summary>
    /// Prints only when l is ordered above loglevel.details. The text is token, a space,
    /// Class::Method(line) for the stack frame stackdepth levels up, then " ::: " and s; the
    /// default depth of 1 names the caller, e.g. "[*] SceneRenderSettings::Awake() ::: +" when the
    /// frame carries no line number.
    /// </summary>
    public static void RenderLog(string s, loglevel l = loglevel.normal, int stackdepth = 1, string token = "[*]")
    {
        bool showLog = false;
        string errorMsg = s;
        if (l > loglevel.details)
        {
            showLog = true;
        }
        if (showLog)
        {
            int skipFrames = stackdepth;
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(skipFrames);
            token = token + " ";
            string methodClass = stackFrame.GetMethod().DeclaringType.ToString();
            string methodName = stackFrame.GetMethod().Name;
            string seperator = " ::: ";
            string classMethodArgs = stackFrame.GetFileLineNumber() > 0 ? stackFrame.GetFileLineNumber().ToString() : string.Empty;
            string classMethodSig = (methodClass + "::" + methodName + "(" + classMethodArgs + ")");
            string classMethodDisplayString = token + classMethodSig;
            string msg = classMethodDisplayString + seperator + errorMsg;
            UnityEngine.Debug.Log(msg);
        }
    }

    public void Awake()
    {
        RenderLog("+");

        // Only the first instance becomes Instance; later ones still run but are not reachable
        // through it.
        if (Instance == null)
            Instance = this;

        // If BallGameModel has no instance yet at Awake, nothing is subscribed and the setup chain
        // in OnBallGameSetupComplete is not started from here.
        if (BallGameModel.Instance != null)
        {
            BallGameModel.Instance.OnSetupCompleted += OnBallGameSetupComplete;
        }
    }

    protected void Start()
    {
        RenderLog("+");
    }

    /// <summary>
    /// Registration looks components up on mainCam, so the camera must already be set; in edit mode
    /// nothing is registered and the effect queries give their edit-mode answers instead.
    /// </summary>
    void RegisterEffects()
    {
        if (runningInEditMode)
        {
            return;
        }

        {
            RegisterGraphicsEffect(GraphicsEffects.AntiAliasing, typeof(AntialiasingAsPostEffect));
            RegisterGraphicsEffect(GraphicsEffects.AmplifyColor, typeof(AmplifyColorEffect));
            RegisterGraphicsEffect(GraphicsEffects.Blur, typeof(BlurEffect));
            RegisterGraphicsEffect(GraphicsEffects.ColorCorrection, typeof(ColorCorrectionEffect));
            RegisterGraphicsEffect(GraphicsEffects.Dof, typeof(DepthOfField34));
            RegisterGraphicsEffect(GraphicsEffects.Fog, typeof(GlobalFog));
            RegisterGraphicsEffect(GraphicsEffects.GodRays, typeof(TOD_Rays));
            RegisterGraphicsEffect(GraphicsEffects.SSAO, typeof(SESSAO));

        }

        RenderLog(effectsMap.Count + " effects registered");
    }

    void SetupRenderCulls()
    {
        // Every child of each object tagged HighSpec is switched on, with SetActive passed as the
        // callback.
        GameObject[] stadiumDetail = GameObject.FindGameObjectsWithTag("HighSpec");
        if (stadiumDetail.Length > 0)
        {
            foreach (GameObject g in stadiumDetail)
                Utilities.CallOnChildGOs(g.transform, SetActive);
        }
        else
        {
            RenderLog("no valid stadiumDetail", loglevel.error);
        }
    }

    void SetupRenderQueues()
    {
        // The renderer list is cached for GetObjectFromRenderer name lookups;
        // InitializationComplete drops it again, so those lookups work only between these two
        // steps.
        renderers = FindObjectsOfType(typeof(Renderer)) as Renderer[];
        GameObject[] objs;
        objs = GameObject.FindGameObjectsWithTag("FieldDirt");
         // RenderQueue.Geometry is 2000, so dirt and grass are set to 2002, just after default
         // opaque geometry.
         SetRenderQueue(objs, (int)RenderQueue.Geometry + 2);

        objs = GameObject.FindGameObjectsWithTag("FieldGrass");
        SetRenderQueue(objs, (int)RenderQueue.Geometry + 2);

        // The bases and pitcher's plates go to 2045, so they render after the dirt and grass
        // surfaces at 2002.
        SetRenderQueue(renderQueueList, (int)RenderQueue.Geometry + 45);
    }

    /// <summary>
    /// Only renderers on the object itself are changed, not its children. Renderer.materials gives
    /// this renderer's own material instances, so other objects sharing a material keep their
    /// queue.
    /// </summary>
    void SetRenderQueue(GameObject go, int newQueue)
    {
        Renderer[] rs = go.GetComponents<Renderer>();
        int rsCount = rs.Length;
        for (int rCount = 0; rCount < rsCount; rCount++)
        {
            Renderer r = rs[rCount];
            Material[] mats = r.materials;
            int matLength = mats.Length;
            for (int i = 0; i < matLength; i++) {
                Material mat = mats[i];
                mat.renderQueue = newQueue;
            }
        }
    }

    void SetRenderQueue(GameObject[] objects, int newQueue)
    {

        int objLength = objects.Length;
        for (int i = 0; i < objLength; i++)
        {
            GameObject go = objects[i];
            SetRenderQueue(go, newQueue);
        }
    }

    void SetRenderQueue(List<string> objects, int newQueue)
    {
        int objLength = objects.Count;
        for (int i = 0; i < objLength; i++)
        {
            GameObject go = GetObjectFromRenderer(objects[i]);
            if (go == null)
                continue;

            SetRenderQueue(go, newQueue);
        }
    }

    /// <summary>
    /// Returns the object of the first cached renderer whose name matches exactly, or null; needs
    /// renderers filled by SetupRenderQueues.
    /// </summary>
    GameObject GetObjectFromRenderer(string objname)
    {
        foreach (Renderer r in renderers)
        {
            if (r.gameObject.name == objname)
            {
                return r.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// A repeated key is ignored. The type is recorded before the component lookup, so
    /// GetEffectType answers even when the main camera lacks the component, while GetEffect and the
    /// toggles then find nothing.
    /// </summary>
    void RegisterGraphicsEffect(GraphicsEffects gEffect, Type t)
	{
        RenderLog(string.Empty);
        if (effectsTypeMap.ContainsKey(gEffect))
        {
            RenderLog("(" + gEffect.ToString() + ") already registered", loglevel.details);

            return;
        }
        effectsTypeMap.Add(gEffect, t);
		MonoBehaviour effect;
        effect = (MonoBehaviour)mainCam.GetComponent(t);
        if (effect != null)
        {
            RenderLog("effect (" + gEffect.ToString() + ") found!!", loglevel.details);

            // Keeps one component from being mapped under two effect keys.
            if (effectsMap.ContainsValue(effect))
            {
                RenderLog("effect (" + effect.ToString() + ") already present", loglevel.details);
            }
            else
            {
                RenderLog("effect (" + effect.ToString() + ") not present... adding", loglevel.details);
                effectsMap.Add(gEffect, effect);
            }

			RenderLog("effect (" + gEffect.ToString() + ") registration complete!");
        }
        else
        {
			RenderLog("effect (" + gEffect.ToString() + ") ::: effect component not found!!", loglevel.error);
        }
    }

    /// <summary>
    /// Each call clears failedInit and reuses the camera if one was already cached.
    /// </summary>
    void Setup()
    {
        RenderLog("+");

        failedInit = false;
        if (mainCam == null)
        {
            mainCam = CameraManager.Instance.GetCamera(CameraManager.CameraInstance.Main);
        }
        // Without a camera the method returns before InitializationComplete, so initComplete stays
        // false and OnSceneRenderSettingsReady is not raised.
        if (mainCam == null)
        {
            RenderLog("mainCam is still null. Returning...", loglevel.error);
            return;
        }

        RenderLog("initComplete!");
        InitializationComplete();

        // The quality level only selects a log message here; nothing is switched on.
        int gQ = (int)QualityManager.GetCurrentQuality();
        if (gQ > 0)
        {
            RenderLog("Setting mobile high end effects");
        }       
    }

    void InitializationComplete()
    {
        RenderLog("+");

        // Releases the renderer cache, which only the render-queue setup reads.
        renderers = null;
        if (_dofFocus != null)
            _dofInitPos = _dofFocus.transform.position;
        initComplete = true;
        // The event is initialized with an empty delegate, so invoking it with no subscribers does
        // nothing.
        OnSceneRenderSettingsReady();
    }

    public void TestCamera()
    {
        Component[] comps = mainCam.GetComponents(typeof(Component));
        RenderLog(string.Empty);
        foreach (Component c in comps)
        {
            RenderLog("-\t" + c.ToString());
        }
    }

    public void SetActive(GameObject g)
    {
        g.SetActive(true);
    }

    public void DeactiveteAllEffects()
    {
        RenderLog(string.Empty);
        foreach (GraphicsEffects g in effectsMap.Keys)
        {
            effectsMap[g].enabled = false;
        }
    }

    /// <summary>
    /// Unmapped effects, including ones whose component was not found on the camera, report false.
    /// </summary>
    public bool IsEffectEnabled(GraphicsEffects g)
    {
        if (runningInEditMode)
            return true;

        if (effectsMap.ContainsKey(g))
            return effectsMap[g].enabled;

        return false;
    }

    public MonoBehaviour GetEffect(GraphicsEffects g)
    {
        if (runningInEditMode)
            return null;

        if (effectsMap.ContainsKey(g))
            return effectsMap[g];

        return null;
    }

    public Type GetEffectType(GraphicsEffects g)
    {
        if (effectsTypeMap.ContainsKey(g))
            return effectsTypeMap[g];

        return null;
    }

    public bool isInitialized()
    {
        return initComplete;
    }

    void OnDestroy()
    {
        RenderLog(string.Empty);

        if (BallGameModel.Instance != null)
        {
            BallGameModel.Instance.OnSetupCompleted -= OnBallGameSetupComplete;
            
        }

        if (CameraManager.Instance != null)
        {
            CameraManager.Instance.OnCameraModeChanged -= OnCameraModeChanged;
        }

        if (effectsMap != null)
        {
            // The static maps outlive this object, so they are emptied for the next instance to
            // register afresh.
            effectsMap.Clear();
        }

        if (effectsTypeMap != null)
        {
            effectsTypeMap.Clear();
        }

        if (Instance != null)
            Instance = null;
    }

    protected void Update()
    {
    }

    public void SetEffectVisibility(GraphicsEffects g, bool enable)
    {
        if (!failedInit && !runningInEditMode)
        {
            // An effect that was never mapped is skipped; the null check also covers a component
            // that was destroyed.
            if (effectsMap.ContainsKey(g) && effectsMap[g] != null)
            {
                effectsMap[g].enabled = enable;
				RenderLog("SetEffectVisibility(" + g.ToString() + ", " + enable + ")", loglevel.details);
            }
        }
    }

    /// <summary>
    /// Returns the new enabled state, or false when the effect is unmapped, so false does not tell
    /// an off effect from an absent one.
    /// </summary>
    bool ToggleEffect(GraphicsEffects g)
    {
        if (!failedInit)
        {
            if (effectsMap.ContainsKey(g) && effectsMap[g] != null)
            {
                effectsMap[g].enabled = !effectsMap[g].enabled;
                RenderLog("ToggleEffect(" + g.ToString() + ", " + effectsMap[g].enabled + ")");
                return effectsMap[g].enabled;
            }
        }
        return false;
    }

    public bool ToggleFog()
    {
        return ToggleEffect(GraphicsEffects.Fog);
    }

    public bool ToggleAA()
    {
        return ToggleEffect(GraphicsEffects.AntiAliasing);
    }

    public bool ToggleBlur()
    {
        return ToggleEffect(GraphicsEffects.Blur);
    }

    public bool ToggleCC()
    {
        return ToggleEffect(GraphicsEffects.ColorCorrection);
    }

    public bool ToggleAmpColor()
    {
        return ToggleEffect(GraphicsEffects.AmplifyColor);
    }

    public bool ToggleDoF()
    {
        return ToggleEffect(GraphicsEffects.Dof);
    }

    public bool ToggleSSAO()
    {
        return ToggleEffect(GraphicsEffects.SSAO);
    }



    public bool ToggleHudFPS()
    {
        // hudFps comes from the GameObject.Find in OnBallGameSetupComplete, so this expects that
        // to have run and found the object.
        UILabel l = hudFps.GetComponent<UILabel>();
        if (l != null)
        {
            l.enabled = !l.enabled;
            return l.enabled;
        }
        return false;
    }

    /// <summary>
    /// A one-time move of the focus object to the target's current position; nothing happens unless
    /// DoF is enabled.
    /// </summary>
    public void SetDoFStatic(GameObject go)
    {
        if (!IsEffectEnabled(GraphicsEffects.Dof))
            return;

        // dofUpdate only decides here whether the entry log line is written.
        if (!dofUpdate)
        {
            RenderLog(string.Empty);
        }

        if (go != null)
        {
            if (_dofTarget != go)
            {
                _dofTarget = go;
            }
            // Without a focus object the dynamic flag is cleared and the new target is stored but
            // not applied.
            if (_dofFocus == null)
            {
                RenderLog("_dofFocus is null!");
                dofUpdate = false;
                return;
            }
            _dofFocus.transform.position = go.transform.position;
        }
        else
            RenderLog("go target is null!", loglevel.error);
    }

    /// <summary>
    /// Sets dofUpdate before delegating, so SetDoFStatic skips its entry log line for dynamic
    /// targets.
    /// </summary>
    public void SetDoFDynamic(GameObject go)
    {
        if (!IsEffectEnabled(GraphicsEffects.Dof))
            return;

        if (go == null)
        {
            RenderLog("target is null!");
            return;
        }
        RenderLog("SetDoFDynamic(" + go.name + ")");
        dofUpdate = true;
        SetDoFStatic(go);
    }

    /// <summary>
    /// Clears the target and returns the focus to the position recorded in InitializationComplete;
    /// before initialization no position was recorded, so only the flag is cleared.
    /// </summary>
    public void ResetDof()
    {
        RenderLog(string.Empty);

        dofUpdate = false;
        if (initComplete )
        {
            _dofTarget = null;
            if (_dofFocus != null)
                _dofFocus.transform.position = _dofInitPos;            
        }
        else
        {
            RenderLog("attempting to resetDof when initComplete is false!");
        }
    }

    public void ApplyToScene()
    {
        RenderLog(string.Empty);

        RenderLog("initCompleteStatus: " + initComplete, loglevel.details);

        RenderLog("settings application complete");
    }

    void OnCameraModeChanged(CameraMode mode)
    {
        RenderLog("OnCameraModeChanged(" + mode.ToString() + ")");
    }

    /// <summary>
    /// Unsubscribes first so the chain runs once per subscription. SetupRenderQueues must come
    /// before Setup, because Setup ends in InitializationComplete, which drops the renderer cache
    /// the queue setup reads.
    /// </summary>
    public void OnBallGameSetupComplete()
    {
        RenderLog("+");

        BallGameModel.Instance.OnSetupCompleted -= OnBallGameSetupComplete;

        hudFps = GameObject.Find("Hudfps");
        
        SetupRenderQueues();

        Setup();

        ApplyToScene();
    }

    public enum FogPlaneSetting
    {
        Camera,
        Ground
    }
}
