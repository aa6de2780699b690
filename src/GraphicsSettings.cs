/*
 * Holds the game's graphics quality choices as inspector fields on one component and copies them
 * into private static twins, which the static query methods read so any code can ask about
 * shaders, reflections, shadows, anti-aliasing, post-processing and player detail without a
 * reference to the component. Awake marks settings initialized, applies a platform preset unless
 * OverridePlatformDefaults is set, then runs each Update method to copy the instance values into
 * the statics and push shader LOD and MSAA into Unity. Until some instance's Awake runs, the
 * statics keep their initializers, so for example GetShaderLOD reports the Max level. Several
 * queries compare enum values with <, > or >=, so the declared order of those enums is part of
 * their meaning.
 */
using UnityEngine;

public class GraphicsSettings : MonoBehaviour
{
    /// <summary>
    /// Ordered lowest to highest; AreShadersUsingNormalMaps, AreShadersUsingReflections,
    /// UsePlayerDirt and ConvertTextureBias compare members by position, so inserting or reordering
    /// members changes which levels get those features.
    /// </summary>
    public enum ShaderQualityLevel
    {
        Minimum,
        Low,
        Medium,
        MediumExtended,
        High,
        Extreme,
        Max
    }
    /// <summary>
    /// These values are written to Shader.globalMaximumLOD, and Unity skips subshaders whose LOD is
    /// above it; a subshader tagged LOD 800 is allowed under High (801), but one tagged 1000 needs
    /// Extreme (1001).
    /// </summary>
    public const int ShaderQualityLODMinimum = 201;
    public const int ShaderQualityLODLow = 401;
    public const int ShaderQualityLODMedium = 601;
    public const int ShaderQualityLODMediumExtended = 651;
    public const int ShaderQualityLODHigh = 801;
    public const int ShaderQualityLODExtreme = 1001;
    /// <summary>
    /// int.MaxValue, so the Max level places no LOD limit at all.
    /// </summary>
    public const int ShaderQualityLODMax = 2147483647;
    
    /// <summary>
    /// Instance settings come from the inspector or a Setup preset, and take effect only when the
    /// matching Update method copies them into the static twin below.
    /// </summary>
    public ShaderQualityLevel ShaderLevel = ShaderQualityLevel.High;
    /// <summary>
    /// Starts at Max while the instance default is High, so static queries made before any Awake
    /// see Max.
    /// </summary>
    private static ShaderQualityLevel globalShaderLevel = ShaderQualityLevel.Max;
    
    public enum PostProcessingQualityLevel
    {
        Off,
        Low,
        Medium,
        High
    }
    public PostProcessingQualityLevel PostProcessingLevel = PostProcessingQualityLevel.High;
    private static PostProcessingQualityLevel globalPostProcessingLevel = PostProcessingQualityLevel.High;
    
    public enum ReflectionQualityLevel
    {
        Off,
        Minimum,            // 16x16
        QuarterResolution,
        HalfResolution,
        Full
    }
    public ReflectionQualityLevel ReflectionLevel = ReflectionQualityLevel.Full;
    private static ReflectionQualityLevel globalReflectionLevel = ReflectionQualityLevel.Full;
    /// <summary>
    /// Fixed edge length returned by GetReflectionTextureSize for the Minimum level, whatever size
    /// is requested.
    /// </summary>
    private const int ReflectionMinimumTextureSize = 16;
    
    public enum FieldDegradationQualityLevel
    {
        Off,
        QuarterResolution,
        HalfResolution,
        Full
    }
    public FieldDegradationQualityLevel FieldDegradationLevel = FieldDegradationQualityLevel.Full;
    private static FieldDegradationQualityLevel globalFieldDegradationLevel = FieldDegradationQualityLevel.Full;
    
    /// <summary>
    /// These members are tested one by one rather than by order; GetShadowQuality,
    /// AreUnityShadowsSupported and UseDeferredRendering each treat specific members specially.
    /// </summary>
    public enum ShadowQualityLevel
    {
        DefaultLow,
        DefaultMedium,
        DefaultHigh,
        ForceUnity,
        Off,
        Blob,
        Directional,
        Projected,
        UnityAsDirectional,
        Accurate
    }
    public ShadowQualityLevel ShadowLevel = ShadowQualityLevel.DefaultHigh;
    private static ShadowQualityLevel globalShadowLevel = ShadowQualityLevel.DefaultHigh;
    
    /// <summary>
    /// High and VeryHigh both count as the high-quality model, but only VeryHigh enables
    /// UseMaximumLODBias.
    /// </summary>
    public enum PlayerAssetsQualityLevel
    {
        Low,
        Medium,
        High,
        VeryHigh,
    }
    public PlayerAssetsQualityLevel PlayerAssetsLevel = PlayerAssetsQualityLevel.VeryHigh;
    private static PlayerAssetsQualityLevel globalPlayerAssetsLevel = PlayerAssetsQualityLevel.VeryHigh;
    
    public enum PlayerAccessoriesQualityLevel
    {
        Off,
        HeadOnly,
        Limited,
        Full
    }
    public PlayerAccessoriesQualityLevel PlayerAccessoriesLevel = PlayerAccessoriesQualityLevel.Full;
    private static PlayerAccessoriesQualityLevel globalPlayerAccessoriesLevel = PlayerAccessoriesQualityLevel.Full;

    public enum PlayerHeadQualityLevel
    {
        BaseOnly,
        BaseWithTones,
        Full
    }
    public PlayerHeadQualityLevel PlayerHeadLevel = PlayerHeadQualityLevel.Full;
    private static PlayerHeadQualityLevel globalPlayerHeadLevel = PlayerHeadQualityLevel.Full;

    public enum AntiAliasingQualityLevel
    {
        Default,
        Off,
        MSAAx2,
        MSAAx4,
        MSAAx8,
        FXAA_Color,
        FXAA_Depth
    }
    public AntiAliasingQualityLevel AntiAliasingLevel;
    /// <summary>
    /// Has no initializer, so it starts as Default, the first member, which leaves Unity's own MSAA
    /// setting untouched until Awake resolves it.
    /// </summary>
    private static AntiAliasingQualityLevel globalAntiAliasingLevel;

    public bool AllowDebugFeatures = true;
    private static bool globalAllowDebugFeatures = true;

    /// <summary>
    /// When true, Awake keeps the inspector values instead of overwriting them with a platform
    /// preset.
    /// </summary>
    public bool OverridePlatformDefaults = false;

    public bool ForceInverted = false;
    private static bool globalForceInverted = false;
    
    /// <summary>
    /// Awake clears this and UpdateStaticStates copies it into globalDirtyFrame, which
    /// AreSettingsDirty reports and OnDestroy clears.
    /// </summary>
    private bool dirtyFrame = false;
    private static bool globalDirtyFrame = false;

    /// <summary>
    /// Set at the start of Awake; OnDestroy leaves it set, so it stays true after the component is
    /// gone.
    /// </summary>
    private static bool globalSettingsInitialized = false;
    
    /// <summary>
    /// The default arm shares the Max result, so a value outside the enum, such as a cast integer,
    /// yields int.MaxValue.
    /// </summary>
    public static int ConvertShaderQualityToLOD(ShaderQualityLevel quality)
    {
        switch(quality)
        {
            case ShaderQualityLevel.Minimum:
            {
                return ShaderQualityLODMinimum;
            }
            case ShaderQualityLevel.Low:
            {
                return ShaderQualityLODLow;
            }
            case ShaderQualityLevel.Medium:
            {
                return ShaderQualityLODMedium;
            }
            case ShaderQualityLevel.MediumExtended:
            {
                return ShaderQualityLODMediumExtended;
            }
            case ShaderQualityLevel.High:
            {
                return ShaderQualityLODHigh;
            }
            case ShaderQualityLevel.Extreme:
            {
                return ShaderQualityLODExtreme;
            }
            case ShaderQualityLevel.Max:
            default:
            {
                return ShaderQualityLODMax;
            }
        }        
    }

    /// <summary>
    /// Reads the static level, so it reflects the last UpdateShaderQuality call, or Max if none has
    /// run.
    /// </summary>
    public static int GetShaderLOD()
    {
        return ConvertShaderQualityToLOD(globalShaderLevel);
    }

    public static bool IsCompositeSupported()
    {
        return false;
    }

    public static bool IsCompositeCopySupported()
    {
        return false;
    }

    public static bool IsCompositeCompressionSupported()
    {
        return false;
    }
    
    /// <summary>
    /// Strictly above Medium, so MediumExtended, High, Extreme and Max use normal maps.
    /// </summary>
    public static bool AreShadersUsingNormalMaps()
    {
        return globalShaderLevel > ShaderQualityLevel.Medium;
    }
    
    /// <summary>
    /// High, Extreme and Max only; MediumExtended does not qualify.
    /// </summary>
    public static bool AreShadersUsingReflections()
    {
        return globalShaderLevel >= ShaderQualityLevel.High;
    }
    
    /// <summary>
    /// Needs both a shader level of High or above and a reflection level other than Off.
    /// </summary>
    public static bool UsingReflectionTextures()
    {
        bool supportsReflectionTextures = AreShadersUsingReflections();
        if (supportsReflectionTextures == false)
        {
            return false;
        }
        if (globalReflectionLevel == ReflectionQualityLevel.Off)
        {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// Returns 0 when shaders skip reflections or the level is Off. Example: a request of 1024 on a
    /// 1280x720 screen clamps to 720, giving 720 at Full, 360 at HalfResolution, 180 at
    /// QuarterResolution and 16 at Minimum.
    /// </summary>
    public static int GetReflectionTextureSize(int targetSize)
    {
        bool supportsReflectionTextures = AreShadersUsingReflections();
        if (supportsReflectionTextures == false)
        {
            return 0;
        }
        
        // Keep the texture from being larger than the screen by
        // clamping it to the smaller screen dimension.
        int width = Screen.width;
        int height = Screen.height;
        targetSize = Mathf.Min(targetSize, Mathf.Min(width, height));
        
        switch(globalReflectionLevel)
        {
            case ReflectionQualityLevel.Full:
            {
                return targetSize;
            }
            case ReflectionQualityLevel.HalfResolution:
            {
                return targetSize / 2;
            }
            case ReflectionQualityLevel.QuarterResolution:
            {
                return targetSize / 4;
            }
            case ReflectionQualityLevel.Minimum:
            {
                return ReflectionMinimumTextureSize;
            }
            // Off lands here and gives 0.
            default:
            {
                return 0;
            }
        }
    }

    public static FieldDegradationQualityLevel GetFieldDegradationQualityLevel()
    {
        return globalFieldDegradationLevel;
    }

    /// <summary>
    /// Unlike GetReflectionTextureSize this does no screen clamp and no shader check. Integer
    /// division truncates, so 1023 becomes 511 at half and 255 at quarter; Off falls to the default
    /// arm and gives 0.
    /// </summary>
    public static int GetDegradationTextureSize(int targetSize)
    {
        switch (globalFieldDegradationLevel)
        {
            case FieldDegradationQualityLevel.Full:
                {
                    return targetSize;
                }

            case FieldDegradationQualityLevel.HalfResolution:
                {
                    return targetSize / 2;
                }
            case FieldDegradationQualityLevel.QuarterResolution:
                {
                    return targetSize / 4;
                }

            default:
                {
                    return 0;
                }
        }
    }

    /// <summary>
    /// Default passes Unity's current setting through; Off, FXAA_Color and FXAA_Depth fall to the
    /// default arm and give 0, so MSAA is off while FXAA is chosen.
    /// </summary>
    public static int GetMsaaValueForQuality()
    {
        switch(globalAntiAliasingLevel)
        {
            case AntiAliasingQualityLevel.Default:
            {
                return QualitySettings.antiAliasing;
            }
            case AntiAliasingQualityLevel.MSAAx2:
            {
                return 2;
            }
            case AntiAliasingQualityLevel.MSAAx4:
            {
                return 4;
            }
            case AntiAliasingQualityLevel.MSAAx8:
            {
                return 8;
            }
            default:
            {
                return 0;
            }
        }
    }

    public static AntiAliasingQualityLevel GetAntiAliasingQualityLevel()
    {
        return globalAntiAliasingLevel;
    }
    
    /// <summary>
    /// Inverse of GetMsaaValueForQuality for 2, 4 and 8; every other count, including 0 and 1,
    /// becomes Off, and Default is never returned.
    /// </summary>
    public static AntiAliasingQualityLevel GetMsaaQualityForValue(int value)
    {
        switch(value)
        {
            case 2:
            {
                return AntiAliasingQualityLevel.MSAAx2;
            }

            case 4:
            {
                return AntiAliasingQualityLevel.MSAAx4;
            }

            case 8:
            {
                return AntiAliasingQualityLevel.MSAAx8;
            }

            default:
            {
                return AntiAliasingQualityLevel.Off;
            }
        }
    }
    
    /// <summary>
    /// Every explicit level counts, including Off and both FXAA levels, so
    /// UpdateAntiAliasingQuality overwrites Unity's setting for any of them.
    /// </summary>
    public static bool IsChangingMsaa()
    {
        return (globalAntiAliasingLevel != AntiAliasingQualityLevel.Default);
    }

    public static bool IsUsingFXAA()
    {
        switch (globalAntiAliasingLevel)
        {
            case AntiAliasingQualityLevel.FXAA_Color:
            case AntiAliasingQualityLevel.FXAA_Depth:
                return true;

            default:
                return false;
        }
    }

    public static bool FXAAUsesDepthTexture()
    {
        return globalAntiAliasingLevel == AntiAliasingQualityLevel.FXAA_Depth;
    }

    public static bool DofUsesDepthTexture()
    {
        return globalPostProcessingLevel != PostProcessingQualityLevel.Off;
    }

    /// <summary>
    /// Only Medium and High get the near plane; Low still gets depth-based DOF through
    /// DofUsesDepthTexture, but without it.
    /// </summary>
    public static bool DofHasNearPlane()
    {
        return (globalPostProcessingLevel == PostProcessingQualityLevel.High || globalPostProcessingLevel == PostProcessingQualityLevel.Medium);
    }
    
    public static bool IsUsingPostDof()
    {
        return DofUsesDepthTexture();
    }
    
    /// <summary>
    /// True when FXAA_Depth is chosen or post-processing is anything but Off.
    /// </summary>
    public static bool PostUsesDepthTexture()
    {
        return FXAAUsesDepthTexture() || DofUsesDepthTexture();
    }

    public static PostProcessingQualityLevel GetPostProcessingQualityLevel()
    {
        return globalPostProcessingLevel;
    }

    public static bool UseStadiumBoxBlur()
    {
        return (globalPostProcessingLevel != PostProcessingQualityLevel.Off) && (!IsUsingPostDof());
    }

    public static bool IsPostProcessingEnabled()
    {
        return (globalPostProcessingLevel != PostProcessingQualityLevel.Off);
    }
    
    public static bool UseHighPostProcessing()
    {
        return globalPostProcessingLevel == PostProcessingQualityLevel.High;
    }

    public static bool UseMediumPostProcessing()
    {
        return globalPostProcessingLevel == PostProcessingQualityLevel.Medium;
    }

    /// <summary>
    /// Only the Accurate shadow level selects deferred rendering.
    /// </summary>
    public static bool UseDeferredRendering()
    {
        return (globalShadowLevel == ShadowQualityLevel.Accurate);
    }

    /// <summary>
    /// DefaultHigh and DefaultMedium are reported as DefaultLow, Directional and Projected as Blob,
    /// and every other level unchanged, so callers never receive those four values from here.
    /// </summary>
    public static ShadowQualityLevel GetShadowQuality()
    {
        if (globalShadowLevel == ShadowQualityLevel.DefaultHigh)
        {
            return ShadowQualityLevel.DefaultLow;
        }
        else if (globalShadowLevel == ShadowQualityLevel.DefaultMedium)
        {
            return ShadowQualityLevel.DefaultLow;
        }
        else if (globalShadowLevel == ShadowQualityLevel.Directional)
        {
            return ShadowQualityLevel.Blob;
        }
        else if (globalShadowLevel == ShadowQualityLevel.Projected)
        {
            return ShadowQualityLevel.Blob;
        }
        else
        {
            return globalShadowLevel;
        }
    }

    /// <summary>
    /// True only for DefaultLow, DefaultMedium, DefaultHigh, ForceUnity and Accurate.
    /// </summary>
    public static bool AreUnityShadowsSupported()
    {
        switch (globalShadowLevel)
        {
            case ShadowQualityLevel.Off:
            case ShadowQualityLevel.Blob:
            case ShadowQualityLevel.Directional:
            case ShadowQualityLevel.Projected:
            case ShadowQualityLevel.UnityAsDirectional:
                return false;

            default:
                return true;
        }
    }
    
    /// <summary>
    /// UseLowDetailEnvironments returns true, so this is false whatever the settings.
    /// </summary>
    public static bool AreStadiumFlagsEnabled()
    {
        return (UseLowDetailEnvironments() == false);
    }

    public static bool UseLowQualityPlayerModel()
    {
        return (globalPlayerAssetsLevel == PlayerAssetsQualityLevel.Low);
    }

    public static bool UseMediumQualityPlayerModel()
    {
        return (globalPlayerAssetsLevel == PlayerAssetsQualityLevel.Medium);
    }

    public static bool UseHighQualityPlayerModel()
    {
        return (globalPlayerAssetsLevel == PlayerAssetsQualityLevel.High || globalPlayerAssetsLevel == PlayerAssetsQualityLevel.VeryHigh);
    }
    
    public static bool UseMaximumLODBias()
    {
        return (globalPlayerAssetsLevel == PlayerAssetsQualityLevel.VeryHigh);
    }

    public static PlayerAssetsQualityLevel GetPlayerAssetQuality()
    {
        return globalPlayerAssetsLevel;
    }

    public static int GetPlayerTextureReduction()
    {
		return 1;
    }

    public static int GetPlayerAccessoryCount()
    {
        switch (globalPlayerAccessoriesLevel)
        {
            case PlayerAccessoriesQualityLevel.Full:
                return 99;

            case PlayerAccessoriesQualityLevel.Limited:
                return 2;

            case PlayerAccessoriesQualityLevel.HeadOnly:
                return 1;

            default:
                return 0;
        }
    }

    /// <summary>
    /// BaseWithTones and Full both allow 999 tones; BaseOnly and any value outside the enum allow
    /// 1.
    /// </summary>
    public static int GetMaximumSkinTones()
    {
        switch (globalPlayerHeadLevel)
        {
            case PlayerHeadQualityLevel.BaseOnly:
                return 1;

            case PlayerHeadQualityLevel.BaseWithTones: 
            case PlayerHeadQualityLevel.Full:
                return 999;

            default:
                return 1;
        }
    }

	/// <summary>
	/// Fixed true, so AreStadiumFlagsEnabled and UsePlayerLightProbes are false and
	/// UseSimpleLightmaps is true at every quality level.
	/// </summary>
	public static bool UseLowDetailEnvironments()
	{
		return true;
	}
	
	public static bool IsMeshOptimized()
	{
		return true;
	}
	
	public static bool DestroyUnusedAccessories()
	{
		return true;
	}
	
	public static bool TextureCoordinatesAreInverted()
	{
		return false;
	}

    /// <summary>
    /// MediumExtended and above.
    /// </summary>
    public static bool UsePlayerDirt()
    {
        return (globalShaderLevel >= ShaderQualityLevel.MediumExtended);
    }

    public static bool UsePlayerLightProbes()
    {
		return (UseLowDetailEnvironments() == false);
    }

    public static bool UseSimpleLightmaps()
    {
		return UseLowDetailEnvironments();
    }

    public static bool UsePlayerBlendShapes()
    {
        return false;
    }

    /// <summary>
    /// Minimum and Low zero the bias; MipMapBias routes every value through here, so a bias of -0.5
    /// becomes 0.0 at Low but stays -0.5 at Medium.
    /// </summary>
    public static float ConvertTextureBias(float desiredBias)
    {
        if (globalShaderLevel < ShaderQualityLevel.Medium)
        {
            return 0.0f;
        }
        return desiredBias;
    }
    
    public static bool AreDebugFeaturesEnabled()
    {
        bool supportsInspect = false;
        return supportsInspect;
    }

    /// <summary>
    /// Inverted texture coordinates would flip the meaning of ForceInverted; since
    /// TextureCoordinatesAreInverted returns false, the result equals globalForceInverted.
    /// </summary>
    public static bool ShouldForceInverted()
    {
        if (TextureCoordinatesAreInverted())
        {
            return !globalForceInverted;
        }
        return globalForceInverted;
    }

    public static bool AreSettingsDirty()
    {
        return globalDirtyFrame;
    }
    
    public static bool AreSettingsInitialized()
    {
        return globalSettingsInitialized;
    }
    
    /// <summary>
    /// Sets the static and Unity's global shader LOD together, so GetShaderLOD and the engine agree
    /// only while shader changes go through this method.
    /// </summary>
    public void UpdateShaderQuality()
    {
        globalShaderLevel = ShaderLevel;
        Shader.globalMaximumLOD = ConvertShaderQualityToLOD(ShaderLevel);
    }

    public void UpdateReflectionQuality()
    {
        globalReflectionLevel = ReflectionLevel;
    }
    
    public void UpdateFieldDegradationQuality()
    {
        globalFieldDegradationLevel = FieldDegradationLevel;
    }

    public void UpdateShadowQuality()
    {
        globalShadowLevel = ShadowLevel;
    }

    public void UpdatePlayerAssetsQuality()
    {
        globalPlayerAssetsLevel = PlayerAssetsLevel;
    }

    public void UpdatePlayerAccessoriesQuality()
    {
        globalPlayerAccessoriesLevel = PlayerAccessoriesLevel;
    }

    public void UpdatePlayerHeadQuality()
    {
        globalPlayerHeadLevel = PlayerHeadLevel;
    }

    /// <summary>
    /// The static is written first because IsChangingMsaa reads it. At Default, Unity's setting is
    /// left as is; otherwise it is replaced, with Off and the FXAA levels writing 0.
    /// </summary>
    public void UpdateAntiAliasingQuality()
    {
        globalAntiAliasingLevel = AntiAliasingLevel;
        if (GraphicsSettings.IsChangingMsaa())
        {
            QualitySettings.antiAliasing = GetMsaaValueForQuality();
        }
    }
    
    public void UpdatePostProcessingQuality()
    {
        globalPostProcessingLevel = PostProcessingLevel;
    }
        
    /// <summary>
    /// Publishes the flags that have no dedicated Update method, including the dirty flag.
    /// </summary>
    public void UpdateStaticStates()
    {
        globalAllowDebugFeatures = AllowDebugFeatures;
        globalForceInverted = ForceInverted;
        globalDirtyFrame = dirtyFrame;
    }
    
    /// <summary>
    /// The Android preset leaves field degradation, accessories and head quality at their inspector
    /// values.
    /// </summary>
    private void SetupForAndroid()
    {
        ShaderLevel = ShaderQualityLevel.Low;
        AntiAliasingLevel = AntiAliasingQualityLevel.Default;
        PostProcessingLevel = PostProcessingQualityLevel.Off;
        ReflectionLevel = ReflectionQualityLevel.Off;
        ShadowLevel = ShadowQualityLevel.Blob;
        PlayerAssetsLevel = PlayerAssetsQualityLevel.Low;
    }
    
    private void SetupForIOS()
    {
        ShaderLevel = ShaderQualityLevel.Medium;
        AntiAliasingLevel = AntiAliasingQualityLevel.Default;
        PostProcessingLevel = PostProcessingQualityLevel.Off;
        ReflectionLevel = ReflectionQualityLevel.Off;
        FieldDegradationLevel = FieldDegradationQualityLevel.Off;
        ShadowLevel = ShadowQualityLevel.Blob;
        PlayerAssetsLevel = PlayerAssetsQualityLevel.Low;
    }
    
    private void SetupForPs4()
    {
        ShaderLevel = ShaderQualityLevel.High;
        AntiAliasingLevel = AntiAliasingQualityLevel.Default;
        PostProcessingLevel = PostProcessingQualityLevel.High;
        ReflectionLevel = ReflectionQualityLevel.Full;
        FieldDegradationLevel = FieldDegradationQualityLevel.Full;
        ShadowLevel = ShadowQualityLevel.DefaultHigh;
        PlayerAssetsLevel = PlayerAssetsQualityLevel.VeryHigh;
    }

    /// <summary>
    /// Compared with the PS4 preset, this uses Medium post-processing, half-resolution reflections
    /// and High rather than VeryHigh player assets.
    /// </summary>
    private void SetupForXboxOne()
    {
        ShaderLevel = ShaderQualityLevel.High;
        AntiAliasingLevel = AntiAliasingQualityLevel.Default;
        PostProcessingLevel = PostProcessingQualityLevel.Medium;
        ReflectionLevel = ReflectionQualityLevel.HalfResolution;
        FieldDegradationLevel = FieldDegradationQualityLevel.Full;
        ShadowLevel = ShadowQualityLevel.DefaultHigh;
        PlayerAssetsLevel = PlayerAssetsQualityLevel.High;
    }
    
    /// <summary>
    /// Chooses a preset from Unity's quality index by its position in QualitySettings.names: index
    /// 0 gets the minimum preset, below the middle the low one, exactly the middle the medium one,
    /// between the middle and the last MediumExtended, and the last High. With six names the middle
    /// is 3 and the last is 5, so indices 1 and 2 are low and 4 is MediumExtended.
    /// </summary>
    private void SetupForPC()
    {
        string[] names = QualitySettings.names;
        int currentQuality = QualitySettings.GetQualityLevel();
        int minimumIndex = 0;
        // With two names the middle and the last are both 1, so the top index takes the medium
        // branch and the High branch is never reached; with one name index 0 always takes the
        // minimum branch.
        int mediumIndex = names.Length / 2;
        int extremeIndex = names.Length - 1;
        
        AntiAliasingLevel = AntiAliasingQualityLevel.Default;

        if (currentQuality <= minimumIndex)
        {
            ShaderLevel = ShaderQualityLevel.Minimum;
            PostProcessingLevel = PostProcessingQualityLevel.Off;
            ReflectionLevel = ReflectionQualityLevel.Off;
            FieldDegradationLevel = FieldDegradationQualityLevel.Off;
            ShadowLevel = ShadowQualityLevel.Off;
            PlayerAssetsLevel = PlayerAssetsQualityLevel.Low;
        }
        else if (currentQuality < mediumIndex)
        {
            ShaderLevel = ShaderQualityLevel.Medium;
            PostProcessingLevel = PostProcessingQualityLevel.Off;
            ReflectionLevel = ReflectionQualityLevel.Off;
            FieldDegradationLevel = FieldDegradationQualityLevel.Off;
            ShadowLevel = ShadowQualityLevel.Blob;
            PlayerAssetsLevel = PlayerAssetsQualityLevel.Low;
        }
        else if (currentQuality == mediumIndex)
        {
            ShaderLevel = ShaderQualityLevel.Medium;
            PostProcessingLevel = PostProcessingQualityLevel.Low;
            ReflectionLevel = ReflectionQualityLevel.Off;
            FieldDegradationLevel = FieldDegradationQualityLevel.Off;
            ShadowLevel = ShadowQualityLevel.DefaultHigh;
            PlayerAssetsLevel = PlayerAssetsQualityLevel.Medium;
        }
        else
        {
            if (currentQuality < extremeIndex)
            {
                ShaderLevel = ShaderQualityLevel.MediumExtended;
                PostProcessingLevel = PostProcessingQualityLevel.Medium;
                ReflectionLevel = ReflectionQualityLevel.Off;
                PlayerAssetsLevel = PlayerAssetsQualityLevel.High;
            }
            else
            {
                ShaderLevel = ShaderQualityLevel.High;
                PostProcessingLevel = PostProcessingQualityLevel.High;
                ReflectionLevel = ReflectionQualityLevel.Full;
                PlayerAssetsLevel = PlayerAssetsQualityLevel.VeryHigh;
            }
            
            // Shared by both upper branches, so only shader, post-processing, reflection and
            // player asset levels differ between them.
            FieldDegradationLevel = FieldDegradationQualityLevel.Full;
            ShadowLevel = ShadowQualityLevel.DefaultHigh;
        }
    }
    
    /// <summary>
    /// The order matters: the preset rewrites the instance fields first, then each Update method
    /// copies them into the statics. Accessories and head quality have no preset, so they always
    /// come from the inspector.
    /// </summary>
    void Awake()
    {
        globalSettingsInitialized = true;
        
        if (OverridePlatformDefaults == false)
        {
            SetupForAndroid();
        }
        
        UpdateShaderQuality();
        UpdateReflectionQuality();
        UpdateFieldDegradationQuality();
        UpdateShadowQuality();
        UpdatePlayerAssetsQuality();
        UpdatePlayerAccessoriesQuality();
        UpdatePlayerHeadQuality();
        // Resolves Default into an explicit level from Unity's current MSAA so
        // UpdateAntiAliasingQuality writes it back and the static never holds Default after Awake;
        // antiAliasing 4 becomes MSAAx4 and writes 4, while 1 becomes Off and writes 0.
        if (AntiAliasingLevel == AntiAliasingQualityLevel.Default)
        {
            AntiAliasingLevel = GetMsaaQualityForValue(QualitySettings.antiAliasing);
        }
        UpdateAntiAliasingQuality();
        UpdatePostProcessingQuality();
        // Cleared before UpdateStaticStates so the static dirty flag also starts false.
        dirtyFrame = false;
        UpdateStaticStates();
    }
    
    /// <summary>
    /// Only the dirty flag is reset; every other static keeps the destroyed instance's values.
    /// </summary>
    void OnDestroy()
    {
        globalDirtyFrame = false;
    }
}
