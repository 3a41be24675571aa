/*
 * Reports false for every target version string, whatever it is.
 */
using UnityEngine;

public static class DPBaseVersionChecker 
{
	public static bool IsEqualOrHigheriOSVersionThan( string targetVersion)
	{
		return false;
	}
}
