using System.Collections;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using UnityEngine;

namespace Dalmeria.Arrow.Menu.ChallengeQuest
{
	/// <summary>
	/// Governing component of the challenge quest screens; the main and schedule panels keep it in their Arg.
	/// On Start it asks portal/status, opens the main panel on the boss of the first battle open now and one
	/// schedule entry per battle to come, and goes when the main panel closes.
	/// </summary>
	public class MenuChallengeQuest : MonoBehaviour
	{
		const string PREFAB_PATH_SCHEDULE = "Menu/ChallengeQuest/Prefabs/MenuLimitQuestSchedule";		// スケジュールのプレハブ

		//! 最初の処理
		private IEnumerator Start()
		{
			var json_recv = new ApiArrowPortalStatusReceive.JSONData();
			var http_recv = HTTPConnection.Run("portal/status", new ApiArrowPortalStatusSend.JSONData(), json_recv);
			while (http_recv.IsComplete == false) { yield return null; }
			if (http_recv.IsError || json_recv.current.Count == 0)
			{
				Debug.LogError("portal/status error");
				yield break;
			}

			MenuChallengeQuestMain main = MenuChallengeQuestMain.Instantiate(new MenuChallengeQuestMain.Arg(GetComponent<RectTransform>(), json_recv.current[0].waves[0].boss, this)
				.AddOnFinished(x => Destroy(gameObject)));

			// スケジュール (開催予定のボス)
			GameObject prefab = (GameObject)Resources.Load(PREFAB_PATH_SCHEDULE);
			for (int i = 0; i < json_recv.upcoming.Count; i++)
			{
				MenuChallengeQuestSchedule schedule = MenuChallengeQuestSchedule.Instantiate(new MenuChallengeQuestSchedule.Arg(main.GetComponent<RectTransform>(), prefab, this, i));
				schedule.BossId = json_recv.upcoming[i].boss;
				schedule.Refresh();
			}
		}
	}
}
