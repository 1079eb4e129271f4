/*
 * Gives an enum member a single string through [Label("...")], read back with value.GetLabel() by
 * reflecting on the enum field whose name equals value.ToString().
 */
using System;
using UnityEngine;

/// <summary>
/// Attribute: string
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class LabelAttributeBase : Attribute
{
    protected LabelAttributeBase(string label)
    {
        this.Label = label;
    }

    public string Label { get; private set; }

    // T : type of derived-class
    public static string Get<T>(Enum value) where T : LabelAttributeBase
    {
        // For a flags combination such as "A, B", or a number cast to the enum, no field has that
        // name, so the lookup below throws instead of returning a label.
        string name = value.ToString();
        System.Reflection.FieldInfo fieldInfo = value.GetType().GetField(name);
        Attribute attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(T));
        LabelAttributeBase baseAttribute = (LabelAttributeBase)attribute;
        return baseAttribute.Label;
    }
}

/// <summary>
/// Attribute: string
/// </summary>
public class LabelAttribute : LabelAttributeBase
{
    public LabelAttribute(string label) : base(label) { }
}

/// <summary>
/// Extensions for LabelAttribute
/// </summary>
public static class LabelAttributeExtensions
{
    public static string GetLabel(this Enum value)
    {
        return LabelAttributeBase.Get<LabelAttribute>(value);
    }
}
