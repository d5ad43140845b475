/*
 * Indexes the top-level members of one JSON object without building their values. A single pass
 * over the string records each key together with its value's type and its start and length in the
 * shared buffer. Values become JSONValue only when GetValue or GetValueArray asks for them. Nested
 * objects or arrays can be wrapped by GetBufferedObject as a new instance over the same string.
 * Members are held in a SortedList, so index-based access follows sorted key order rather than
 * source order. Errors are logged through Debug.LogError, and whatever members were recorded
 * before a failure are kept.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Boomlagoon;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Lib.JSON;

namespace Dalmeria.Arrow.Utility.Lib.JSON
{
	using Debug = UnityEngine.Debug;
	public class JSONBufferedObject
	{
		/// <summary>
		/// Start index and length of this object's text inside m_buffer. A nested instance shares
		/// the parent's whole string and only narrows this span.
		/// </summary>
		private int m_start;
		private int m_length;
		private string m_buffer;
		/// <summary>
		/// Stays null when parse() was skipped or the buffer is null or empty; every getter checks
		/// for this first.
		/// </summary>
		private SortedList<string, InnerObject> m_inner;

		public JSONBufferedObject(string jsonString) {
			m_start = 0;
			m_length = jsonString.Length;
			m_buffer = jsonString;
			parse();
		}
		
		/// <summary>
		/// When is_array is true nothing is parsed, so the instance only exposes its text through
		/// ToJsonString and ToBytes.
		/// </summary>
		public JSONBufferedObject(string jsonString, int start, int length, bool is_array = false) {
			m_start = start;
			m_length = length;
			m_buffer = jsonString;
			if( !(is_array) ) {
				parse();
			}
		}

		public JSONBufferedObject(JSONBufferedObject obj)
		{
			m_start = obj.m_start;
			m_length = obj.m_length;
			m_buffer = obj.m_buffer;
			parse();
		}

		/// <summary>
		/// Type of one member value and its span. m_start is an absolute index into the full
		/// buffer, not an offset from the enclosing object's start.
		/// </summary>
		private class InnerObject
		{
			public InnerObject(JSONValueType type)
			{
				m_type = type;
			}
			public JSONValueType m_type;
			public int m_start;
			public int m_length;
		}

		enum JSONParsingState
		{
			InitObject,
			Object,
			Array,
			EndObject,
			EndArray,
			Key,
			Value,
			KeyValueSeparator,
			ValueSeparator,
			String,
			Number,
			Boolean,
			Null
		};

		/// <summary>
		/// Number of top-level members recorded, or 0 when no parse ran.
		/// </summary>
		public int ContentsNum {
			get{
				return (m_inner != null) ? (int)m_inner.Count : (int)0;
			}
		}

		public bool ContainsKey(string key) {
			if( m_inner == null ) {
				return false;
			}
			return m_inner.ContainsKey( key );
		}

		public byte[] ToBytes(System.Text.Encoding enc) {
			byte[] ret = null;
			// When the span covers the whole buffer the string is encoded directly; otherwise only
			// the span's characters are counted and encoded.
			if( m_start == 0 && m_length == m_buffer.Length ) {
				ret = enc.GetBytes(m_buffer);
			} else {
				int numbytes = enc.GetByteCount( m_buffer.ToCharArray(), m_start, m_length);
				ret = new byte[numbytes];
				enc.GetBytes( m_buffer, m_start, m_length, ret, 0 );
			}
			return ret;
		}

		// パース対象のjsonが合っているか確認用のget
		public string ToJsonString()
		{
			// Returns the buffer itself when the span covers all of it, and a substring of the
			// span otherwise.
			if( m_start == 0 && m_length == m_buffer.Length ) {
				return m_buffer;
			}
			return m_buffer.Substring( m_start, m_length );
		}
		
		/// <summary>
		/// Returns the raw text of the value, not an unescaped string. For "name":"ab" it returns
		/// "ab" including both quotes, and for a number the text may include trailing whitespace
		/// before the delimiter. A missing key logs an error and returns empty, while an unparsed
		/// instance returns empty without logging.
		/// </summary>
		public string GetString(string key)
		{
			if( m_inner == null ) {
				return string.Empty;
			}

			if( !m_inner.ContainsKey(key) ) {
				Debug.LogError("GetString: no contains key");
				return string.Empty;
			}
			InnerObject inner_obj = m_inner[ key ];
			return m_buffer.Substring( inner_obj.m_start, inner_obj.m_length );
		}

		// 指定したタイプのobjectを返します
		public JSONValue GetValue(string key){
			// An unparsed instance returns null without logging; a missing key logs an error and
			// also returns null.
			if( m_inner == null ) {
				return null;
			}

			if( !m_inner.ContainsKey( key ) ) {
				Debug.LogError("GetValue: no contains key");
				return null;
			}
			return toJSONValue( m_inner[key] );
		}

		// index個目からnum個のJSONValueを返します
		public JSONValue[] GetValueArray(int index, int num) {
			if( m_inner == null ) {
				return null;
			}

			// 存在しない値
			if( index >= m_inner.Count ) {
				return null;
			}

			// Clamps num to what remains after index, in sorted key order. With 5 members, index 3
			// and num 10 give 2 values.
			int numbuf = m_inner.Count - index;
			if( num >= numbuf) {
				num = numbuf;
			}

			JSONValue[] ret = new JSONValue[num];
			for( int i=0;i < num ;++i) {
				ret[i] = toJSONValue( m_inner.Values[index + i] );
			}
			return ret;
		}

		// 指定したkeyに対応するオブジェクトの持つjsonをJSONBufferedObjectにして返します
		public JSONBufferedObject GetBufferedObject(string key)
		{
			if( m_inner == null ) {
				return null;
			}

			if (!m_inner.ContainsKey (key)) {
				Debug.LogError ("GetBufferedObject: no contains key:" + key);
				return null;
			}

			InnerObject inner_obj = m_inner [key];
			bool is_array = false;

			// Only the first character decides the kind. '[' makes an unparsed array wrapper;
			// anything else is parsed as an object and must begin with '{', or parse() logs a
			// failure.
			if (m_buffer[inner_obj.m_start] == '[') {
				is_array = true;
			}
			return new JSONBufferedObject (m_buffer, inner_obj.m_start, inner_obj.m_length, is_array);
		}

		public string GetKey(int index)
		{
			if( m_inner == null ) {
				return string.Empty;
			}

			// Index follows sorted key order; an index outside 0 to ContentsNum-1 makes the
			// SortedList indexer throw.
			return m_inner.Keys[index];
		}

		/// <summary>
		/// Runs a state machine over m_buffer from m_start to m_start + m_length. num counts open
		/// object braces, and the method returns once the outermost closing brace brings it back to
		/// 0. arr_num counts nesting inside the single object or array value currently being
		/// skipped. States that must re-read the current character step i back by one before the
		/// loop's ++i.
		/// </summary>
		private void parse()
		{
			string jsonString = m_buffer;
			if (string.IsNullOrEmpty(jsonString)) {
				return;
			}
			// Holds the key read for the pending value, and each value removes it when recorded.
			// Only top-level keys reach m_inner, because nested content is skipped whole in the
			// Object and Array states.
			List<string> keys = new List<string>();
			m_inner = new SortedList<string, InnerObject>();
			InnerObject inner_obj = null;		// 前処理導通用にnewしない

			var parsingState = JSONParsingState.InitObject;
			int num = 0;
			int arr_num = 0;

			int ee = m_start + m_length;
			// parse start
			for(int i = m_start;i < ee;++i) {
				// Whitespace is skipped before every state, so tokens may be separated by any
				// amount of whitespace.
				i = SkipWhitespace(jsonString, i);
				switch(parsingState) {
				case JSONParsingState.InitObject:
					if( jsonString[i] != '{') {
						Fail('{', i);
						return;
					}
					++num;
					parsingState = JSONParsingState.Key;
					break;
				case JSONParsingState.EndObject:
					if( jsonString[i] != '}') {
						Fail('}', i);
						return;
					}
					// Closing braces of nested object values also arrive here through
					// ValueSeparator, which undoes the num += 1 from the Object state. Reaching 0
					// means the outermost object is closed, and anything after it in the span is
					// ignored.
					if( (num-=1) == 0 ) {
						return;
					}
					parsingState = JSONParsingState.ValueSeparator;
					break;				
				case JSONParsingState.Key:			// 文字列終了、valueへ
					if( jsonString[i] == '}' ) {
						// Steps back so EndObject sees the same '}', which covers both an empty {}
						// and a close after the last pair.
						--i;
						parsingState = JSONParsingState.EndObject;
					} else {
						string pr = ParseString(jsonString, ref i);
						if( pr == null ) {
							Fail ("key string", i);
							return;
						}
						keys.Add( pr );
						parsingState = JSONParsingState.KeyValueSeparator;
						break;
					}
					break;	
				case JSONParsingState.KeyValueSeparator:
					if( jsonString[i] != ':' ) {
						Fail (':', i);
						return;
					}
					parsingState = JSONParsingState.Value;
					break;
				case JSONParsingState.ValueSeparator:
					switch( jsonString[i] ) {
					case ',':
						parsingState = JSONParsingState.Key;
						break;
					case '}':
						parsingState = JSONParsingState.EndObject;
						--i;
						break;
					case ']':
						parsingState = JSONParsingState.EndArray;
						--i;
						break;
					default:
						Fail (", } ]", i);
						return;
					}
					break;
				case JSONParsingState.Value:
					char firstValueChar = jsonString[i];
					if( firstValueChar == '"' ) {
						parsingState = JSONParsingState.String;
					} else if( Char.IsDigit(firstValueChar) || firstValueChar == '-' ) {
						parsingState = JSONParsingState.Number;
					} else {
						switch( firstValueChar ) {
						case '{':
							parsingState = JSONParsingState.Object;
							break;
						case '[':
							parsingState = JSONParsingState.Array;
							break;
						case ']':
							if( inner_obj != null && inner_obj.m_type == JSONValueType.Array ) {
								parsingState = JSONParsingState.EndArray;
							} else {
								Fail("valid array", i);
								return;
							}
							break;
						case 'f':
						case 't':
							parsingState = JSONParsingState.Boolean;
							break;
						case 'n':
							parsingState = JSONParsingState.Null;
							break;
						default:
							Fail ("beginning of value", i);
							return;
						}
					}
					// Steps back so the chosen value state starts on the value's first character.
					--i;
					break;
				case JSONParsingState.String:
					inner_obj = new InnerObject(JSONValueType.String);
					inner_obj.m_start = i;
					string pr2 = ParseString(jsonString, ref i);
					if( pr2 == null ) {
						Fail ("string value", i);
						return;
					}

					// The span covers both quotes. For "ab" starting at position 10, the closing
					// quote is at 13, so the length is 4.
					inner_obj.m_length = i - inner_obj.m_start + 1;
					// SortedList.Add throws ArgumentException if the same top-level key appears
					// twice.
					m_inner.Add( keys.Pop(), inner_obj );
					parsingState = JSONParsingState.ValueSeparator;
					break;
				case JSONParsingState.Number:
					inner_obj = new InnerObject(JSONValueType.Number);
					inner_obj.m_start = i;

					// ParseNumber leaves i on the last character before the next ',', ']' or '}',
					// so the span may include trailing whitespace, which NumberStyles.Float
					// accepts.
					var n = ParseNumber(jsonString, ref i);
					if( Double.IsNaN(n) ) {
						Fail ("valid number", i);
						return;
					}
					inner_obj.m_length = i - inner_obj.m_start + 1;
					m_inner.Add( keys.Pop(), inner_obj );
					parsingState = JSONParsingState.ValueSeparator;
					break;
				case JSONParsingState.Boolean:
					inner_obj = new InnerObject(JSONValueType.Boolean);
					inner_obj.m_start = i;

					if( jsonString[i] == 't' ) { // true
						if( jsonString.Length < i+4 || 
						   jsonString[i+1] != 'r' || 
						   jsonString[i+2] != 'u' || 
						   jsonString[i+3] != 'e' ) {
							Fail ("true", i);
							return;
						} else {
							i = i+3;
						}
					} else {	// false
						if( jsonString.Length < i+5 || 
						   jsonString[i+1] != 'a' || 
						   jsonString[i+2] != 'l' || 
						   jsonString[i+3] != 's' || 
						   jsonString[i+4] != 'e' ) {
							Fail ("false", i);
							return;
						} else {
							i = i+4;
						}
					}
					// The span length is 4 for true and 5 for false, and toJSONValue relies on
					// this to recover the value.
					inner_obj.m_length = i - inner_obj.m_start + 1;
					m_inner.Add( keys.Pop(), inner_obj );
					parsingState = JSONParsingState.ValueSeparator;
					break;
				case JSONParsingState.Array:
					// Strings inside the array are skipped whole, so brackets within them do not
					// change arr_num.
					if( jsonString[i] == '"' ) {
						if( ParseString(jsonString, ref i) == null ) {
							return;
						}
						break;
					}
					if( jsonString[i] == '[' ) {
						// Only the outermost '[' starts the recorded span; inner brackets just
						// raise the depth.
						if( arr_num == 0 ) {
							inner_obj = new InnerObject(JSONValueType.Array);
							inner_obj.m_start = i;
						}
						++arr_num;
					}
					if( jsonString[i] == ']' ) {
						--arr_num;
						if( arr_num == 0 ) {
							inner_obj.m_length = i - inner_obj.m_start + 1;
							m_inner.Add( keys.Pop(), inner_obj );
							// Steps back so ValueSeparator sees ']' and moves to EndArray, which
							// consumes it.
							--i;
							parsingState = JSONParsingState.ValueSeparator;
						}
					}
					break;
				case JSONParsingState.EndArray:
					if( jsonString[i] != ']' ) {
						Fail (']', i);
					}
					parsingState = JSONParsingState.ValueSeparator;
					break;
				case JSONParsingState.Null:
					if( jsonString[i] == 'n' ) {
						if( jsonString.Length < i+4 ||
						   jsonString[i+1] != 'u' ||
						   jsonString[i+2] != 'l' ||
						   jsonString[i+3] != 'l' ) {
							Fail ("null", i);
							return;
						} else {
							inner_obj = new InnerObject(JSONValueType.Null);
							inner_obj.m_start = i;
							// The length is fixed at 4, the length of the literal null.
							inner_obj.m_length = 4;
							m_inner.Add (keys.Pop(), inner_obj);
							i = i+3;
						}
					}
					parsingState = JSONParsingState.ValueSeparator;
					break;
				case JSONParsingState.Object:
					if( jsonString[i] == '"' ) {
						if( ParseString(jsonString, ref i) == null ) {
							return;
						}
						break;
					}
					if( jsonString[i] == '{' ) {
						if( arr_num == 0 ) {
							// The nested object's opening brace raises num here, and its closing
							// brace, re-read through ValueSeparator and EndObject, lowers it
							// again. In {"a":{"b":1}}, num goes 1, then 2, then 1 and 0 on the two
							// closing braces.
							num += 1;
							inner_obj = new InnerObject(JSONValueType.Object);
							inner_obj.m_start = i;
						}
						++arr_num;
					}
					if( jsonString[i] == '}' ) {
						--arr_num;
						if( arr_num == 0 ) {
							inner_obj.m_length = i - inner_obj.m_start + 1;
							m_inner.Add( keys.Pop(), inner_obj );
							--i;
							parsingState = JSONParsingState.ValueSeparator;
						}
					}
					break;
				}
			}
			// Reached only when the loop passes the span end without closing the outermost object;
			// members already recorded stay in m_inner.
			Debug.LogError("Unexpected end of string");
		}

		//------------------------
		private static int SkipWhitespace(string str, int pos)
		{
			// Bounded by the whole string rather than the span, and returns str.Length when only
			// whitespace remains.
			while( pos < str.Length && Char.IsWhiteSpace( str[pos] ) ) {
				++pos;
			}
			return pos;
		}

		//------------------------
		private static string ParseString(string str, ref int startPosition)
		{
			// 先頭文字は" 最低でももう一文字はあろう！
			if( str[startPosition] != '"' || startPosition+1 >= str.Length ) {
				Fail('"', startPosition);
				return null;
			}

			// 次の"を探す
			int endPosition = str.IndexOf('"', startPosition + 1);
			// IndexOf returns -1 when there is no closing quote, and this check catches that.
			if( endPosition <= startPosition ) {
				Fail ('"', startPosition + 1);
				return null;
			}

			// \"への対応
			while(str[endPosition-1] == '\\') {
				// \"
				endPosition = str.IndexOf('"', endPosition + 1);
				// A quote preceded by a backslash is treated as escaped, so the search continues
				// past it.
				if( endPosition <= startPosition ) {
					Fail ('"', startPosition + 1);
					return null;
				}
			}
			string keyString = string.Empty;
			// Leaves the empty string for "" when the quotes are adjacent.
			if( (endPosition - startPosition - 1) > 0 ) {
				keyString = str.Substring( startPosition + 1, endPosition - startPosition - 1);
			}
			
			// Leaves the caller on the closing quote so its ++i moves past it. The returned text
			// excludes the quotes and keeps escape sequences as written.
			startPosition = endPosition;
			
			return keyString;
		}

		//------------------------
		private static double ParseNumber(string str, ref int startPosition)
		{
			if( startPosition >= str.Length ||
			     !(Char.IsDigit(str[startPosition]) || str[startPosition] == '-') ) {
				return double.NaN;
			}

			// Scans to the next ',', ']' or '}' without checking characters, leaving validity to
			// double.TryParse; "-1.5e3 " parses to -1500.
			int endPosition = startPosition + 1;
			while( endPosition < str.Length ) {
				var cr = str[endPosition];
				if( cr == ',' || cr == ']' || cr == '}' ) {
					break;
				} else {
					endPosition += 1;
				}
			}

			double value;
			if( !(double.TryParse(
				str.Substring(startPosition, endPosition-startPosition),
				NumberStyles.Float,
				CultureInfo.InvariantCulture,
				out value))
			   ) {
				return double.NaN;
			}
			// Leaves the position on the last character of the number text, so the caller's ++i
			// lands on the delimiter.
			startPosition = endPosition - 1;
			return value;
		}

		//------------------------
		private static JSONObject Fail(char expected, int position)
		{
			return Fail( expected.ToString(), position );
		}

		//------------------------
		private static JSONObject Fail(string expected, int position)
		{
			// Logs the expected token and its absolute position. Callers stop parsing on their own
			// after this.
			Debug.LogError( "Invalid json string, expecting " 
			                + expected 
			                + " at " 
			                + position );
			return null;
		}

		//------------------------
		private JSONValue toJSONValue(InnerObject inner_obj)
		{
			JSONValue ret = null;
			// Each call re-parses from the stored span and builds a fresh JSONValue; nothing is
			// cached, so repeated GetValue calls repeat the work.
			int pos = inner_obj.m_start;
			switch(inner_obj.m_type)
			{
			case JSONValueType.Number:
				ret = new JSONValue(ParseNumber(this.m_buffer, ref pos));
				break;
			case JSONValueType.String:	// string
				// Strings are unescaped here, unlike in GetString, which returns the raw text.
				ret = new JSONValue(JSONValue.UnescapeString(ParseString(this.m_buffer, ref pos)));
				break;
			case JSONValueType.Object:
				// Object and array values are handed whole to the library's full parser.
				ret = new JSONValue(JSONObject.Parse(this.m_buffer.Substring(inner_obj.m_start, inner_obj.m_length)));
				break;
			case JSONValueType.Array:
				ret = new JSONValue(JSONArray.Parse(this.m_buffer.Substring(inner_obj.m_start, inner_obj.m_length)));
				break;
			case JSONValueType.Boolean:
				// A length of 4 means true and 5 means false.
				ret = new JSONValue(inner_obj.m_length == 4 ? true : false);
				break;
			case JSONValueType.Null:
				ret = new JSONValue(JSONValueType.Null);
				break;
			default:
				break;
			}
			return ret;
		}
	}
}
