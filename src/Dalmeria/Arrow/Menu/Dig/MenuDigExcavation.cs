/*
 * Opens the dig teaming screen for joining another player's defense from a chat invite. Only an OK
 * teaming result sends cave/defenseStartInvite, and a successful send shows a toast.
 */
using System.Collections.Generic;
using Dalmeria.Arrow.Menu.Teaming;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Dig
{
	/// <summary>
	/// 発掘の防衛協力 (チャットの依頼から): 防衛に出すユニットを編成し、
	/// cave/defenseStartInvite で依頼された防衛に加わる。
	/// </summary>
	public static class MenuDigExcavation
	{
		/// <summary>防衛協力を始める (defense_id: 依頼された防衛, kind: 発掘の種類)</summary>
		public static MenuTeamingManager Instantiate(long defense_id, int kind)
		{
			MenuTeamingManager teaming = MenuTeamingManager.InstantiateDig(false, defense_id);
			teaming.OnFinished.AddListener((MenuTeamingManager.ResultType result) =>
			{
				if (result != MenuTeamingManager.ResultType.OK)
				{
					return;
				}
				ApiArrowCaveDefenseStartInviteSend.JSONData send = new ApiArrowCaveDefenseStartInviteSend.JSONData();
				// The invited defense id is sent in the caveId field.
				send.caveId = defense_id;
				// QuestInfo.UnitsId is read and copied when the OK result arrives, not when
				// Instantiate runs.
				send.unitIds = new List<int>(GameParameter.GetInstance().QuestInfo.UnitsId);
				HTTPConnection http = HTTPConnection.Run("cave/defenseStartInvite", send, new ApiArrowCaveDefenseStartInviteReceive.JSONData());
				// Only a successful reply shows the toast; this code adds no error handling of its
				// own.
				http.OnSuccess.AddListener((HTTPConnection x) =>
				{
					Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("CHAT_DIFENCE_COOP_TOAST")));
				});
			});
			return teaming;
		}
	}
}
