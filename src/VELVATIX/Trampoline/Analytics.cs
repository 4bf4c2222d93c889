/*
 * Sends Google Analytics events for menu, more-apps and parent-gate actions through static
 * methods. Awake stores the component in the static instance, and each logging method reaches the
 * GoogleAnalyticsV3 reference through it, so an Analytics object must have woken before any call.
 * Events use thePropertyAppName as their category, with "_MoreApps" appended for more-apps clicks,
 * plus an action naming the control and a label.
 */
using UnityEngine;

namespace VELVATIX.Trampoline {
	public class Analytics : MonoBehaviour {
		/// <summary>
		/// Set in Awake, and each Analytics that wakes later replaces it. It stays null until then,
		/// so static logging calls made earlier throw NullReferenceException.
		/// </summary>
		public static Analytics instance;

		public GoogleAnalyticsV3 googleAnalytics;

		/// <summary>
		/// Shared event category; because it is public and static, changing it at runtime alters
		/// every later event.
		/// </summary>
		public static string thePropertyAppName = "Trampoline_Unity_Test_App";

		public void LogEvent( EventHitBuilder builder ) {
		}
		
		void Awake () {
			instance = this;
		}

		// --- Pressing play on the main menu
		public static void LogPlayButtonPressed() {
		}

		//--------- More Apps Button Pressed ------------
		public static void LogMoreAppsPushed() {
			// Opening the more-apps panel is logged as action "MoreApps" with label "Open"; the
			// other Pushed methods follow the same shape with their own action.
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
                                                     .SetEventCategory(thePropertyAppName)
                                                     .SetEventAction("MoreApps")
                                                     .SetEventLabel("Open"));
		}
		
		public static void LogMoreAppsPulled() {
		}

		//--------- Settings Button Pushed ------------
		public static void LogSettingsPushed() {
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName)
			                                   .SetEventAction("Settings")
			                                   .SetEventLabel("Open"));
		}
		
		public static void LogSettingsPulled() {
		}

		//----------- Supervision ------------------
		public static void LogSupervisionPushed() {
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName)
			                                   .SetEventAction("SuperVision")
			                                   .SetEventLabel("Open"));
		}
		
		public static void LogSupervisionPulled() {
		}

		//----------- Parents' Info Button ------------------
		public static void LogParentsPushed() {
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName)
			                                   .SetEventAction("Parents")
			                                   .SetEventLabel("Open"));
		}
		
		public static void LogParentsPulled() {}
		
		//----------- In-App Purchase ------------------
		public static void LogInAppPurchasePushed() {
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName)
			                                   .SetEventAction("InAppPurchase")
			                                   .SetEventLabel("Open"));
		}
		
		public static void LogInAppPurchasePulled() {}

		//------------- Large Feature -----------
		public static void LogLargeFeatureClicked( string theLinkURL, int theBlockIndex ) {
			// The category gains a suffix here, giving "Trampoline_Unity_Test_App_MoreApps" with
			// the default property name.
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName + "_MoreApps")
			                                   .SetEventAction("Feature")
			                                   .SetEventLabel("AppName"));
		}

		//------------- Split Feature -----------
		public static void LogSplitFeatureClicked( string theLinkURL, int theBlockIndex, int thePanelIndex ) {
			// The panel index goes into the action, so panel 2 logs "Split_Feature_2".
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName + "_MoreApps")
			                                   .SetEventAction("Split_Feature_"+ thePanelIndex)
			                                   .SetEventLabel("AppName"));
		}

		//------------- App Icon -----------
		public static void LogAppIconClicked( string theAppName, string theLinkURL, int theBlockIndex, int thePanelIndex, int theAppIndex ) {
			// The label carries the tapped app's name, so icon taps under action "Large_Icons" are
			// told apart by label.
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName + "_MoreApps")
			                                   .SetEventAction("Large_Icons")
			                                   .SetEventLabel(theAppName));
		}

		/// <summary>
		/// The parent gate logs three outcomes under action "Parent_Gate", told apart by label:
		/// "Open" here, "Pass" on success and "Fail" on failure.
		/// </summary>
		public static void LogParentGatePushed() {
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName)
			                                   .SetEventAction("Parent_Gate")
			                                   .SetEventLabel("Open"));
		}
		
		public static void LogParentGatePulled() {
		}
		
		public static void LogParentGateSuccess() {
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName)
			                                   .SetEventAction("Parent_Gate")
			                                   .SetEventLabel("Pass"));
		}

		public static void LogParentGateFailure() {
			instance.googleAnalytics.LogEvent (new EventHitBuilder()
			                                   .SetEventCategory(thePropertyAppName)
			                                   .SetEventAction("Parent_Gate")
			                                   .SetEventLabel("Fail"));
		}
	}
}
