/*
 * Defines two string-carrying attributes for enum members and extension methods that read them
 * back. Each lookup goes through LabelAttributeBase.Get with the matching attribute type.
 */
using System;

namespace PlayerAvatar
{
	public class IdntAttribute : LabelAttributeBase
	{
		public IdntAttribute(string str) : base(str)
		{
		}
	}
 
	public static class IdntAttributeExtensions
	{
		public static string GetIdnt(this Enum value)
		{
			return LabelAttributeBase.Get<IdntAttribute>(value);
		}
	}
 
	public class NameFormatAttribute : LabelAttributeBase
	{
		public NameFormatAttribute(string str) : base(str)
		{
		}
	}
 
	public static class NameFormatAttributeExtensions
	{
		public static string GetNameFormat(this Enum value)
		{
			return LabelAttributeBase.Get<NameFormatAttribute>(value);
		}
	}
}
