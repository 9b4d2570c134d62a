/*
 * Sends an analytics event named "statistics" with one integer parameter "id" through Firebase
 * Analytics.
 */
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// 打点统计
/// </summary>
public class SDKTool : MonoBehaviour
{
	public static SDKTool _instance;

	private void Awake()
	{
		_instance = this;
	}

	public void FirebaseStatistics(int id)
	{
		FirebaseAnalytics.LogEvent("statistics", "id", id);
	}
}
