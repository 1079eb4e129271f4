/*
 * Wraps UnityEngine.Debug behind static flags. SetUp copies Debug.isDebugBuild into isDebugBuild
 * and isOutputLog, and LogWarning reaches Debug.LogWarning only while isOutputLog is true, whereas
 * LogError and ForceLog always forward.
 */
using UnityEngine;

public static class DebugTool
{
    public static bool isDebugBuild = false;
    /// <summary>
    /// Static initializers run in text order, so this copies the false above; isOutputLog follows
    /// the real build type only after SetUp is called.
    /// </summary>
    public static bool isOutputLog = isDebugBuild;

    public static void SetUp()
    {
        isDebugBuild = Debug.isDebugBuild;
        isOutputLog = isDebugBuild;
    }

    /// <summary>
    /// ブレイク
    /// </summary>
    public static void Break()
    {
        Debug.Break();
    }

    /// <summary>
    ///ログ出力
    /// </summary>
    public static void Log(object message)
    {
        if (isOutputLog)
        {
        }
    }

    /// <summary>
    /// ログ出力（警告）
    /// </summary>
    public static void LogWarning(object message)
    {
        if (isOutputLog)
        {
            Debug.LogWarning(message);
        }
    }

    /// <summary>
    /// ログ出力（エラー）
    /// </summary>
    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    //////////////////////////////////////////////////////////////////////////////////

    /// <summary>
    /// ログ出力
    /// </summary>
    public static void ForceLog(object message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// 例外によるエラーメッセージ出力
    /// </summary>
    public static void BreakOrThrow(string message)
    {
        throw new System.Exception(message);
    }
}
