using UnityEngine;

/// <summary>
/// Times a step of the SDK in game time: Stop logs, at DEV level, the time since the last Start.
/// </summary>
public class CAProfiler {

	float startTime;

	public void Start(string className, string methodName, string detail = "") {
		startTime = Time.time;
	}

	public void Stop(string className, string methodName, string detail = "") {
		CALogManager.Instance.Log(CALogManager.LogType.DEV, className, methodName, (detail + " " + (Time.time - startTime).ToString("0.00") + " s").Trim());
	}
}
