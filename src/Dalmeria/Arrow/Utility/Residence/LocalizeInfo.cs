/*
 * Singleton created on demand that holds the current language. GetLanguage creates it with JP as
 * the language, while SetLanguage does nothing unless Initialize or GetLanguage has already run.
 */
namespace Dalmeria.Arrow.Utility.Residence
{
	using UnityEngine;
	using Dalmeria.Arrow.Utility.Debug;
	using Dalmeria.Arrow.Plugin;

	public class LocalizeInfo
	{
		public enum Language
		{
			JP,
			KR,
			CN,
			TW,
			HK,
			NUM,
			JAPANESE
		}

		private const Language DEFAULT_LANGUAGE = Language.JP;

		static private LocalizeInfo s_instance = null;

		static public void Initialize()
		{
			if ( s_instance == null )
			{
				DebugLog.System( "LocalizeInfo Initialize", DebugLog.Level.INFO );
				s_instance = new LocalizeInfo();
			}
		}

		static public Language GetLanguage()
		{
			Initialize();
			return s_instance.m_language;
		}
		static public void SetLanguage( Language lang )
		{
			if ( s_instance == null ) { return; };
			s_instance.setLanguage( lang );
		}

		private LocalizeInfo()
		{
			m_language = Language.JP;
			// Only the constructor passes the language to PluginParameter; later SetLanguage calls
			// change m_language alone.
			PluginParameter.SetLanguage( Language.JP.ToString() );
		}
		private void setLanguage( Language lang )
		{ 
			m_language = lang;
		}

		private Language m_language;
	}
}
