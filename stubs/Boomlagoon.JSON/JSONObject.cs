// Replacement of the Boomlagoon JSON library, written from the calls the game's code makes.

using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// A JSON object: key/value pairs, enumerated in the order they were added.
	/// </summary>
	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		private readonly Dictionary<string, JSONValue> m_values = new Dictionary<string, JSONValue>();

		public JSONObject()
		{
		}

		/// <summary>
		/// The value of the key, or null when the key is missing. Setting replaces the value.
		/// </summary>
		public JSONValue this[string key]
		{
			get { return GetValue(key); }
			set { m_values[key] = value; }
		}

		public void Add(string key, JSONValue value)
		{
			m_values[key] = value;
		}

		public bool ContainsKey(string key)
		{
			return m_values.ContainsKey(key);
		}

		public JSONValue GetValue(string key)
		{
			JSONValue value;
			m_values.TryGetValue(key, out value);
			return value;
		}

		/// <summary>
		/// Str of the key's value; "" when the key is missing.
		/// </summary>
		public string GetString(string key)
		{
			JSONValue value = GetValue(key);
			return (value != null) ? value.Str : string.Empty;
		}

		/// <summary>
		/// Number of the key's value; NaN when the key is missing.
		/// </summary>
		public double GetNumber(string key)
		{
			JSONValue value = GetValue(key);
			return (value != null) ? value.Number : double.NaN;
		}

		/// <summary>
		/// The key's value as an int: a number is truncated, numeric text is parsed; 0 when the key
		/// is missing or the text is not a number.
		/// </summary>
		public int GetInt(string key)
		{
			JSONValue value = GetValue(key);
			if (value == null)
			{
				return 0;
			}
			if (value.Str != null)
			{
				int result;
				int.TryParse(value.Str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
				return result;
			}
			return (int)value.Number;
		}

		public JSONObject GetObject(string key)
		{
			JSONValue value = GetValue(key);
			return (value != null) ? value.Obj : null;
		}

		public JSONArray GetArray(string key)
		{
			JSONValue value = GetValue(key);
			return (value != null) ? value.Array : null;
		}

		public bool GetBoolean(string key)
		{
			JSONValue value = GetValue(key);
			return (value != null) && value.Boolean;
		}

		/// <summary>
		/// Parses object text; null when the text is not valid JSON or not an object.
		/// </summary>
		public static JSONObject Parse(string jsonString)
		{
			JSONValue value = JSONText.Parse(jsonString);
			return (value != null) ? value.Obj : null;
		}

		public override string ToString()
		{
			return JSONText.Write(new JSONValue(this));
		}

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
		{
			return m_values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
