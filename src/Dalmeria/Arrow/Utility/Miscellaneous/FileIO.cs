/*
 * Reads, writes and deletes files under Application.persistentDataPath, passing every byte array
 * through NativeAccessor on the way in and out. The string helpers convert text with
 * StringHelper's encoding and build on the byte methods.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Text;

using System.IO;
using System.Security.Cryptography;

using Dalmeria.Arrow.Plugin;
namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public static class FileIO
	{
		public static bool IsExistFile(string filename)
		{
			string path = createFilePath(filename);
			return File.Exists(path);
		}

		public static byte[] ReadFile(string filename)
		{
			var filepath = createFilePath(filename);
			if (File.Exists(filepath)) {
				byte[] str = File.ReadAllBytes(filepath);
				// Bytes on disk are run through DecryptoToFile, so the files read here are
				// expected to have been written by WriteFile, which applies EncryptoToFile.
				str = NativeAccessor.DecryptoToFile(str);
				return str;
			}
			return null;
		}

		public static void WriteFile(string filename, byte[] bin)
		{
			// Deleting first and then calling File.Create replaces any old content completely.
			DeleteFile(filename);
			var filepath = createFilePath(filename);
			using (FileStream fs = File.Create(filepath)) {
				bin = NativeAccessor.EncryptoToFile(bin);
				fs.Write(bin, 0, bin.Length);
			}
		}

		public static string ReadFileString(string filename)
		{
			var data = ReadFile(filename);
			// A missing file yields string.Empty, the same as empty content.
			if (data == null) { return string.Empty; }
			return StringHelper.GetEncoding().GetString(data);
		}

		public static void WriteFileString(string filename, string str)
		{
			var bin = StringHelper.GetEncoding().GetBytes(str);
			WriteFile(filename, bin);
		}
		public static void DeleteFile(string filename)
		{
			var filepath = createFilePath(filename);
			if (File.Exists(filepath)) {
				File.Delete(filepath);
			}
		}

		private static string createFilePath(string filename)
		{
			// filename is appended as it is, so it can name a subfolder, and File.Create fails if
			// that folder does not exist.
			return (Application.persistentDataPath + "/" + filename);
		}
	}
}
