// Part of the engine stand-in (stubs/UnityEngine): form fields for a POST made by WWW or UnityWebRequest.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>Form fields sent url-encoded (application/x-www-form-urlencoded) as a POST body.</summary>
	public class WWWForm
	{
		private List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		/// <summary>The url-encoded body.</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> field in m_fields)
				{
					if (sb.Length > 0)
					{
						sb.Append('&');
					}
					sb.Append(WWW.EscapeURL(field.Key)).Append('=').Append(WWW.EscapeURL(field.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}
}
