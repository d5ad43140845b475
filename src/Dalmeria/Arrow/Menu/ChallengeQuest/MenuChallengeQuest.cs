using System.Collections;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using UnityEngine;

namespace Dalmeria.Arrow.Menu.ChallengeQuest
{
	/// <summary>
	/// Governing component of the challenge quest screens; the main and schedule panels keep it in their Arg.
	/// On Start it asks portal/status, opens the main panel on the boss of the first battle open now (the panel
	/// shows that battle and the schedule of the battles to come from Status), and goes when the main panel closes.
	/// </summary>
	public class MenuChallengeQuest : MonoBehaviour
	{
		/// <summary>The portal/status reply.</summary>
		public ApiArrowPortalStatusReceive.JSONData Status { get; private set; }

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

			Status = json_recv;
			MenuChallengeQuestMain.Instantiate(new MenuChallengeQuestMain.Arg(GetComponent<RectTransform>(), json_recv.current[0].waves[0].boss, this)
				.AddOnFinished(x => Destroy(gameObject)));
		}
	}
}
