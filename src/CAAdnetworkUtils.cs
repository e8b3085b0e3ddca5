using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Unity.IO.Compression;

/// <summary>
/// The SDK's helpers: the RTB request's compression, the reply's decompression, and the
/// per-network request / impression / click counts that ServerConfig sends.
/// </summary>
public class CAAdnetworkUtils {

	public static Dictionary<AdNetworkName, int> requests = new Dictionary<AdNetworkName, int>();
	public static Dictionary<AdNetworkName, int> impressions = new Dictionary<AdNetworkName, int>();
	public static Dictionary<AdNetworkName, int> clicks = new Dictionary<AdNetworkName, int>();

	// UTF-8 bytes as stored deflate blocks (raw deflate, no header), in Base64.
	public static string CompressJson(string json) {
		byte[] data = Encoding.UTF8.GetBytes(json);
		DeflateInput input = new DeflateInput { Buffer = data, StartIndex = 0, Count = data.Length };
		// A block holds at most 65531 bytes and costs 5 bytes of header; one byte more for the
		// encoder's room for pending bits.
		int blocks = data.Length / 65531 + 1;
		byte[] buffer = new byte[data.Length + blocks * 5 + 1];
		OutputBuffer output = new OutputBuffer();
		output.UpdateBuffer(buffer);
		CopyEncoder encoder = new CopyEncoder();
		for (int i = 1; i <= blocks; i++)
			encoder.GetBlock(input, output, i == blocks);
		return Convert.ToBase64String(buffer, 0, output.BytesWritten);
	}

	// Base64 of a gzip stream -> the UTF-8 text inside.
	public static string UnZip(string base64) {
		using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(base64)), CompressionMode.Decompress))
		using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8))
			return reader.ReadToEnd();
	}

	public static void saveAdNetworkRequest(AdNetwork adNetwork, bool isSceneSession) {
		count(requests, "request", adNetwork, isSceneSession);
	}

	public static void saveAdNetworkImpression(AdNetwork adNetwork, bool isSceneSession) {
		count(impressions, "impression", adNetwork, isSceneSession);
	}

	public static void saveAdNetworkClick(AdNetwork adNetwork, bool isSceneSession) {
		count(clicks, "click", adNetwork, isSceneSession);
	}

	static void count(Dictionary<AdNetworkName, int> counts, string what, AdNetwork adNetwork, bool isSceneSession) {
		int n;
		counts.TryGetValue(adNetwork.networkName, out n);
		counts[adNetwork.networkName] = n + 1;
		CALogManager.Instance.Log(CALogManager.LogType.INFO, "CAAdnetworkUtils", "save", what + " " + adNetwork.networkName + " #" + (n + 1) + (isSceneSession ? " (session start)" : ""));
	}
}
