// Stand-in for UnityEngine.ColorUtility (the Unity engine): reads "#RGB", "#RGBA", "#RRGGBB" and "#RRGGBBAA" colour strings.
using System.Globalization;

namespace UnityEngine
{
	public static class ColorUtility
	{
		/// <summary>
		/// True and the colour when htmlString is '#' and 3, 4, 6 or 8 hex digits (alpha 1 when not
		/// given); false and clear black otherwise.
		/// </summary>
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = new Color(0f, 0f, 0f, 0f);
			if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#')
			{
				return false;
			}
			string hex = htmlString.Substring(1);
			if (hex.Length == 3 || hex.Length == 4)
			{
				// One digit per channel: "F" stands for "FF".
				string wide = string.Empty;
				foreach (char c in hex)
				{
					wide += new string(c, 2);
				}
				hex = wide;
			}
			if (hex.Length == 6)
			{
				hex += "FF";
			}
			uint value;
			if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
			{
				return false;
			}
			color = new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
			return true;
		}
	}
}
