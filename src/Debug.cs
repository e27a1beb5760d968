/*
 * Replaces Unity's Debug for code in the global namespace. A type in the global namespace takes
 * precedence over one imported by using, so Log, LogError, LogWarning, LogException and Break
 * calls from there do nothing, and isDebugBuild is always false.
 */
using UnityEngine;

public class Debug
{
    #region Conditional methods

    public static bool isDebugBuild
    {
        get { return false; }
    }

    public static void Log(object message) { }

    public static void Log(object message, Object context) { }

    public static void LogError(object message) { }
    public static void LogError(object message, Object context) { }

    public static void LogWarning(object message) { }

    public static void LogWarning(object message, Object context) { }

    public static void LogException(System.Exception e) { }

    public static void LogException(System.Exception e, Object context) { }

    public static void Break() { }
    #endregion
}
