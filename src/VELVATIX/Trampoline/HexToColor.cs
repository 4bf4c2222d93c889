/*
 * Reads the first six characters as "RRGGBB" pairs into an opaque colour. For example, "FF8000"
 * gives 255, 128, 0, 255; a leading '#' fails to parse.
 */
using UnityEngine;
using System.Globalization;

namespace VELVATIX.Trampoline
{
	public static class HexToColor {
		
		public static Color ColorFromHexString(string theString) {
			byte r = byte.Parse (theString.Substring (0, 2),NumberStyles.HexNumber);
			byte g = byte.Parse (theString.Substring (2, 2),NumberStyles.HexNumber);
			byte b = byte.Parse (theString.Substring (4, 2),NumberStyles.HexNumber);
			
			return new Color32( r, g, b, 255 );
	    }
	}
}
