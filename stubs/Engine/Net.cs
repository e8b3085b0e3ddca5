// Stands in for Unity's WWW: a real HTTP POST through HttpClient. While the answer is out, each isDone
// poll waits up to one frame's real time, so frames keep pace with the clock as they would on a device.
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new();
        readonly CancellationTokenSource cancel = new();
        readonly Task task;
        byte[] body;

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
            foreach (var (k, v) in headers)
                if (!request.Headers.TryAddWithoutValidation(k, v)) request.Content.Headers.TryAddWithoutValidation(k, v);
            task = Send(request);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using var response = await client.SendAsync(request, cancel.Token);
                foreach (var h in response.Headers.Concat(response.Content.Headers)) responseHeaders[h.Key] = string.Join(", ", h.Value);
                body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                if ((int)response.StatusCode >= 400) error = $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public bool isDone => task.IsCompleted || task.Wait(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
        public string error { get; private set; }
        public string text => body == null ? "" : Encoding.UTF8.GetString(body);
        public Dictionary<string, string> responseHeaders { get; } = new();
        public void Dispose() => cancel.Cancel();
    }
}
