/*
 * Declares the enums naming top bar button styles, panel grid layouts, screen aspect ratios and
 * device types.
 */
namespace VELVATIX.Trampoline {
	public enum TopBarButtonType {
		/// <summary>
		/// SuperVision has only a circle form, while every other button has both a bar and a circle
		/// form.
		/// </summary>
		SuperVision_Circle,
		Parents_Bar,
		Parents_Circle,
		Settings_Bar,
		Settings_Circle,
		InAppPurchase_Bar,
		InAppPurchase_Circle,
		Custom_Bar,
		Custom_Circle
	}

	public enum PanelType {
		/// <summary>
		/// None comes first, so it has value 0, which is what an unset PanelType holds.
		/// </summary>
		None, 
		ThreeColumn_OneRow,
		ThreeColumn_TwoRows, 
		FourColumn_OneRow, 
		FiveColumn_OneRow,
		FiveColumn_TwoRows, 
		SevenColumn_OneRow,
		SevenColumn_TwoRows,

		Large_TwoColumns_TwoRows, 
		Large_ThreeColumns_OneRow,
		Large_FourColumns_OneRow, 
		Large_FourColumns_TwoRows, 
		Large_FiveColumns_OneRow,
		Large_FiveColumns_TwoRows
	}

	/// <summary>
	/// Screen width over height, widest first; numbered from 0 in a row for ScreenSettings.
	/// </summary>
	public enum AspectRatio {
		Two_One,
		Sixteen_Nine,
		Sixteen_Ten,
		Three_Two,
		Four_Three,
		Square,
		Three_Four,
		Two_Three,
		Ten_Sixteen,
		Nine_Sixteen,
		One_Two
	}

	public enum ScreenType {
		Phone,
		Tablet
	}
}
