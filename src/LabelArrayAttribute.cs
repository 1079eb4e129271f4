/*
 * Attaches a string[] to an enum member through [LabelArray(...)] and returns it with
 * value.GetLabels(). That call finds the enum field named by value.ToString() and reads the
 * LabelArrayAttribute on it.
 */
using System;
using UnityEngine;

/// <summary>
/// Attribute: string[].
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class LabelArrayAttributeBase : Attribute
{
    protected LabelArrayAttributeBase(string[] values)
    {
        Values = values;
    }

    public string[] Values { get; private set; }

    // T : type of derived-class
    public static string[] Get<T>(Enum value) where T : LabelArrayAttributeBase
    {
        string name = value.ToString();
        System.Reflection.FieldInfo fieldInfo = value.GetType().GetField(name);
        // GetCustomAttribute matches T or a type derived from it. If the member has no such
        // attribute the result is null and reading Values throws; a value with no named member
        // leaves fieldInfo null.
        Attribute attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(T));
        LabelArrayAttributeBase baseAttribute = (LabelArrayAttributeBase)attribute;
        return baseAttribute.Values;
    }
}

/// <summary>
/// Attribute: string[].
/// </summary>
public class LabelArrayAttribute : LabelArrayAttributeBase
{
    public LabelArrayAttribute(string[] values) : base(values) { }
}

/// <summary>
/// Extensions for LabelArrayAttribute.
/// </summary>
public static class LabelArrayAttributeExtensions
{
    public static string[] GetLabels(this Enum value)
    {
        return LabelArrayAttributeBase.Get<LabelArrayAttribute>(value);
    }
}
