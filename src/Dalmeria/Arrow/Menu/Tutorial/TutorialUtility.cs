/*
 * Starts a battle for a quest. It stores the quest id and builds a battle/start request with a
 * single unit id. Once the request completes, it stores the response in the quest info and changes
 * to the Battle scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Network;



namespace Dalmeria.Arrow.Menu.Tutorial{
	public class TutorialUtility{

		public static void GotoBattle( long quest_id) {

			GameParameter game_parameter = GameParameter.GetInstance();
			game_parameter.QuestInfo.QuestId = quest_id;
			// Fallback unit id used when the user has no units. Otherwise the key of the first
			// entry enumerated from Units replaces it, so the array always holds exactly one id.
			int[] use_unit = new int[]{ 10000001 };

			GameParameter.UserInfoType wku = game_parameter.UserInfo;
			if( wku != null && wku.Units != null && 0 < wku.Units.Count) {
				use_unit = Enumerable.ToArray<int>( from x in Enumerable.Take<KeyValuePair<int, GameParameter.UserInfoType.UnitType>>( wku.Units, 1)
														select x.Key);
			}

			// バトルスタート (ユニットIDは最初の１件だけ入れとく）
			var api = new ApiArrowBattleStartSend.JSONData();
			api.battleId = game_parameter.QuestInfo.QuestId;
			api.units = Enumerable.ToList<ApiArrowBattleStartSend.JSONDataUnits>(
				from x in use_unit
				select new ApiArrowBattleStartSend.JSONDataUnits { id = x }
				);

			var wk_start_api_in  = api;
			var wk_start_api_out = new ApiArrowBattleStartReceive.JSONData();

			HTTPConnection res = HTTPConnection.Run(
				"battle/start",
				wk_start_api_in,
				wk_start_api_out
			);
			res.OnComplete.AddListener((x) => {

				game_parameter.QuestInfo.BattleStartData = wk_start_api_out;

				SceneManager.ChangeScene("Battle");
			});

			// Stores unit data built from the same request object that was sent to battle/start.
			GameParameter.GetInstance().BattleStartUnitData = new GameParameter.BattleStartUnitType( api);

		}
	}
}
