using System;
using System.Text;

/// <summary>
/// Encodes a value (the Uiid) so it can be put into a URL query: URL-safe Base64 of its UTF-8
/// bytes ('+' → '-', '/' → '_', no '=' padding).
/// </summary>
public static class CY_Encoder
{
	public static string GetEncodedString(string _value)
	{
		if (string.IsNullOrEmpty(_value)) {
			return string.Empty;
		}
		string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(_value));
		return base64.TrimEnd('=').Replace('+', '-').Replace('/', '_');
	}
}
