/*
 * Exposes a natively linked function that reports achievement progress by identifier.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public static class achievements 
{
	[DllImport ("__Internal")]
	public static extern void _ReportAchievement (string achievementID, float progress);
}
