/*
 * Connects the game to Android Java helper classes through Unity's AndroidJavaObject bridge. It
 * reads and clears the portal launch data that tells which game opened this one and which scene to
 * show, checks for and opens other installed apps, and opens a store page. It also queries the
 * external storage path and the storage permission. Each public method forwards to a private
 * underscore method, which calls a static Java method on one of two cached objects that are
 * created on first use.
 */
using UnityEngine;
using System;

namespace DRATEREX.Town.Core
{
public class DPApplicationLinkerManager
{
	/// <summary>
	/// Created on the first GetAppLinker call and then reused for every app-link call.
	/// </summary>
	private static AndroidJavaObject appLinker;
	/// <summary>
	/// Created on the first GetStorageHelper call and then reused for every storage and permission
	/// call.
	/// </summary>
	private static AndroidJavaObject storageHelper;

	/// <summary>
	/// Reads both ids before calling resetOpennedFromPortal, so the returned values are the ones
	/// present before the reset. The result is true only for a source id above zero, so 0 or -1
	/// mean there is no portal.
	/// </summary>
	private static bool _HasPortal(out int sourceGameID, out int targetSceneID)
	{
		sourceGameID = GetAppLinker().CallStatic<int>("getSourceGameID");
		targetSceneID = GetAppLinker().CallStatic<int>("getTargetSceneID");
		GetAppLinker().CallStatic("resetOpennedFromPortal");
		return sourceGameID > 0;
	}

	private static AndroidJavaObject GetAppLinker ()
	{
		// No object exists until the first Java call, so nothing is allocated in builds that never
		// use the linker.
		if (appLinker == null) {
			appLinker = new AndroidJavaObject ("com.zenletix.applinker.AppLinker");
		}
		return appLinker;
	}

	private static AndroidJavaObject GetStorageHelper ()
	{
		if (storageHelper == null) {
			storageHelper = new AndroidJavaObject ("com.zenletix.applinker.StorageHelper");
		}
		return storageHelper;
	}

	private static bool _CheckApplicationInstalled (string packageName)
	{
		return GetAppLinker().CallStatic<bool>("isAppInstalled", packageName);
	}

	private static bool _TryOpenApplication (string packageName, int sourceGameIndex, int targetSceneID)
	{
		// Passes the calling game's index along with the target scene, so the opened app receives
		// both values.
		return GetAppLinker().CallStatic<bool>("tryOpenApp", packageName, sourceGameIndex, targetSceneID);
	}

	private static void _TryOpenAppstore (string packageName)
	{
		// Any platform other than GOOGLE falls through to the Amazon store call.
		if (LinkerGameGlobalManager.TargetPlatform == PlatformType.GOOGLE) {
			GetAppLinker ().CallStatic ("openGooglePlayStore", packageName);
		} else {
			GetAppLinker().CallStatic ("openAmazonStore", packageName);
		}
	}

	private static string _GetSharedFolderPath (string groupIdentifier)
	{
		return GetStorageHelper().CallStatic<string>("getExternalStoragePath");
	}

	private static bool _GetExternalStoragePermission ()
	{
		return GetStorageHelper().CallStatic<bool>("isExternalStoragePermissionGranted");
	}

	private static void _RequestExternalStoragePermission ()
	{
		GetStorageHelper ().CallStatic ("requestExternalStoragePermission");
	}

	private static bool _ShouldShowExternalStoragePermissionRationale ()
	{
		Debug.Log("<debug> _ShouldShowExternalStoragePermissionRationale " );
		return GetStorageHelper ().CallStatic<bool>("shouldShowExternalStoragePermissionRationale");
	}

	public static bool HasPortal(out int sourceGameID, out int targetSceneID)
	{
		return _HasPortal(out sourceGameID, out targetSceneID);
	}

	public static bool HasApplicationInstalled(string appurl)
	{
		// The package name is lowercased before the Java check, so "My.Game" is checked as
		// "my.game".
		appurl = appurl.ToLower();
		return _CheckApplicationInstalled(appurl);

	}

	public static bool TryOpenApplication (string appurl, int targetSceneId = 0)
	{
		appurl = appurl.ToLower ();
		// Uses the global GameIndex as the source id. A targetSceneId of 0 is the default when no
		// scene is requested.
		return _TryOpenApplication (appurl, LinkerGameGlobalManager.GameIndex, targetSceneId);
	}

	public static void TryOpenAppstore(string appid)
	{
		_TryOpenAppstore (appid);
	}

	public static string GetSharedFolderPath(string groupIdentifier)
	{

		return _GetSharedFolderPath (groupIdentifier);
	}

	public static bool GetExternalStoragePermission(){
		var permissionGranted = true;
		// The returned value is whatever the Java permission check reports.
		permissionGranted = _GetExternalStoragePermission ();
		return permissionGranted;        

	}

	public static bool ShouldShowExternalStoragePermissionRationale()
	{
		var permissionGranted = false;
		permissionGranted = _ShouldShowExternalStoragePermissionRationale ();
		return permissionGranted;        

	}

	public static void  RequestExternalStoragePermission()
	{
		_RequestExternalStoragePermission ();
	}
}
}
