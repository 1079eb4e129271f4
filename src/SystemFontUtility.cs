using System.Text;

/// <summary>
/// Text measuring for system-font labels, with a fixed width per character: a narrow character
/// is half the font size wide, a wide one (CJK, kana, hangul, full-width forms) the full size.
/// Widths are in pixels; a multi-line text measures as its widest line.
/// </summary>
public static class SystemFontUtility
{
	public static bool IsWide(char c)
	{
		return (c >= 0x1100 && c <= 0x115F) || (c >= 0x2E80 && c <= 0xA4CF) || (c >= 0xAC00 && c <= 0xD7A3)
			|| (c >= 0xF900 && c <= 0xFAFF) || (c >= 0xFE30 && c <= 0xFE4F) || (c >= 0xFF00 && c <= 0xFF60)
			|| (c >= 0xFFE0 && c <= 0xFFE6);
	}

	public static int GetCharWidth(char c, int size)
	{
		return IsWide(c) ? size : size / 2;
	}

	public static int GetWidth(string text, int size)
	{
		if (string.IsNullOrEmpty(text))
		{
			return 0;
		}
		int widest = 0;
		int width = 0;
		foreach (char c in text)
		{
			if (c == '\n')
			{
				width = 0;
				continue;
			}
			if (c == '\r')
			{
				continue;
			}
			width += GetCharWidth(c, size);
			if (width > widest)
			{
				widest = width;
			}
		}
		return widest;
	}

	/// <summary>
	/// Breaks text into lines no wider than width: existing line breaks stay, and a line is
	/// broken before the character that would overflow it (at least one character per line).
	/// </summary>
	public static string MakeLineString(string text, int size, int width)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		StringBuilder sb = new StringBuilder(text.Length + 8);
		int lineWidth = 0;
		foreach (char c in text)
		{
			if (c == '\r')
			{
				continue;
			}
			if (c == '\n')
			{
				sb.Append('\n');
				lineWidth = 0;
				continue;
			}
			int w = GetCharWidth(c, size);
			if (lineWidth > 0 && lineWidth + w > width)
			{
				sb.Append('\n');
				lineWidth = 0;
			}
			sb.Append(c);
			lineWidth += w;
		}
		return sb.ToString();
	}
}
