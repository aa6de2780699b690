/*
 * Gathers layer names as string constants so callers share one spelling; each value must match a
 * layer name set up in the Unity project for a name-based lookup to find it.
 */
namespace Game
{
	public class Layers
	{
		public const string kDefault = "Default";
		public const string kFence = "Fence";
		public const string kUI = "UI"; 
		public const string kStrikeZone = "StrikeZone";
		public const string kBaseball = "Baseball";
		public const string kAvoidPitch = "AvoidPitch";
		public const string kHitByPitch = "HitByPitch";
		public const string kFielder = "Fielder";
		public const string kBakedLight = "BakedLight";
		public const string kPlayer = "Player";
		public const string kBatDrop = "BatDrop";
		public const string kUI3D = "UITeamSelectLeftLogo";
		public const string kRenderedMainCamera = "RenderedMainCamera";
		public const string kRenderedFirstBaseCamera = "RenderedFirstBaseCamera";
		public const string kRenderedThirdBaseCamera = "RenderedThirdBaseCamera";
		/// <summary>
		/// These three combine the BakedLight layer name with each rendered camera name, one per
		/// camera.
		/// </summary>
		public const string kBakedLight_RenderedMainCamera = "BakedLight_RenderedMainCamera";
		public const string kBakedLight_RenderedFirstBaseCamera = "BakedLight_RenderedFirstBaseCamera";
		public const string kBakedLight_RenderedThirdBaseCamera = "BakedLight_RenderedThirdBaseCamera";
	}
}
