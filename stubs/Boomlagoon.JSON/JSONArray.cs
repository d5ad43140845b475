// Replacement of the Boomlagoon JSON library, written from the calls the game's code makes.

using System.Collections;
using System.Collections.Generic;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// A JSON array of values.
	/// </summary>
	public class JSONArray : IEnumerable<JSONValue>
	{
		private readonly List<JSONValue> m_values = new List<JSONValue>();

		public JSONArray()
		{
		}

		public JSONValue this[int index]
		{
			get { return m_values[index]; }
			set { m_values[index] = value; }
		}

		public int Length
		{
			get { return m_values.Count; }
		}

		public void Add(JSONValue value)
		{
			m_values.Add(value);
		}

		/// <summary>
		/// Parses array text; null when the text is not valid JSON or not an array.
		/// </summary>
		public static JSONArray Parse(string jsonString)
		{
			JSONValue value = JSONText.Parse(jsonString);
			return (value != null) ? value.Array : null;
		}

		public override string ToString()
		{
			return JSONText.Write(new JSONValue(this));
		}

		public IEnumerator<JSONValue> GetEnumerator()
		{
			return m_values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
