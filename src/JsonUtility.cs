/*
 * Reads typed values out of parsed JSON dictionaries. GetData looks up a key, converts between
 * primitive types or checks assignability, and reports success as a bool instead of throwing;
 * JsonHelper uses that bool to decide when to fail. On failure it calls DumpLog, which walks
 * nested dictionaries and lists recursively. The get*Value helpers parse a whole JSON string with
 * MiniJSON for each single lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class JsonUtility
{
	public JsonUtility ()
	{
	}

	public static int getIntValue(string strJsonString,string strKey)
	{
		Dictionary<string,object> root = Json.Deserialize(strJsonString) as Dictionary<string,object>;
		
		// Unboxing with (int) succeeds only if the stored object is exactly a boxed int. Another
		// numeric box, a missing key, or a root that is not a Dictionary<string,object> throws.
		int uLotteryTime =(int)root[strKey];
		return uLotteryTime;
		
	}

	public static long getLongValue(string strJsonString,string strKey)
	{
		Dictionary<string,object> root = Json.Deserialize(strJsonString) as Dictionary<string,object>;
		
		long uLotteryTime =(long)root[strKey];
		return uLotteryTime;
		
	}
	public static string getStringValue(string strJsonString,string strKey)
	{
		Dictionary<string,object> root = Json.Deserialize(strJsonString) as Dictionary<string,object>;
		
		string sState =(string)root[strKey];
		return sState;
		
	}

	/// <summary>
	/// JsonのDictionaryからデータを取得する。
	/// </summary>
	public static bool GetData(Type t, IDictionary data, object key, out object ret)
	{
		bool succeed = false;
		// ret starts as Utility.GetDefaultValue(t) and keeps that value on every failure path.
		object result = Utility.GetDefaultValue(t);
		ret = result;

		try
		{
			if (data.Contains(key))
			{
				Type type;
				if (Utility.IsNullable(t))
				{
					type = Nullable.GetUnderlyingType(t);
				}
				else
				{
					type = t;
				}

				object json = data[key];
				if (json == null)
				{
					// A JSON null fails only for non-nullable value types; reference and Nullable
					// targets receive null and succeed.
					if (t.IsValueType && !Utility.IsNullable(t))
					{
                        // 値型のくせに null
                        DebugTool.LogWarning(
                            "JsonUtility#GetData value is null. needType=" + t.ToString() + " key=[" + key + "]");
					}
					else
					{
                        // null
                        ret = json;
                        succeed = true;
					}
				}
				else
				{
					// A string "3" requested as int is not converted: string is neither primitive
					// nor assignable to int, so the lookup fails with a warning.
					Type jsonValueType = json.GetType();
					// Primitive to primitive goes through Convert.ChangeType, so a long 3
					// requested as int gives 3. A long too large for int throws OverflowException,
					// which the catch turns into a false return with the default.
					if (type.IsPrimitive && jsonValueType.IsPrimitive)
					{
						ret = Convert.ChangeType(json, type);
						succeed = true;
					}
					else if (!type.IsAssignableFrom(jsonValueType))
					{
                		// 取得したいデータとKeyの値が異なっている
                		DebugTool.LogWarning(
                			"JsonUtility#GetData not match type. " +
                			"needType=" + t.ToString() + " valueType=" + jsonValueType.ToString() + " key=[" + key + "]");
                	}
                	else
                	{
						// 代入
						ret = json;
						succeed = true;
					}
				}
			}
			else
			{
                DebugTool.LogWarning("JsonUtility#GetData not found key=[" + key + "]");
			}
		}
		catch (Exception e)
		{
			// This also covers a null data dictionary, whose Contains call throws.
			ret = result;
            DebugTool.LogWarning("JsonUtility#GetData fail type=" + t + " key=[" + key + "] e=" + e);
		}

		if (!succeed)
		{
            DebugTool.Log("JsonUtility#GetData fail type=" + t + "  key=[" + key + "]");
            DumpLog(data);
		}

		return succeed;
	}

	public static bool GetData<T>(IDictionary data, object key, out T ret)
	{
		object val;
		bool result = GetData(typeof(T), data, key, out val);
		ret = (T)val;
		return result;
	}

	/// <summary>
	/// データをデバッグ出力する。
	/// </summary>
	/// <param name="data">
	/// データ。
	/// </param>
	/// <param name="left">
	/// データ先頭に付ける空白。
	/// </param>
	public static void DumpLog(ICollection data, string left = "")
	{
		// An empty left marks the outermost call and selects the START/END banners; each nested
		// collection is dumped with four more spaces of indent.
		bool isFirst = (left.Length == 0);
		DebugTool.Log(left + (isFirst ? "===== START =========================" : "----- start -------------------------"));
		if (data == null)
		{
        }
		else if (data is IDictionary)
		{
			// ディクショナリ
			foreach (DictionaryEntry elem in (IDictionary)data)
			{
				string str = left + "  key[" + elem.Key + "] = [" + elem.Value + "] ";
				if (elem.Value != null)
				{
					str = str + elem.Value.GetType();
				}
				else
				{
					str = str + "null";
				}
                DebugTool.Log(str);
				// Only values implementing ICollection, such as nested dictionaries and lists, are
				// descended into; strings stay on one line.
				if (elem.Value is ICollection)
				{
					string childLeft = left + "    ";
					DumpLog((ICollection)elem.Value, childLeft);
				}
			}
		}
		else
		{
			// リスト
			int i = 0;
			foreach (object elem in data)
			{
				string str = left + "  " + i + " = [" + elem + "] ";
				if (elem != null)
				{
					str = str + elem.GetType();
				}
				else
				{
					str = str + "null";
				}
                DebugTool.Log(str);
				if (elem is ICollection)
				{
					string childLeft = left + "    ";
					DumpLog((ICollection)elem, childLeft);
				}
				i++;
			}
		}

        DebugTool.Log(left + (isFirst ? "====== END ========================" : "----- end -------------------------"));
	}

	/// <summary>キーが存在するかどうか</summary>
	public static bool IsKeyData(IDictionary data, object key)
	{
		bool result = false;
		try
		{
			// Returns true only when the key is present; a null dictionary throws inside the try
			// and yields false.
			if (data.Contains(key))
			{
				result = true;
			}
		}
		catch (Exception e)
		{
			DebugTool.LogWarning("JsonUtility#GetData fail type= key=[" + key + "] e=" + e);
		}

		return result;
	}
}
