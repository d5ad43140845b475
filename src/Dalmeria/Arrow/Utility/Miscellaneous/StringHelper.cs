using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public static class StringHelper {
		/// <summary>
		/// 文字列をUTF16としてエスケープ
		/// ※1文字ずつ（サロゲートペアODK）
		/// </summary>
		public static string EscapeUTF16(string str)
		{
			string escaped = string.Empty;
			char[] charArray = str.ToCharArray();
			for(int i=0; i<charArray.Length; ++i)
			{
				ushort utf16 = Convert.ToUInt16(charArray[i]);
				escaped += string.Format("\\u{0:x4}", utf16);
			}
			return escaped;
		}

		/// <summary>
		/// 文字列をUTF8としてエスケープ
		/// ※Char型の通常の文字列（アスキー）はエスケープを行わない
		/// </summary>
		public static string EscapeUTF8(string str)
		{
			string escaped = string.Empty;
			System.Text.Encoding e = new System.Text.UTF8Encoding();
			byte[] utf8Array = e.GetBytes(str);
			int count = 0;
			// Each multi-byte character becomes one \x group: the lead byte opens it and the
			// continuation bytes follow; for example, "aあ" encodes to 61 E3 81 82 and yields
			// a\xe38182.
			for(int i=0; i<utf8Array.Length; ++i)
			{
				if(count == 0)
				{
					if(utf8Array[i] < 128)
					{
						escaped += (char)utf8Array[i];
						continue;
					}
					else
					{
						escaped += "\\x";
					}
				}
				escaped += string.Format("{0:x2}", utf8Array[i]);
				++count;
				// A group ends when the next byte is not a UTF-8 continuation byte.
				if(i + 1 >= utf8Array.Length || (utf8Array[i + 1] & 0xC0) != 0x80) { count = 0; }
			}

			return escaped;
		}

		/// <summary>
		/// 文字列をUTF8としてエスケープ（すべて）
		/// ※Char型の通常の文字列（アスキー）が2バイトで表現される
		/// </summary>
		public static string EscapeUTF8All(string str)
		{
			string escaped = string.Empty;
			System.Text.Encoding e = new System.Text.UTF8Encoding();
			byte[] utf8Array = e.GetBytes(str);
			int count = 0;
			for(int i=0; i<utf8Array.Length; ++i)
			{
				if(count == 0)
				{
					if(utf8Array[i] < 128)
					{
						// ASCII bytes are padded to \x0000 plus two hex digits, so 'A' becomes
						// \x000041.
						escaped += string.Format("\\x0000{0:x2}", utf8Array[i]);
						continue;
					}
					else
					{
						escaped += "\\x";
					}
				}
				escaped += string.Format("{0:x2}", utf8Array[i]);
				++count;
				if(i + 1 >= utf8Array.Length || (utf8Array[i + 1] & 0xC0) != 0x80) { count = 0; }
			}

			return escaped;
		}

		/// <summary>
		/// UTF16文字列をエスケープ解除
		/// </summary>
		public static string UnEscapeUTF16(string str)
		{
			string result = Regex.Replace(str,
				@"\\u(?<code>[0-9a-fA-F]{4})",
				new MatchEvaluator(replace)
			);
			return result;
		}
		
		public static System.Text.Encoding GetEncoding()
		{
			// Writes no byte-order mark, and replaces invalid bytes instead of throwing.
			return new System.Text.UTF8Encoding(false, false);
		}
		
		private static string replace(Match m)
		{
			int value = Convert.ToInt32(m.Groups["code"].Value, 16);
			return ((char)value).ToString();
		}
		
	}
}
