using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The ad server connection: POSTs a string to serverUrl + the API path the number picks.
/// </summary>
public class NetworkLayer : MonoBehaviour {

	public string serverUrl;

	// 2 = mediation stats, 3 = the RTB network lists.
	static readonly string[] apiPaths = { "", "", "mediationStats", "getAdNetworks" };

	public WWW syncWithServer(int api, string data) {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["Content-Type"] = "text/plain";
		return new WWW(serverUrl + apiPaths[api], Encoding.UTF8.GetBytes(data), headers);
	}
}
