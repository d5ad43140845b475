// Part of the engine stand-in (stubs/UnityEngine): WWW doing real HTTP with HttpClient (local paths are read from disk).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A download (GET) or form POST. It runs in the background; isDone turns true when the reply
	/// is in, and a coroutine can `yield return` it to wait for that.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private string m_url;
		private HttpTransfer m_transfer;

		public WWW(string url)
		{
			m_url = url;
			m_transfer = new HttpTransfer(url, null);
		}

		public WWW(string url, WWWForm form)
		{
			m_url = url;
			m_transfer = new HttpTransfer(url, form != null ? form.data : null);
		}

		/// <summary>The URL as given (before EngineHost.ServerUrl is applied).</summary>
		public string url { get { return m_url; } }

		public bool isDone { get { return m_transfer.IsDone; } }

		public override bool keepWaiting { get { return !m_transfer.IsDone; } }

		public float progress { get { return isDone ? 1f : 0f; } }

		/// <summary>Null on success, else the failure (e.g. "404 Not Found").</summary>
		public string error { get { return isDone ? m_transfer.Error : null; } }

		public byte[] bytes { get { return isDone ? m_transfer.Bytes : new byte[0]; } }

		public string text { get { return isDone ? m_transfer.Text : ""; } }

		/// <summary>A blank clip named after the file: there is no audio decoding here.</summary>
		public AudioClip audioClip
		{
			get
			{
				AudioClip clip = new AudioClip();
				clip.name = Path.GetFileNameWithoutExtension(m_url.Replace('\\', '/'));
				return clip;
			}
		}

		public void Dispose()
		{
		}

		/// <summary>Url-encodes a string (spaces as '+').</summary>
		public static string EscapeURL(string s)
		{
			return System.Net.WebUtility.UrlEncode(s);
		}
	}

	/// <summary>
	/// One request shared by WWW and UnityWebRequest: http(s) through HttpClient in the background
	/// (scheme, host and port replaced by EngineHost.ServerUrl when set), anything else read as a file.
	/// </summary>
	internal class HttpTransfer
	{
		private static readonly HttpClient s_client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };
		private static int s_in_flight;

		private volatile bool m_done;

		public byte[] Bytes = new byte[0];
		public string Error;
		public long ResponseCode;

		/// <summary>True while any request is waiting for its reply.</summary>
		public static bool AnyInFlight { get { return Volatile.Read(ref s_in_flight) > 0; } }

		public bool IsDone { get { return m_done; } }

		public string Text
		{
			get { return Encoding.UTF8.GetString(Bytes).TrimStart('\uFEFF'); }
		}

		/// <summary>Starts the request: a POST of postData (url-encoded form) when it is not null, else a GET.</summary>
		public HttpTransfer(string url, byte[] postData)
		{
			Uri uri;
			if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				readFile(url);
				return;
			}
			string server = EngineHost.ServerUrl;
			if (!string.IsNullOrEmpty(server))
			{
				Uri server_uri = new Uri(server);
				UriBuilder builder = new UriBuilder(uri);
				builder.Scheme = server_uri.Scheme;
				builder.Host = server_uri.Host;
				builder.Port = server_uri.Port;
				uri = builder.Uri;
			}
			Interlocked.Increment(ref s_in_flight);
			Task.Run(() => send(uri, postData));
		}

		private async Task send(Uri uri, byte[] postData)
		{
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri))
				{
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false))
					{
						Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						ResponseCode = (long)response.StatusCode;
						if (!response.IsSuccessStatusCode)
						{
							Error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
			}
			catch (Exception e)
			{
				Error = e.Message;
			}
			finally
			{
				Interlocked.Decrement(ref s_in_flight);
				m_done = true;
			}
		}

		private void readFile(string url)
		{
			string path = (url ?? "").Replace('\\', '/');
			if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				path = new Uri(path).LocalPath;
			}
			if (File.Exists(path))
			{
				Bytes = File.ReadAllBytes(path);
				ResponseCode = 200;
			}
			else
			{
				Error = "Couldn't open file " + path;
			}
			m_done = true;
		}
	}
}
