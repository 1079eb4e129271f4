/*
 * Maps objects to and from the dictionary-and-list trees a JSON parser produces, by reflection
 * over public and non-public instance fields. Only types marked [JsonSerializable] are accepted,
 * and fields marked [JsonNonSerialized] are skipped in both directions. JsonToObject reads each
 * field by its name through JsonUtility.GetData and recurses into nested objects and list
 * elements. ObjectToJson handles the same four cases (enum, list or array, nested object,
 * primitive or string) in reverse. The Try wrappers and the FromJson/ToJson extensions call these
 * two methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Attribute: JsonSerializable.
/// </summary>
[AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class JsonSerializableAttribute : Attribute
{
}

/// <summary>
/// Attribute: JsonNonSerialized.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
public class JsonNonSerializedAttribute : Attribute
{
}

/// <summary>
/// Json helper.
/// </summary>
public static class JsonHelper
{
    /// <summary>
    /// Jsonをobjectに変換.
    /// 自動的に、フィールドのデータをDeserializeして入れてくれる。
    /// Object を Serialize する場合は、各クラスの定義に Attribute を指定すること
    /// </summary>
    public static object JsonToObject(Type t, IDictionary json, string key = null)
    {
        // IsDefined with inherit false means a subclass of a marked type must carry the attribute
        // itself.
        if (!t.IsDefined(typeof(JsonSerializableAttribute), false))
        {
            throw new Exception("JsonToObject: not JsonSerializable type=" + t.ToString());
        }

        if (key != null)
        {
            // With a key, the object is read from the nested dictionary under that key. A missing
            // key throws, while a null value there leads to the null handling below.
            if (!JsonUtility.GetData<IDictionary>(json, key, out json))
            {
                throw new Exception("JsonToObject: not found key=" + key);
            }
        }

        if (json == null)
        {
            if (t.IsValueType)
            {
                throw new Exception("JsonToObject: value-type json is null");
            }
            return null;
        }

        // The true argument allows a non-public parameterless constructor; skipped fields keep
        // whatever that constructor or field initializers set.
        object result = Activator.CreateInstance(t, true);
        FieldInfo[] infoArray = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (FieldInfo info in infoArray)
        {
            Type fieldType = info.FieldType;
            string name = info.Name;
            string path = t.ToString() + "." + name;

            if (info.IsDefined(typeof(JsonNonSerializedAttribute), false))
            {
                continue;   // no use
            }

            Type type;
            // Nullable<T> fields are classified by T, but the primitive case still passes the
            // declared Nullable type to GetData, so such a field accepts a JSON null.
            if (Utility.IsNullable(fieldType))
            {
                type = Nullable.GetUnderlyingType(fieldType);
            }
            else
            {
                type = fieldType;
            }

            // Nullable・Enumの場合は、値として使われている(List<>の'<>'の中に指定されている)型を調べる
            // 例：System.Nullable`1[System.Int32]→System.Int32

            object json_data;
            // Enums are read as their underlying integral type, matching ObjectToJson, which
            // writes an enum as that number rather than its name.
            if (type.IsEnum)
            {
                //  Enumの基底型(InstanceType)
                Type underlyingType = Enum.GetUnderlyingType(type);

                // Json Data
                if (!JsonUtility.GetData(underlyingType, json, name, out json_data))
                {
                    // not exist
                    throw new Exception(
                        "JsonToObject: fail get data name=" + path +
                        " type=" + fieldType);
                }
            }
            else if (typeof(IList).IsAssignableFrom(type))
            {
                // リスト
                bool isArray = type.IsArray;

                // Only one-dimensional arrays are supported; an int[,] field throws here.
                if (isArray && type.GetArrayRank() != 1)
                {
                    throw new Exception(
                        "JsonToObject: not supported array rank=" + type.GetArrayRank() +
                        " name=" + path + " type=" + fieldType);
                }

                // Json Data
                IList objList;
                // A missing key throws, while a JSON null stored under the key sets the field to
                // null.
                if (!JsonUtility.GetData<IList>(json, name, out objList))
                {
                    // not exist
                    throw new Exception(
                        "JsonToObject: fail get data name=" + path +
                        " type=" + fieldType);
                }

                if (objList == null)
                {
                    json_data = null;
                }
                else
                {
                    ConstructorInfo[] ConstructorInfos = type.GetConstructors();
                    // For an array, the first constructor receives the element count, so the array
                    // is pre-sized and filled by index; for a List<> it is invoked without
                    // arguments and filled with Add.
                    IList list = (IList)(ConstructorInfos[0].Invoke(
                        isArray ? new object[] { objList.Count } : null));
                    Type genericElementType = isArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    int index = 0;
                    for (int i = 0; i < objList.Count; i++)
                    {
                        object element = objList[i];
                        object value;
                        // Elements other than primitives and strings are read as nested
                        // [JsonSerializable] objects, so each must be a dictionary. Primitives go
                        // through Convert.ChangeType, so a long 5 in a List<int> becomes int 5.
                        if (!(genericElementType.IsPrimitive ||
                            genericElementType == typeof(string)))
                        {
                            // クラス or Struct
                            value = JsonToObject(genericElementType, (IDictionary)element);
                        }
                        else
                        {
                            // 基本型
                            value = Convert.ChangeType(element, genericElementType);
                        }

                        if (isArray)
                        {
                            list[index] = value;
                        }
                        else
                        {
                            list.Add(value);
                        }
                        index++;
                    }

                    json_data = list;
                }
            }
            else if (!(type.IsPrimitive || type == typeof(string)))
            {
                // クラス or Struct
                json_data = JsonToObject(type, json, name);
            }
            else
            {
                // 基本型
                if (!JsonUtility.GetData(fieldType, json, name, out json_data))
                {
                    // not exist
                    throw new Exception(
                        "JsonToObject: fail get data name=" + path +
                        " type=" + fieldType);
                }
            }

            // Each field is assigned only after its case succeeds; any throw above abandons the
            // whole object, so no partly filled result is returned.
            info.SetValue(result, json_data);
        }

        // AfterSetup runs only after every field has been assigned; an exception above skips it.
        if (typeof(IDataAfterSetup).IsAssignableFrom(t))
        {
            ((IDataAfterSetup)result).AfterSetup();
        }
        return result;
    }

    /// <summary>
    /// objectをJsonに変換.
    /// 自動的に、フィールドのJsonへSerializeして入れてくれる
    /// </summary>
    /// <returns>objをJSONに変換したObject</returns>
    /// <param name="obj">変換したいデータを持つオブジェクト(Object or null)</param>
    public static IDictionary ObjectToJson(object obj, IDictionary json = null)
    {
        // A null object becomes a null JSON value, which is how null nested fields and null list
        // elements are written.
        if (obj == null)
        {
            return null;
        }

        Type t = obj.GetType();
        if (!t.IsDefined(typeof(JsonSerializableAttribute), false))
        {
            throw new Exception("ObjectToJson: not JsonSerializable type=" + t.ToString());
        }

        // When a dictionary is passed in, fields are added to it. Add throws for a key already in
        // a Dictionary, so it must not already hold any of these field names.
        IDictionary result = (json != null) ? json : new Dictionary<string, object>();
        FieldInfo[] infoArray = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (FieldInfo info in infoArray)
        {
            Type fieldType = info.FieldType;
            string name = info.Name;
            string path = t.ToString() + "." + name;

            if (info.IsDefined(typeof(JsonNonSerializedAttribute), false))
            {
                continue;   // no use
            }

            object value = info.GetValue(obj);
            Type type;
            if (Utility.IsNullable(fieldType))
            {
                type = Nullable.GetUnderlyingType(fieldType);
            }
            else
            {
                type = fieldType;
            }
            // The runtime type must equal the declared type exactly, after Nullable unwrap. A
            // field declared IList<int> holding a List<int>, or a base-class field holding a
            // subclass, throws.
            if (value != null && type != value.GetType())
            {
                throw new Exception("ObjectToJson: not macth type." +
                    " name=" + path + " fieldType=" + fieldType + " valueType=" + value.GetType());
            }

            // Nullable・Enumの場合は、値として使われている(List<>の'<>'の中に指定されている)型を調べる
            // 例：System.Nullable`1[System.Int32]→System.Int32

            if (type.IsEnum)
            {
                //  Enumの基底型(Underlying Type)
                Type underlyingType = Enum.GetUnderlyingType(type);
                // An enum is stored as its underlying number, so a member with integral value 2
                // and underlying int becomes a boxed int 2.
                value = Convert.ChangeType(value, underlyingType);

                // Dictionaryに追加
                result.Add(name, value);
            }
            else if (typeof(IList).IsAssignableFrom(type))
            {
                // リスト
                bool isArray = type.IsArray;

                if (isArray && type.GetArrayRank() != 1)
                {
                    throw new Exception(
                        "ObjectToJson: not supported array rank=" + type.GetArrayRank() +
                        " name=" + path + " type=" + fieldType);
                }

                if (value == null)
                {
                    result.Add(name, null);
                }
                else
                {
                    IList list = (IList)value;
                    // Both arrays and List<> fields are written as a List<object>, which
                    // JsonToObject reads back through its IList case.
                    IList ret = new List<object>();
                    Type genericElementType = isArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    for (int i = 0; i < list.Count; i++)
                    {
                        object element = list[i];
                        if (!(genericElementType.IsPrimitive ||
                            genericElementType == typeof(string)))
                        {
                            // クラス or Struct

                            IDictionary elemRet = ObjectToJson(element);
                            ret.Add(elemRet);
                        }
                        else
                        {
                            // 基本型
                            ret.Add(element);
                        }
                    }

                    result.Add(name, ret);
                }
            }
            else if (!(type.IsPrimitive || type == typeof(string)))
            {
                // クラス or Struct
                IDictionary childRet = ObjectToJson(value);
                result.Add(name, childRet);
            }
            else
            {
                // 基本型
                result.Add(name, value);
            }
        }

        return result;
    }

    /// <summary>
    /// JsonToObject() の安全な呼び出し方
    /// </summary>
    public static bool TryJsonToObject<T>(out T result, IDictionary json, string key = null)
    {
        bool ret = false;
        Type t = typeof(T);
        // result is set to the default first, so it has a value even when JsonToObject throws.
        result = (T)Utility.GetDefaultValue(t);
        try
        {
            result = (T)JsonToObject(t, json, key);
            ret = true;
        }
        catch (Exception e)
        {
            // Every exception, including a missing key or a type mismatch, becomes a false return
            // after a warning.
            DebugTool.LogWarning("TryJsonToObject fail e=" + e);
        }
        return ret;
    }

    /// <summary>
    /// ObjectToJson() の安全な呼び出し方
    /// </summary>
    public static bool TryObjectToJson(out IDictionary result, object obj, IDictionary json = null)
    {
        bool ret = false;
        result = null;
        try
        {
            result = ObjectToJson(obj, json);
            ret = true;
        }
        catch (Exception e)
        {
            DebugTool.LogWarning("TryObjectToJson fail e=" + e);
        }
        return ret;
    }

    public static bool FromJson<T>(this IDictionary json, out T result, string key = null)
    {
        return TryJsonToObject(out result, json, key);
    }

    /// <summary>
    /// This extension applies to any object and, unlike FromJson, lets exceptions from ObjectToJson
    /// reach the caller.
    /// </summary>
    public static IDictionary ToJson(this object obj, IDictionary json = null)
    {
        return ObjectToJson(obj, json);
    }
}
