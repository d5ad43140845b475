// Part of the engine stand-in (stubs/UnityEngine): UnityWebRequest doing real HTTP (same transfer as WWW).
using System;

namespace UnityEngine.Networking
{
	/// <summary>A GET or form POST; SendWebRequest starts it and gives a yieldable operation.</summary>
	public class UnityWebRequest : IDisposable
	{
		private string m_url;
		private byte[] m_post_data;
		private HttpTransfer m_transfer;
		private DownloadHandler m_download_handler = new DownloadHandler();

		public UnityWebRequest(string url)
		{
			m_url = url;
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri);
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UnityWebRequest request = new UnityWebRequest(uri);
			request.m_post_data = formData != null ? formData.data : new byte[0];
			return request;
		}

		public string url { get { return m_url; } set { m_url = value; } }

		public string method { get { return m_post_data != null ? "POST" : "GET"; } }

		public bool isDone { get { return m_transfer != null && m_transfer.IsDone; } }

		public string error { get { return isDone ? m_transfer.Error : null; } }

		public bool isNetworkError { get { return isDone && m_transfer.Error != null && m_transfer.ResponseCode == 0; } }

		public bool isHttpError { get { return isDone && m_transfer.ResponseCode >= 400; } }

		public long responseCode { get { return isDone ? m_transfer.ResponseCode : 0; } }

		public DownloadHandler downloadHandler { get { return m_download_handler; } }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// Each call starts a new transfer in this stub, while Unity throws when a request is
			// sent a second time.
			m_transfer = new HttpTransfer(m_url, m_post_data);
			m_download_handler.m_transfer = m_transfer;
			return new UnityWebRequestAsyncOperation(this);
		}

		public UnityWebRequestAsyncOperation Send()
		{
			return SendWebRequest();
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Dispose releases the request's resources.
		/// </summary>
		public void Dispose()
		{
		}
	}

	/// <summary>The reply body.</summary>
	public class DownloadHandler
	{
		internal HttpTransfer m_transfer;

		public byte[] data { get { return m_transfer != null && m_transfer.IsDone ? m_transfer.Bytes : null; } }

		public string text { get { return m_transfer != null && m_transfer.IsDone ? m_transfer.Text : null; } }
	}

	/// <summary>The running request; done when the reply is in.</summary>
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		private UnityWebRequest m_request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			m_request = request;
		}

		public UnityWebRequest webRequest { get { return m_request; } }

		public override bool isDone { get { return m_request.isDone; } }
	}
}
