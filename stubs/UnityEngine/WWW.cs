// Stand-in for Unity's legacy WWW: a real HTTP request through .NET's HttpClient (GET, or POST when a
// body is given), to be yielded on until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task _task;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			_task = Run(postData, headers);
		}

		async Task Run(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				string contentType = null;
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
						else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
				{
					bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.InnerException?.Message ?? e.Message;
			}
		}

		public string url { get; }

		public string error { get; private set; }

		public byte[] bytes { get; private set; } = new byte[0];

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes ?? new byte[0]); } }

		public Texture2D texture { get { return new Texture2D(2, 2); } }

		// A frame waiting on the request lasts up to one frame step of real time, as frames do in the
		// engine, so that a reply can arrive within the game time a run waits.
		public override bool keepWaiting { get { return !_task.Wait(TimeSpan.FromSeconds(Time.FrameStep)); } }

		public void Dispose() { }
	}
}
