/*
 * Fixed build constants: revision, version, platform and region, plus server addresses. The
 * official and store page links are built from HTTPManager.ViewUrl and the region code.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public class RomInfo {
		// Accessor.
		// アプリバージョン
		public static int ApplicationRevision
		{
			get{
				return 22228;
			}
		}
		public static int ApplicationVersion
		{
			get{
				return 3;
			}
		}

		public static int PlatformNumber
		{
			get{ 
				return 0;
			}
		}
		// プラットフォーム
		public static string PlatformString
		{
			get
			{
				string os_type = "android";

				return os_type;
			}
		}

		// リージョン
		public static string RegionString
		{
			get{ 
				return "jp";
			}
		}

		// サーバURL
		public static string ServerURL
		{
			get{return "http://auth.example/login/";}
		}

		// 公式ページ
		public static string OfficialWebsiteURL
		{
			// The same page as ApplicationStoreURL, with official=1 added to the query.
			get{return HTTPManager.ViewUrl + "appupdate.php?region=" + RegionString + "&official=1";}
		}

		// ストアページ
		public static string ApplicationStoreURL
		{
			get{return HTTPManager.ViewUrl + "appupdate.php?region=" + RegionString;}
		}
	}
}
