/*
 * Both debug switches are hard-wired to false.
 */
using UnityEngine;

public static class DebugSettings {
    public static bool IsDebugEnabled
    {
		get { return false; }
    }
    
    public static bool ShowOnlyAnalytics
    {
		get { return false; }
    }
}
