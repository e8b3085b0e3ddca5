/*
 * Serializes the three count tables into one JSON object keyed requests, impressions and clicks,
 * and posts it through the scene's NetworkLayer. As a coroutine, it waits frame by frame for the
 * reply, then logs its text or error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Sends the mediation stats (the counts kept by CAAdnetworkUtils) to the ad server.
/// </summary>
public class ServerConfig {

	public static readonly ServerConfig Instance = new ServerConfig();

	public IEnumerator sendMediationStats(int api) {
		string json = JsonSerializer.Serialize(new Dictionary<string, Dictionary<AdNetworkName, int>> {
			{ "requests", CAAdnetworkUtils.requests },
			{ "impressions", CAAdnetworkUtils.impressions },
			{ "clicks", CAAdnetworkUtils.clicks }
		});
		// Needs a NetworkLayer in the scene; api picks the path, e.g. 2 for the stats.
		WWW www = UnityEngine.Object.FindObjectOfType<NetworkLayer>().syncWithServer(api, json);
		while (!www.isDone)
			yield return null;
		CALogManager.Instance.Log(CALogManager.LogType.DEV, GetType().Name, "sendMediationStats", string.IsNullOrEmpty(www.error) ? www.text : www.error);
		// Disposed only after its text or error has been read for the log.
		www.Dispose();
	}
}
