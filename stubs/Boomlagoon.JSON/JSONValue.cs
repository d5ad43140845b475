// Replacement of the Boomlagoon JSON library, written from the calls the game's code makes.

using System.Text.Json;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// One JSON value. Only the property of its own type is set: Str is null for a number,
	/// Number is 0 for a string, Obj and Array are null unless the value is one.
	/// </summary>
	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; private set; }
		public double Number { get; private set; }
		public JSONObject Obj { get; private set; }
		public JSONArray Array { get; private set; }
		public bool Boolean { get; private set; }

		public JSONValue(JSONValueType type)
		{
			Type = type;
			if (type == JSONValueType.Object)
			{
				Obj = new JSONObject();
			}
			else if (type == JSONValueType.Array)
			{
				Array = new JSONArray();
			}
		}

		public JSONValue(string str)
		{
			Type = JSONValueType.String;
			Str = str;
		}

		public JSONValue(double number)
		{
			Type = JSONValueType.Number;
			Number = number;
		}

		public JSONValue(JSONObject obj)
		{
			Type = JSONValueType.Object;
			Obj = obj;
		}

		public JSONValue(JSONArray array)
		{
			Type = JSONValueType.Array;
			Array = array;
		}

		public JSONValue(bool boolean)
		{
			Type = JSONValueType.Boolean;
			Boolean = boolean;
		}

		public static implicit operator JSONValue(string str)
		{
			return new JSONValue(str);
		}

		public static implicit operator JSONValue(double number)
		{
			return new JSONValue(number);
		}

		public static implicit operator JSONValue(JSONObject obj)
		{
			return new JSONValue(obj);
		}

		public static implicit operator JSONValue(JSONArray array)
		{
			return new JSONValue(array);
		}

		public static implicit operator JSONValue(bool boolean)
		{
			return new JSONValue(boolean);
		}

		/// <summary>
		/// The value as JSON text; a string comes back quoted and escaped.
		/// </summary>
		public override string ToString()
		{
			return JSONText.Write(this);
		}

		/// <summary>
		/// Resolves the escapes (\" \\ \n \uXXXX ...) of the text between a string's quotes.
		/// </summary>
		public static string UnescapeString(string str)
		{
			if (str == null || str.IndexOf('\\') < 0)
			{
				return str;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse("\"" + str + "\""))
				{
					return doc.RootElement.GetString();
				}
			}
			catch (JsonException)
			{
				return str;
			}
		}
	}
}
