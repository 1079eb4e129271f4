using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

/// <summary>
/// ISerializable support by reflection for master rows and the save data: every instance field
/// (readonly and private ones included) that is not [NonSerialized] is written under its own name
/// and read back by name. Enums travel as Int32, as SaveData's own restore constructor reads them.
/// </summary>
public static class SerializeHelper
{
	private static FieldInfo[] GetFields(Type type)
	{
		var list = new List<FieldInfo>();
		foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			if (!field.IsDefined(typeof(NonSerializedAttribute), false)) {
				list.Add(field);
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Writes each serialized field of obj into info.
	/// </summary>
	public static void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
	{
		foreach (FieldInfo field in GetFields(obj.GetType())) {
			object value = field.GetValue(obj);
			if (field.FieldType.IsEnum) {
				info.AddValue(field.Name, Convert.ToInt32(value));
			} else {
				info.AddValue(field.Name, value, field.FieldType);
			}
		}
	}

	/// <summary>
	/// Fills obj's fields from info (readonly ones too). A field missing from info keeps its
	/// default. Afterwards AfterSetup runs, so the non-serialized derived fields (parsed values,
	/// linked rows) are rebuilt just as after a CSV setup.
	/// </summary>
	public static void Constructor(object obj, SerializationInfo info, StreamingContext context)
	{
		var values = new Dictionary<string, object>();
		foreach (SerializationEntry entry in info) {
			values[entry.Name] = entry.Value;
		}

		foreach (FieldInfo field in GetFields(obj.GetType())) {
			object value;
			if (!values.TryGetValue(field.Name, out value)) {
				DebugTool.LogWarning("SerializeHelper not found name=[" + field.Name + "] in " + obj.GetType().Name);
				continue;
			}
			Type type = field.FieldType;
			if (value != null && type.IsEnum) {
				value = Enum.ToObject(type, Convert.ToInt32(value));
			} else if (value != null && !type.IsInstanceOfType(value)) {
				Type target = Utility.IsNullable(type) ? Nullable.GetUnderlyingType(type) : type;
				value = Convert.ChangeType(value, target);
			}
			field.SetValue(obj, value);
		}

		IDataAfterSetup after = obj as IDataAfterSetup;
		if (after != null) {
			after.AfterSetup();
		}
	}
}
