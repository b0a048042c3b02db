// Stand-in for UnityEngine.WWW: a real HTTP GET. The setting WWW_REDIRECT (an address such as
// http://127.0.0.1:8080) sends every request to that server instead of the host the URL names,
// keeping its path and query.
using System;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string url { get; private set; }
		public float progress { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; }
		byte[] bytes = new byte[0];

		// The download runs to its end here, so the first poll sees it done.
		public WWW(string url)
		{
			this.url = url;
			try
			{
				string target = url;
				string redirect = Environment.GetEnvironmentVariable("WWW_REDIRECT");
				if (!string.IsNullOrEmpty(redirect)) target = redirect.TrimEnd('/') + new Uri(url).PathAndQuery;
				HttpResponseMessage response = client.GetAsync(target).GetAwaiter().GetResult();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				text = System.Text.Encoding.UTF8.GetString(bytes);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
				text = "";
			}
			progress = 1f;
		}

		// Releases the downloaded bytes.
		public void Dispose() { bytes = new byte[0]; text = null; }

		// A PNG gives a texture of its size; anything else the 8x8 question-mark texture Unity gives.
		public Texture2D texture
		{
			get
			{
				bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				return png ? Texture2D.OfPng(bytes) : new Texture2D(8, 8);
			}
		}
	}
}
