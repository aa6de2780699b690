/*
 * String constants whose values spell out their own names, except kUIMainCamera, whose value drops
 * the k.
 */
namespace Game
{
	public static class Tags
	{
        /// <summary>
        /// Using these constants instead of literals turns a misspelt name into a compile error
        /// rather than a silent mismatch.
        /// </summary>
        public const string SceneInitialization = "SceneInitialization";

        public const string BootstrapInitialization = "BootstrapInitialization";

        public const string CameraInitialization = "CameraInitialization";

        public const string kUIMainCamera = "UIMainCamera";

        /// <summary>
        /// Because these are const, their values are copied into each calling assembly at compile
        /// time, so callers must be rebuilt after a value changes.
        /// </summary>
        public const string UIBackgroundLayer = "UIBackgroundLayer";

        public const string UIMenuLayer0 = "UIMenuLayer0";

        public const string UIMenuLayer1 = "UIMenuLayer1";

        public const string UIPauseMenuLayer = "UIPauseMenuLayer";

        public const string UIPopupLayer = "UIPopupLayer";

        public const string UITRCLayer = "UITRCLayer";

        public const string UIIndependantMenuLayer = "UIIndependantMenuLayer";

        public const string UIIndependantMenu = "UIIndependantMenu";

        public const string UIScreenWipeMenu = "UIScreenWipeMenu";

        public const string MainMenusStadium = "MainMenusStadium";

        public const string ChairSet = "ChairSet";

		public const string NoChair = "NoChair";

		public const string CrowdMaleMaterial = "CrowdMaleMaterial";

		public const string CrowdFemaleMaterial = "CrowdFemaleMaterial";
	}
}
