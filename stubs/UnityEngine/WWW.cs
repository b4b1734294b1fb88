// Stand-in for the Unity engine (UnityEngine): WWW, real HTTP through HttpClient (through the HttpClient.DefaultProxy
// in force when it is made), started at construction; usable as a coroutine yield until done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		volatile bool m_Done;
		string m_Error;
		byte[] m_Bytes = new byte[0];

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase) && request.Content != null)
						request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
					else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			HttpClientHandler handler = new HttpClientHandler { Proxy = HttpClient.DefaultProxy, UseProxy = true };
			Task.Run(() => Send(request, handler));
		}

		async Task Send(HttpRequestMessage request, HttpClientHandler handler)
		{
			try
			{
				using (HttpClient client = new HttpClient(handler))
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception ex)
			{
				m_Error = ex.Message;
			}
			finally
			{
				request.Dispose();
				m_Done = true;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		public override bool keepWaiting { get { return !m_Done; } }

		/// <summary>
		/// Disposing does nothing here, so the request runs on to completion, whereas Unity's WWW
		/// aborts an unfinished download and frees its data.
		/// </summary>
		public void Dispose() { }
	}
}
