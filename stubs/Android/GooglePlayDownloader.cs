// Stand-in for the Google Play expansion-file (OBB) downloader plugin. The expansion folder is
// <persistentDataPath>/Android/obb/<package>; a main OBB there counts as present. A download needs
// the Google licence check, which the licence stand-in always refuses, so FetchOBB never brings a
// file: it only records that it was asked.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static string _LVLKey = string.Empty;
    public static string _obbPackageName = string.Empty;
    public static int _buildVersionNumber = 1;

    /// <summary>True once Initialize ran.</summary>
    public static bool IsInitialized { get; private set; }

    /// <summary>How many times a download was asked for.</summary>
    public static int FetchRequests { get; private set; }

    public static void Initialize()
    {
        IsInitialized = true;
    }

    /// <summary>The folder expansion files of the package live in.</summary>
    public static string GetExpansionFilePath()
    {
        return Path.Combine(Application.persistentDataPath, "Android", "obb", _obbPackageName ?? string.Empty);
    }

    /// <summary>The main OBB of this version in the folder, or null while it is not there.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (string.IsNullOrEmpty(expansionFilePath)) return null;
        string path = Path.Combine(expansionFilePath, MainOBBFileName());
        return File.Exists(path) ? path : null;
    }

    /// <summary>Asks for the download; the refused licence check stops it.</summary>
    public static void FetchOBB()
    {
        FetchRequests++;
        Debug.Log("GooglePlayDownloader: licence check refused, no expansion file downloaded.");
    }

    /// <summary>main.&lt;version&gt;.&lt;package&gt;.obb, the name Google Play gives the main file.</summary>
    public static string MainOBBFileName()
    {
        return "main." + _buildVersionNumber + "." + _obbPackageName + ".obb";
    }

    /// <summary>Forgets the settings and the requests (for tests).</summary>
    public static void Reset()
    {
        _LVLKey = string.Empty;
        _obbPackageName = string.Empty;
        _buildVersionNumber = 1;
        IsInitialized = false;
        FetchRequests = 0;
    }
}
