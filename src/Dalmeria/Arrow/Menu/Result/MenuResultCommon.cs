/*
 * Builds the character panels of the result screen and reports which units levelled up.
 * SetCharaInfoList makes one MenuResultCharaInfo per sortie character under panel_root, and gives
 * hero experience only to units that are not employed. The returned ids go to UnitStatusUpdate,
 * which posts them to "unit/status" and merges the reply into GameParameter.
 */
using System.Collections.Generic;
using System.Collections;

using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;

using UnityEngine;

namespace Dalmeria.Arrow.Menu.Result
{
	// =====
	// MenuResultCommon
	// =====
	public class MenuResultCommon
	{
		private const float CHARA_ICON_INTERVAL = 112.0f; // キャラアイコンの間隔

		// セットアップルーチン
		public static List<int> SetCharaInfoList(Transform panel_root, List<MenuResultCharaInfo> chara_info_list, GameParameter.ResultInfoType result_info, bool gage_disp, int team_level)
		{
			// レベルアップしたユニットのID
			List<int> level_up_list = new List<int>();

			// The caller's list is cleared and refilled, so it ends up holding only this run's
			// panels, named CharaInfo_00, CharaInfo_01 and so on.
			chara_info_list.Clear();

			panel_root.gameObject.SetActive(true);

			// プレイヤー出撃キャラ
			for (int i = 0; i < result_info.PlyayerCharas.Count; i++)
			{
				// 経験値の取得があるかどうか
				int get_exp = (result_info.PlyayerCharas[i].employ == false) ? result_info.HeroExp : 0;

				var chara_info = MenuResultCharaInfo.Instantiate
				(
					new MenuResultCharaInfo.Arg
					(
						i,
						result_info.PlyayerCharas[i].id,
						get_exp,
						result_info.PlyayerCharas[i].active,
						result_info.PlyayerCharas[i].employ,
						gage_disp,
						team_level,
						result_info.PlyayerCharas[i].level
					)
				);
				// This is Unity's object truth test, so a missing or destroyed component is
				// skipped and its id is not counted.
				if (chara_info)
				{
					chara_info.gameObject.name = "CharaInfo_" + i.ToString("00");
					chara_info.transform.SetParent(panel_root, false);

					chara_info_list.Add(chara_info);

					if (chara_info.IsLevelUp())
					{
						level_up_list.Add(result_info.PlyayerCharas[i].id);
					}
				}
			}

			return level_up_list;
		}

		// レベルアップ通信
		public static IEnumerator UnitStatusUpdate(List<int> level_up_list)
		{
			// The coroutine ends at once without waiting. The status update is applied later in
			// OnSuccess, when the response arrives.
			if( level_up_list != null && level_up_list.Count > 0 )
			{
				// ユニットステータス
				var send = new ApiArrowUnitStatusSend.JSONData();
				var receive = new ApiArrowUnitStatusReceive.JSONData();

				send.unitIds = level_up_list;
				var http = HTTPConnection.Run("unit/status", send, receive);
				http.OnSuccess.AddListener(y => 
					{
						GameParameter.GetInstance().UpdateUnitStatus(receive);
					});
				http.OnError.AddListener(y =>{});
			}
			yield break;
		}
	}
}
