/*
 * Marks enum members with a URL string through UrlAttribute; GetUrl returns that string for a
 * value via LabelAttributeBase.Get<UrlAttribute>.
 */
using UnityEngine;
using System;

//URL定義属性
namespace Network
{
	//属性
    public class UrlAttribute : LabelAttributeBase
    {
        public UrlAttribute(string str) : base(str) 
        {
        }
		
    }
	
	//拡張メソッド
    public static class UrlAttributeExtensions
    {
        public static string GetUrl(this System.Enum value)
        {
            return LabelAttributeBase.Get<UrlAttribute>(value);
        }
    }
}
