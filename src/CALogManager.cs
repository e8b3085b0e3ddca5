using UnityEngine;

/// <summary>
/// The SDK's log: one line "[tag] method: message" per call.
/// </summary>
public class CALogManager {

	public enum LogType { DEV, INFO }

	public static readonly CALogManager Instance = new CALogManager();

	public void Log(LogType type, string tag, string method, string message, string extra = "") {
		Debug.Log("[" + tag + "] " + method + ": " + message + (string.IsNullOrEmpty(extra) ? "" : " " + extra));
	}
}
