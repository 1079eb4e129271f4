/*
 * Lets an enum member carry an int[] through [IntArray(...)] and read it back with
 * value.GetIntArray(). That call looks up the enum field named by value.ToString() and returns the
 * attribute's Values.
 */
using System;
using UnityEngine;

/// <summary>
/// Attribute: int[].
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public class IntArrayAttributeBase : Attribute
{
    protected IntArrayAttributeBase(int[] values)
    {
        Values = values;
    }

    public int[] Values { get; private set; }

    // T : type of derived-class
    public static int[] Get<T>(Enum value) where T : IntArrayAttributeBase
    {
        // A number cast to the enum or a flags combination has no field with this name. A member
        // without the attribute leaves attribute null, so reading Values throws.
        string name = value.ToString();
        System.Reflection.FieldInfo fieldInfo = value.GetType().GetField(name);
        Attribute attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(T));
        IntArrayAttributeBase baseAttribute = (IntArrayAttributeBase)attribute;
        return baseAttribute.Values;
    }
}

/// <summary>
/// Attribute: int[].
/// </summary>
public class IntArrayAttribute : IntArrayAttributeBase
{
    public IntArrayAttribute(int[] values) : base(values) { }
}

/// <summary>
/// Extensions for IntArrayAttribute.
/// </summary>
public static class IntArrayAttributeExtensions
{
    public static int[] GetIntArray(this Enum value)
    {
        return IntArrayAttributeBase.Get<IntArrayAttribute>(value);
    }
}
