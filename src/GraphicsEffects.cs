/// <summary>
/// Eight graphics effects, from AntiAliasing at 0 through GodRays at 7.
/// </summary>
public enum GraphicsEffects
{
	AntiAliasing,
	AmplifyColor,
	Blur,
	ColorCorrection,
	Dof,
	SSAO,
	Fog,
	GodRays
}
