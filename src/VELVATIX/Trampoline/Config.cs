namespace VELVATIX.Trampoline {
	/// <summary>
	/// Compile-time constants, so every use is baked in at build time and changing a value means
	/// rebuilding every assembly that reads it.
	/// </summary>
	public static class Config {
		public const bool DISABLE_LOCALIZATION = false;
		public const bool DISABLE_MORE_APPS = false;

		//scene to open from play button
		public const string TITLE_SCREEN_SCENE = "title-screen";
		/// <summary>
		/// Points at the title screen constant, so renaming that scene keeps the play button in
		/// step.
		/// </summary>
		public const string SCENE_TO_OPEN_FROM_PLAY_BUTTON = TITLE_SCREEN_SCENE;

		//base URL
		public const string BASE_URL = "http://stage.apps.example/trampoline";

		//update these object markers manually
		public const string PLATFORM 					= "Android";
		/// <summary>
		/// Must match the identifier the platform build uses for this app.
		/// </summary>
		public const string APP_ID 						= "com.example.TrampolineUnityTestApp";
		public const string APP_NAME					= "Unity_Test_App";

		public const bool USE_SUPERVISION_BUTTON		= true;
		public const bool USE_SETTINGS_BUTTON			= true;
		public const bool USE_PARENTS_BUTTON			= true;
		public const bool USE_IN_APP_PURCHASE_BUTTON	= true;

		//flags to switch small settings button on or off depending on the screen type
		public const bool USE_SMALL_SETTINGS_BUTTON_PHONE_LANDSCAPE		= true;
		/// <summary>
		/// Each screen type and orientation has its own flag; only tablet landscape leaves the
		/// small settings button off.
		/// </summary>
		public const bool USE_SMALL_SETTINGS_BUTTON_PHONE_PORTRAIT		= true;
		public const bool USE_SMALL_SETTINGS_BUTTON_TABLET_LANDSCAPE	= false;
		public const bool USE_SMALL_SETTINGS_BUTTON_TABLET_PORTRAIT   	= true;

		//flags to switch small parents button on or off depending on the screen type
		public const bool USE_SMALL_PARENTS_BUTTON_PHONE_LANDSCAPE		= false;
		public const bool USE_SMALL_PARENTS_BUTTON_PHONE_PORTRAIT		= true;
		public const bool USE_SMALL_PARENTS_BUTTON_TABLET_LANDSCAPE		= false;
		public const bool USE_SMALL_PARENTS_BUTTON_TABLET_PORTRAIT   	= true;

		public const string IN_APP_PURCHASE_BUTTON_TEXT					= "Add-Ons";
		/// <summary>
		/// Width is in layout units, not pixels.
		/// </summary>
		public const float 	IN_APP_PURCHASE_BUTTON_WIDTH				= 4.1f;
	}
}
