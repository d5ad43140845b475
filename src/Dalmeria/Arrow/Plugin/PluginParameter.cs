// Plain stand-in: the native plugin that this passes parameters to is not here; the values are kept.
namespace Dalmeria.Arrow.Plugin
{
	/// <summary>
	/// Parameters handed to the native plugin (language, save file folder).
	/// </summary>
	public static class PluginParameter
	{
		static private string s_language = string.Empty;
		static private string s_save_file_path = string.Empty;

		static public void SetLanguage( string language )
		{
			s_language = language;
		}

		static public void SetSaveFilePath( string path )
		{
			s_save_file_path = path;
		}
	}
}
