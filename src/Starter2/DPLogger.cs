using UnityEngine;

/// <summary>
/// The framework's logger: writes messages, optionally under a tag, to the engine log.
/// </summary>
public static class DPLogger
{
    /// <summary>
    /// Callers that build long messages check this first.
    /// </summary>
    public static bool IsEnabled = true;

    public static void Log(object message)
    {
        if (IsEnabled) Debug.Log(message);
    }

    public static void Log(string tag, object message)
    {
        if (IsEnabled) Debug.Log(tag + ": " + message);
    }

    public static void LogWarning(string tag, object message)
    {
        if (IsEnabled) Debug.LogWarning(tag + ": " + message);
    }

    public static void LogError(string tag, object message)
    {
        Debug.LogError(tag + ": " + message);
    }
}
