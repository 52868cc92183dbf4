/*
 * Converts Unity colours to and from hex strings and packed 32-bit RGBA integers. Hex is written
 * as RRGGBB, with AA added only below full alpha, and read back by parsing it into a uint that
 * UintToColor splits into bytes from high to low.
 */
using UnityEngine;

public static class ColorUtils
{
		public static string ColorToHex(Color color)
		{
				Color32 color32 = color;
				string hex = color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2");
				// Alpha is appended only when not opaque, so opaque colours give six digits.
				if (color32.a < 255)
						hex += color32.a.ToString("X2");
				return hex;
		}

		public static Color HexToColor(string hex)
		{
				uint value;
				// Six digits, as ColorToHex gives an opaque colour, are read as fully opaque.
				if (hex != null && hex.Length == 6)
						hex += "FF";
				// Null or invalid hex logs a warning and falls back to 0, which is transparent
				// black.
				if (!uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out value))
				{
						Log.Warn("Parse argument failed!", hex);
						value = 0;
				}
				return UintToColor(value);
		}

		public static Color UintToColor(uint value)
		{
				// Red comes from the top byte: 0xFF8000C0 gives r=1, g≈0.50, b=0, a≈0.75.
				float r = ((value >> 24) & 0xFF) / 255.0f;
				float g = ((value >> 16) & 0xFF) / 255.0f;
				float b = ((value >> 8) & 0xFF) / 255.0f;
				float a = (value & 0xFF) / 255.0f;
				return new Color(r, g, b, a);
		}

		public static uint ColorToUint(Color c)
		{
				return (uint)(
						((uint)(c.r * 255) << 24) |
						((uint)(c.g * 255) << 16) |
						((uint)(c.b * 255) << 8) |
						((uint)(c.a * 255) << 0));
		}
}
