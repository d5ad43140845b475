// Replacement of the Boomlagoon JSON library, written from the calls the game's code makes.

using System;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// Reads and writes JSON text with System.Text.Json.
	/// </summary>
	internal static class JSONText
	{
		private static readonly JsonWriterOptions s_writer_options = new JsonWriterOptions
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		/// <summary>
		/// The value of the text, or null (with a line on stderr) when the text is not valid JSON.
		/// </summary>
		public static JSONValue Parse(string jsonString)
		{
			if (string.IsNullOrEmpty(jsonString))
			{
				return null;
			}
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(EscapeControlChars(jsonString)))
				{
					return FromElement(doc.RootElement);
				}
			}
			catch (JsonException e)
			{
				Console.Error.WriteLine("JSON parse error: " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// Line breaks and other control characters written as they are inside a string are read as
		/// part of the string (the game's text tables hold such strings); System.Text.Json needs them escaped.
		/// </summary>
		private static string EscapeControlChars(string text)
		{
			StringBuilder sb = null;
			bool in_string = false;
			for (int i = 0; i < text.Length; ++i)
			{
				char c = text[i];
				if (in_string && c == '\\' && i + 1 < text.Length)
				{
					if (sb != null) { sb.Append(c).Append(text[i + 1]); }
					++i;
					continue;
				}
				if (c == '"')
				{
					in_string = !in_string;
				}
				else if (in_string && c < ' ')
				{
					if (sb == null) { sb = new StringBuilder(text, 0, i, text.Length + 16); }
					sb.Append("\\u").Append(((int)c).ToString("x4"));
					continue;
				}
				if (sb != null) { sb.Append(c); }
			}
			return sb == null ? text : sb.ToString();
		}

		private static JSONValue FromElement(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				JSONObject obj = new JSONObject();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					obj.Add(property.Name, FromElement(property.Value));
				}
				return new JSONValue(obj);
			case JsonValueKind.Array:
				JSONArray array = new JSONArray();
				foreach (JsonElement item in element.EnumerateArray())
				{
					array.Add(FromElement(item));
				}
				return new JSONValue(array);
			case JsonValueKind.String:
				return new JSONValue(element.GetString());
			case JsonValueKind.Number:
				return new JSONValue(element.GetDouble());
			case JsonValueKind.True:
				return new JSONValue(true);
			case JsonValueKind.False:
				return new JSONValue(false);
			default:
				return new JSONValue(JSONValueType.Null);
			}
		}

		public static string Write(JSONValue value)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, s_writer_options))
				{
					Write(writer, value);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		/// <summary>
		/// A null value, a null string/object/array and a number that is not finite are written as null.
		/// </summary>
		private static void Write(Utf8JsonWriter writer, JSONValue value)
		{
			if (value == null)
			{
				writer.WriteNullValue();
				return;
			}
			switch (value.Type)
			{
			case JSONValueType.Object:
				if (value.Obj == null)
				{
					writer.WriteNullValue();
					return;
				}
				writer.WriteStartObject();
				foreach (var pair in value.Obj)
				{
					writer.WritePropertyName(pair.Key);
					Write(writer, pair.Value);
				}
				writer.WriteEndObject();
				break;
			case JSONValueType.Array:
				if (value.Array == null)
				{
					writer.WriteNullValue();
					return;
				}
				writer.WriteStartArray();
				foreach (JSONValue item in value.Array)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
				break;
			case JSONValueType.String:
				if (value.Str == null)
				{
					writer.WriteNullValue();
				}
				else
				{
					writer.WriteStringValue(value.Str);
				}
				break;
			case JSONValueType.Number:
				if (double.IsNaN(value.Number) || double.IsInfinity(value.Number))
				{
					writer.WriteNullValue();
				}
				else
				{
					writer.WriteNumberValue(value.Number);
				}
				break;
			case JSONValueType.Boolean:
				writer.WriteBooleanValue(value.Boolean);
				break;
			default:
				writer.WriteNullValue();
				break;
			}
		}
	}
}
