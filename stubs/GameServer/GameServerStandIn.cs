// Plain stand-in of the game server, not a rebuild of it: a small HTTP server on 127.0.0.1 that answers
// each command from a JSON data file. The game's NativeAccessor stand-in passes the envelope through
// unencrypted, so requests and replies here are plain JSON.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
	/// <summary>
	/// Answers <c>POST &lt;any path&gt;/&lt;command&gt;</c> with form field <c>data</c> = {"header":{...},"param":{...}}.
	/// The reply is {"header":{...},"param":...,"common":...}; <c>data/&lt;command&gt;.json</c> may hold
	/// "param", "common" and "header" (header fields override the defaults). No file: empty param, result 0.
	/// </summary>
	public class GameServerStandIn
	{
		private HttpListener m_listener;
		private Thread m_thread;
		private string m_data_dir;
		private string m_url;
		private readonly object m_log_lock = new object();
		private static readonly JsonSerializerOptions s_log_options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>
		/// Where each request is printed (command and the param sent). Default: Console.
		/// </summary>
		public Action<string> Log = Console.WriteLine;

		/// <summary>
		/// Base URL, e.g. http://127.0.0.1:54321/
		/// </summary>
		public string Url
		{
			get { return m_url; }
		}

		/// <summary>
		/// The folder the replies are read from.
		/// </summary>
		public string DataDir
		{
			get { return m_data_dir; }
		}

		/// <summary>
		/// data/ beside the built GameServer.dll (the project copies data/** to its output).
		/// </summary>
		public static string DefaultDataDir
		{
			get { return Path.Combine(Path.GetDirectoryName(typeof(GameServerStandIn).Assembly.Location), "data"); }
		}

		/// <summary>
		/// Starts listening on a free port of 127.0.0.1. dataDir null: DefaultDataDir.
		/// </summary>
		public void Start(string dataDir = null)
		{
			m_data_dir = string.IsNullOrEmpty(dataDir) ? DefaultDataDir : Path.GetFullPath(dataDir);
			for (int i = 0; ; i++)
			{
				string url = "http://127.0.0.1:" + getFreePort() + "/";
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add(url);
				try
				{
					listener.Start();
				}
				catch (HttpListenerException)
				{
					// the port was taken between the probe and Start
					listener.Close();
					if (i < 5)
					{
						continue;
					}
					throw;
				}
				m_listener = listener;
				m_url = url;
				break;
			}
			m_thread = new Thread(serve);
			m_thread.IsBackground = true;
			m_thread.Start();
		}

		/// <summary>
		/// Stops listening.
		/// </summary>
		public void Stop()
		{
			if (m_listener == null)
			{
				return;
			}
			m_listener.Close();
			m_thread.Join(2000);
			m_listener = null;
			m_thread = null;
		}

		private static int getFreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void serve()
		{
			HttpListener listener = m_listener;
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					// closed by Stop
					return;
				}
				try
				{
					answer(context);
					context.Response.Close();
				}
				catch (Exception e)
				{
					if (!listener.IsListening)
					{
						// stopped while answering
						return;
					}
					writeLog("[server] " + context.Request.Url.AbsolutePath + " failed: " + e.Message);
					try
					{
						context.Response.StatusCode = 500;
						context.Response.Close();
					}
					catch (ObjectDisposedException)
					{
						// the client went away (its request was dropped) while the reply was written
					}
				}
			}
		}

		private void answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			if (request.HttpMethod != "POST")
			{
				writeLog("[server] " + request.HttpMethod + " " + request.Url.AbsolutePath + ": not found");
				context.Response.StatusCode = 404;
				return;
			}

			// the envelope the game sends
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			NameValueCollection form = HttpUtility.ParseQueryString(body);
			JsonObject envelope = parseObject(form["data"]);
			JsonObject send_header = envelope["header"] as JsonObject ?? new JsonObject();
			JsonNode send_param = envelope["param"] ?? new JsonObject();

			// command: the last two path segments (e.g. login/check), or the last one
			string[] segments = request.Url.AbsolutePath.Trim('/').Split('/');
			string command = segments[segments.Length - 1];
			if (2 <= segments.Length)
			{
				command = segments[segments.Length - 2] + "/" + command;
			}
			string file = Path.Combine(m_data_dir, command + ".json");
			if (!File.Exists(file))
			{
				string last = segments[segments.Length - 1];
				if (File.Exists(Path.Combine(m_data_dir, last + ".json")))
				{
					command = last;
					file = Path.Combine(m_data_dir, last + ".json");
				}
			}
			writeLog("[server] " + command + " " + send_param.ToJsonString(s_log_options));

			// a data file that is not a JSON object fails the request (500) and is logged
			JsonObject data = File.Exists(file) ? (JsonObject)JsonNode.Parse(File.ReadAllText(file)) : new JsonObject();

			// every header field the game reads, then the data file's header fields over them
			string session = send_header["session"] != null ? send_header["session"].ToString() : string.Empty;
			if (string.IsNullOrEmpty(session))
			{
				session = Guid.NewGuid().ToString("N");
			}
			JsonObject header = new JsonObject();
			header["userId"] = send_header["userId"] != null ? send_header["userId"].DeepClone() : JsonValue.Create(0);
			header["world"] = send_header["world"] != null ? send_header["world"].DeepClone() : JsonValue.Create(0);
			header["session"] = session;
			header["result"] = 0;
			header["appVer"] = string.Empty;
			header["paramVer"] = 0;
			header["messageType"] = 0;
			header["message"] = string.Empty;
			header["jump"] = string.Empty;
			header["date"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			JsonObject file_header = data["header"] as JsonObject;
			if (file_header != null)
			{
				foreach (var field in file_header)
				{
					header[field.Key] = field.Value != null ? field.Value.DeepClone() : null;
				}
				// the login keeps the world a device sends; the data's world is for one that sends none yet (0)
				if (command == "login/check" && send_header["world"] != null && (int)send_header["world"] != 0)
				{
					header["world"] = send_header["world"].DeepClone();
				}
			}

			JsonObject reply = new JsonObject();
			reply["header"] = header;
			reply["param"] = data["param"] != null ? data["param"].DeepClone() : new JsonObject();
			reply["common"] = data["common"] != null ? data["common"].DeepClone() : new JsonObject();

			byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString());
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		private static JsonObject parseObject(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return new JsonObject();
			}
			try
			{
				return JsonNode.Parse(text) as JsonObject ?? new JsonObject();
			}
			catch (JsonException)
			{
				return new JsonObject();
			}
		}

		private void writeLog(string line)
		{
			Action<string> log = Log;
			if (log == null)
			{
				return;
			}
			lock (m_log_lock)
			{
				log(line);
			}
		}
	}
}
