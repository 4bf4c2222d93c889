/*
 * Holds layout values for the more-apps UI: camera orthographic size, panel types for single-row,
 * double-row and large-icon layouts, button size and bar heights. Initialize builds one phone
 * entry and one tablet entry for every AspectRatio value and stores them in two static
 * dictionaries. SetCurrentSettings then picks one into the static currentSettings. Initialize must
 * run first, or the dictionaries are still null. Tablets get the SevenColumn or FiveColumn panel
 * types where phones at the same ratio get FourColumn or ThreeColumn.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VELVATIX.Trampoline
{
	public class ScreenSettings
	{
		/// <summary>
		/// Top bar heights per device and orientation. After the table is built they also become
		/// each entry's moreAppsHeaderHeight.
		/// </summary>
		const float phoneLandscapeTopBarHeight = 1.5f;
		const float phonePortraitTopBarHeight = 2.1f;

		const float tabletLandscapeTopBarHeight = 1.25f;
		const float tabletPortraitTopBarHeight = 1.55f;

		/// <summary>
		/// Button sizes per device and orientation. The landscape ratios and Square use the
		/// landscape pair; the portrait ratios use the portrait pair.
		/// </summary>
		const float moreAppsButtonSizeLandscapePhone = 5.75f;
		const float moreAppsButtonSizeLandscapeTablet = 5.0f;
		const float moreAppsButtonSizePortraitPhone = 9.0f;
		const float moreAppsButtonSizePortraitTablet = 7.0f;

		/// <summary>
		/// Set only by SetCurrentSettings. It refers to the dictionary entry itself, since
		/// ScreenSettings is a class, so changing its fields also changes the stored entry.
		/// </summary>
		public static ScreenSettings currentSettings;
		
		/// <summary>
		/// These instance defaults remain for any AspectRatio value that no case in Initialize
		/// names.
		/// </summary>
		public float orthographicSize = 1;
		
		public PanelType singleRowPanelType = PanelType.FourColumn_OneRow;
		public PanelType preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
		public PanelType largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
		
		public float moreAppsHeaderHeight = 1.25f;
		public float moreAppsButtonSize = 5f;
		public float topBarHeight = 1.5f;
		
		/// <summary>
		/// Keyed by AspectRatio and filled by Initialize. Each call replaces both dictionaries with
		/// fresh ones, so repeated calls rebuild rather than add duplicates.
		/// </summary>
		private static Dictionary<AspectRatio, ScreenSettings> phoneSettingsDictionary;
		private static Dictionary<AspectRatio, ScreenSettings> tabletSettingsDictionary;
		
		public static void Initialize() {
			phoneSettingsDictionary = new Dictionary<AspectRatio, ScreenSettings>();
			tabletSettingsDictionary = new Dictionary<AspectRatio, ScreenSettings>();
			
			// Counts the enum's names and casts each index from 0 to count-1 back to AspectRatio.
			// This assumes the values run from 0 without gaps; otherwise some declared ratios get
			// no entry and a lookup of them throws.
			int aspectCount = System.Enum.GetNames( typeof(AspectRatio) ).Length;
			
			for (int i = 0; i < aspectCount; i++) {
				ScreenSettings phoneSettings = new ScreenSettings();
				ScreenSettings tabletSettings = new ScreenSettings();
				
				// Each case sets both entries. Within one orientation, only the orthographic size
				// changes from case to case.
				switch((AspectRatio)i) {
				// Orthographic size is half the visible height, so the visible half-width is size
				// times aspect; here 5.5 × 2 gives 11 on phones.
				case AspectRatio.Two_One:
					phoneSettings.orthographicSize = 5.5f;
					phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
					phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;

					tabletSettings.orthographicSize = 6.5f;
					tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
					tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
					break;
					
				// Same values as Two_One, so a 16:9 phone shows 5.5 × 1.78 ≈ 9.8 units of
				// half-width.
				case AspectRatio.Sixteen_Nine:
					phoneSettings.orthographicSize = 5.5f;
					phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
					phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;

					tabletSettings.orthographicSize = 6.5f;
					tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
					tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
					break;
					
				// From here on, sizes grow as the ratio narrows, keeping the phone half-width near
				// 9.3 units: 5.85 × 1.6 = 9.36.
				case AspectRatio.Sixteen_Ten:
					phoneSettings.orthographicSize = 5.85f;
					phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
					phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;

					tabletSettings.orthographicSize = 6.75f;
					tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
					tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
					break;
					
				// 6.25 × 1.5 = 9.375 for phones; tablets keep the Sixteen_Ten value 6.75.
				case AspectRatio.Three_Two:
					phoneSettings.orthographicSize = 6.25f;
					phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
					phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;

					tabletSettings.orthographicSize = 6.75f;
					tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
					tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
					break;
					
				// 7 × 1.333 ≈ 9.33 for phones, and 7.5 for tablets.
				case AspectRatio.Four_Three:
					phoneSettings.orthographicSize = 7.0f;
					phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
					phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;

					tabletSettings.orthographicSize = 7.5f;
					tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
					tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
					break;
					
				// Square keeps the landscape panel types, button sizes and bar heights; only the
				// orthographic size becomes 9.5 for both devices.
				case AspectRatio.Square:
					phoneSettings.orthographicSize = 9.5f;
					phoneSettings.singleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.FourColumn_OneRow;
					phoneSettings.largeIconsPanelType = PanelType.Large_ThreeColumns_OneRow;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapePhone;
					phoneSettings.topBarHeight = phoneLandscapeTopBarHeight;

					tabletSettings.orthographicSize = 9.5f;
					tabletSettings.singleRowPanelType = PanelType.SevenColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.SevenColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FiveColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizeLandscapeTablet;
					tabletSettings.topBarHeight = tabletLandscapeTopBarHeight;
					break;
					
					
					
				// First portrait ratio. Phones move to three columns and tablets to five, with
				// portrait button sizes 9 and 7 and bar heights 2.1 and 1.55. From here on, both
				// devices share one orthographic size: 12.5 × 0.75 = 9.375.
				case AspectRatio.Three_Four:
					phoneSettings.orthographicSize = 12.5f;
					phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
					phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
					phoneSettings.topBarHeight = phonePortraitTopBarHeight;

					tabletSettings.orthographicSize = 12.5f;
					tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
					tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
					break;
					
				// 14 × 0.667 ≈ 9.33.
				case AspectRatio.Two_Three:
					phoneSettings.orthographicSize = 14f;
					phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
					phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
					phoneSettings.topBarHeight = phonePortraitTopBarHeight;

					tabletSettings.orthographicSize = 14f;
					tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
					tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
					break;
					
				// 15 × 0.625 = 9.375.
				case AspectRatio.Ten_Sixteen:
					phoneSettings.orthographicSize = 15f;
					phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
					phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
					phoneSettings.topBarHeight = phonePortraitTopBarHeight;

					tabletSettings.orthographicSize = 15f;
					tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
					tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
					break;
					
				// 16.5 × 0.5625 ≈ 9.28.
				case AspectRatio.Nine_Sixteen:
					phoneSettings.orthographicSize = 16.5f;
					phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
					phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
					phoneSettings.topBarHeight = phonePortraitTopBarHeight;

					tabletSettings.orthographicSize = 16.5f;
					tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
					tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
					break;
					
				// Narrowest ratio: 18.5 × 0.5 = 9.25.
				case AspectRatio.One_Two:
					phoneSettings.orthographicSize = 18.5f;
					phoneSettings.singleRowPanelType = PanelType.ThreeColumn_OneRow;
					phoneSettings.preferDoubleRowPanelType = PanelType.ThreeColumn_TwoRows;
					phoneSettings.largeIconsPanelType = PanelType.Large_TwoColumns_TwoRows;
					phoneSettings.moreAppsButtonSize = moreAppsButtonSizePortraitPhone;
					phoneSettings.topBarHeight = phonePortraitTopBarHeight;

					tabletSettings.orthographicSize = 18.5f;
					tabletSettings.singleRowPanelType = PanelType.FiveColumn_OneRow;
					tabletSettings.preferDoubleRowPanelType = PanelType.FiveColumn_TwoRows;
					tabletSettings.largeIconsPanelType = PanelType.Large_FourColumns_TwoRows;
					tabletSettings.moreAppsButtonSize = moreAppsButtonSizePortraitTablet;
					tabletSettings.topBarHeight = tabletPortraitTopBarHeight;
					break;
				}
				
				// Copied after the switch so each header matches its own top bar, for example 1.5
				// for a landscape phone and 1.55 for a portrait tablet.
				phoneSettings.moreAppsHeaderHeight = phoneSettings.topBarHeight;
				tabletSettings.moreAppsHeaderHeight = tabletSettings.topBarHeight;

				// Each index is cast once per fresh dictionary, so Add never meets a repeated key
				// here.
				phoneSettingsDictionary.Add((AspectRatio)i, phoneSettings);
				tabletSettingsDictionary.Add((AspectRatio)i, tabletSettings);
			}
		}

		/// <summary>
		/// An unknown ratio throws KeyNotFoundException. A screen type other than Phone or Tablet
		/// leaves currentSettings as it was.
		/// </summary>
		public static void SetCurrentSettings(AspectRatio theApsectRatio, ScreenType theScreenType) {
			if(theScreenType == ScreenType.Phone) {
				currentSettings = phoneSettingsDictionary[theApsectRatio];
			} else if(theScreenType == ScreenType.Tablet) {
				currentSettings = tabletSettingsDictionary[theApsectRatio];
			}
		}
	}
}
