/*
 * Wraps the guild, respect, mercenary and raid server commands as callback methods that turn each
 * reply into menu data objects. Two transport helpers do the sending: run uses a typed send and
 * receive pair, fills rec on success and passes only a bool; request uses a raw JSONObject and
 * passes the reply param, or null on error. Each Request method builds its payload, calls one
 * helper and then maps the reply through member, mercenary or readUnits. The component has no
 * fields. Each call creates its own reply object and captures it in its callback, so calls share
 * no state.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Json.Extension;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// ギルドのサーバー通信を行うコンポーネント
	/// Each Request* sends one command and calls back with the reply's data, or with the
	/// failure value its caller checks (null, false or a negative count) when the request fails.
	/// </summary>
	public class GuildManager : MonoBehaviour
	{
		/// <summary>この名前でシーンから探される (MenuGuildNotAffiliation)</summary>
		private const string OBJECT_NAME = "GuildManager";

		/// <summary>通信コンポーネントを作る</summary>
		public static GuildManager Instantiate()
		{
			// Each call creates a separate GameObject named OBJECT_NAME with a fresh component; no
			// existing instance is looked up or reused here.
			GameObject obj = new GameObject(OBJECT_NAME);
			return obj.AddComponent<GuildManager>();
		}

		#region ギルド
		/// <summary>ギルドステータス取得 (未所属なら GuildDetail が null)</summary>
		public void RequestGuildStatus(UnityAction<GuildStatus> on_complete)
		{
			// The empty reply object goes to run, which leaves the reply in it on success. The
			// callback reads its fields only when ok is true.
			ApiArrowGuildStatusReceive.JSONData rec = new ApiArrowGuildStatusReceive.JSONData();
			run("guild/status", new ApiArrowGuildStatusSend.JSONData(), rec, (bool ok) =>
			{
				// status stays null on failure. On success it is always non-null, even for a
				// player with no guild, so callers tell "not in a guild" by GuildDetail being
				// null.
				GuildStatus status = null;
				if (ok)
				{
					status = new GuildStatus();
					// Members are read from guildUsers only inside this branch, so a reply without
					// guildStatus yields no member list, even if guildUsers is present.
					if (rec.guildStatus != null)
					{
						ApiArrowGuildStatusReceive.JSONDataGuildStatus g = rec.guildStatus;
						GuildDetail detail = new GuildDetail();
						detail.GuildId = g.id;
						detail.GuildName = g.name;
						detail.GuildIconId = g.logo;
						detail.CountryId = g.country;
						detail.GuildPoint = g.point;
						detail.GuildMessage = g.message;
						detail.MemberMax = g.userMax;
						detail.ApplyUserNum = g.applyUserNum;
						// The joinKind integer is cast without a range check; a value outside 0..3
						// keeps its number and matches no named GuildJoinType member.
						detail.JoinType = (GuildJoinType)g.joinKind;
						detail.JoinLevel = g.joinLevel;
						foreach (ApiArrowGuildStatusReceive.JSONDataGuildUsers u in rec.guildUsers)
						{
							detail.Members.Add(member(u.id, u.avatar, u.name, u.level, u.role, u.lastLogin, u.point, u.raidNum));
						}
						status.GuildDetail = detail;
					}
					// Pending applications are read whether or not the player is in a guild, and
					// ApplyGuilds gets one entry per applyGuilds element.
					foreach (ApiArrowGuildStatusReceive.JSONDataApplyGuilds a in rec.applyGuilds)
					{
						GuildInfo info = new GuildInfo();
						info.GuildId = a.id;
						info.GuildName = a.name;
						info.GuildIconId = a.logo;
						info.CountryId = a.country;
						info.GuildMessage = a.message;
						info.JoinType = (GuildJoinType)a.joinKind;
						info.JoinLevel = a.joinLevel;
						info.MemberNum = a.userNum;
						info.JoinStatus = a.joinStatus;
						status.ApplyGuilds.Add(info);
					}
					status.GuildBuyGem = rec.buyGem;
					status.RespectNum = rec.respectNum;
					status.RespectMax = rec.respectMax;
					status.RecieveMoney = rec.recieveCoin;
				}
				on_complete(status);
			});
		}

		/// <summary>ギルド検索 (0 で全件)</summary>
		public void RequestGuildSearch(int guild_id, UnityAction<GuildInfo[]> on_complete)
		{
			ApiArrowGuildSearchSend.JSONData send = new ApiArrowGuildSearchSend.JSONData();
			send.guildId = guild_id;
			ApiArrowGuildSearchReceive.JSONData rec = new ApiArrowGuildSearchReceive.JSONData();
			run("guild/search", send, rec, (bool ok) =>
			{
				// list stays null on failure, while a successful reply with no guilds gives an
				// empty array, so an empty search differs from a failed one.
				GuildInfo[] list = null;
				if (ok)
				{
					List<GuildInfo> guilds = new List<GuildInfo>();
					foreach (ApiArrowGuildSearchReceive.JSONDataGuilds g in rec.guilds)
					{
						GuildInfo info = new GuildInfo();
						info.GuildId = g.id;
						info.GuildName = g.name;
						info.GuildIconId = g.logo;
						info.CountryId = g.country;
						info.GuildMessage = g.message;
						info.JoinType = (GuildJoinType)g.joinKind;
						info.JoinLevel = g.joinLevel;
						info.MemberNum = g.userNum;
						info.JoinStatus = g.joinStatus;
						guilds.Add(info);
					}
					list = guilds.ToArray();
				}
				on_complete(list);
			});
		}

		/// <summary>ギルド作成</summary>
		public void RequestGuildCreate(string name, int icon_id, int country_id, UnityAction<bool> on_complete)
		{
			ApiArrowGuildCreateSend.JSONData send = new ApiArrowGuildCreateSend.JSONData();
			send.name = name;
			send.logo = icon_id;
			send.country = country_id;
			// No reply object is passed, so on_complete gets only the success flag and nothing
			// about the new guild.
			run("guild/create", send, null, on_complete);
		}

		/// <summary>ギルド加入 (参加受付なら加入、申請制なら申請) : (1 成功 / 2 再加入待ち (待ち秒数) / 0 通信失敗, 待ち秒数)</summary>
		public void RequestGuildJoin(int guild_id, UnityAction<int, int> on_complete)
		{
			ApiArrowGuildJoinSend.JSONData send = new ApiArrowGuildJoinSend.JSONData();
			send.guildId = guild_id;
			ApiArrowGuildJoinReceive.JSONData rec = new ApiArrowGuildJoinReceive.JSONData();
			// The result is chosen in order. Failure gives (0, 0). A positive rejoinRestSec gives
			// (2, seconds), e.g. 120 gives (2, 120). Anything else, including zero, gives (1, 0).
			run("guild/join", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					on_complete(0, 0);
				}
				else if (rec.rejoinRestSec > 0)
				{
					on_complete(2, rec.rejoinRestSec);
				}
				else
				{
					on_complete(1, 0);
				}
			});
		}

		/// <summary>ギルド加入申請取り消し</summary>
		public void RequestGuildApplyCancel(int guild_id, UnityAction<bool> on_complete)
		{
			ApiArrowGuildApplyCancelSend.JSONData send = new ApiArrowGuildApplyCancelSend.JSONData();
			send.guildId = guild_id;
			run("guild/applyCancel", send, null, on_complete);
		}

		/// <summary>ギルド設定変更 : 変更後の設定 (失敗時 null)</summary>
		public void RequestEditGuildSettings(GuildInfo info, UnityAction<GuildInfo> on_complete)
		{
			ApiArrowGuildEditSend.JSONData send = new ApiArrowGuildEditSend.JSONData();
			send.guildId = info.GuildId;
			send.message = info.GuildMessage;
			send.logo = info.GuildIconId;
			// The enum goes out as its underlying number, so GuildJoinType values must stay equal
			// to the server's joinKind numbers.
			send.joinKind = (int)info.JoinType;
			send.joinLevel = info.JoinLevel;
			ApiArrowGuildEditReceive.JSONData rec = new ApiArrowGuildEditReceive.JSONData();
			run("guild/edit", send, rec, (bool ok) =>
			{
				GuildInfo result = null;
				// A successful reply without guildEdit is also reported as null, so the caller
				// cannot tell it from a network failure.
				if (ok && rec.guildEdit != null)
				{
					// 国は変えられないので送った値のまま
					result = new GuildInfo(info);
					// Only icon, message, join type and join level come from the reply. Every
					// other field of the copy keeps what was built from info.
					result.GuildIconId = rec.guildEdit.logo;
					result.GuildMessage = rec.guildEdit.message;
					result.JoinType = (GuildJoinType)rec.guildEdit.joinKind;
					result.JoinLevel = rec.guildEdit.joinLevel;
				}
				on_complete(result);
			});
		}

		/// <summary>ギルド解散</summary>
		public void RequestBreakGuild(int guild_id, UnityAction<bool> on_complete)
		{
			ApiArrowGuildDeleteSend.JSONData send = new ApiArrowGuildDeleteSend.JSONData();
			send.guildId = guild_id;
			run("guild/delete", send, null, on_complete);
		}

		/// <summary>ギルド脱退</summary>
		public void RequestDrawal(int guild_id, UnityAction<bool> on_complete)
		{
			ApiArrowGuildDrawalSend.JSONData send = new ApiArrowGuildDrawalSend.JSONData();
			send.guildId = guild_id;
			run("guild/drawal", send, null, on_complete);
		}

		/// <summary>ギルドメール送信</summary>
		public void RequestSendGuildMail(int guild_id, string subject, string body, UnityAction<bool> on_complete)
		{
			ApiArrowGuildSendGroupMailSend.JSONData send = new ApiArrowGuildSendGroupMailSend.JSONData();
			send.guildId = guild_id;
			send.title = subject;
			send.body = body;
			run("guild/sendGroupMail", send, null, on_complete);
		}

		/// <summary>メンバー一覧取得 (失敗時 null)</summary>
		public void RequestGetMemberList(int guild_id, UnityAction<List<GuildMemberInfo>> on_complete)
		{
			ApiArrowGuildGetMemberListSend.JSONData send = new ApiArrowGuildGetMemberListSend.JSONData();
			send.guildId = guild_id;
			ApiArrowGuildGetMemberListReceive.JSONData rec = new ApiArrowGuildGetMemberListReceive.JSONData();
			run("guild/getMemberList", send, rec, (bool ok) =>
			{
				// Failure gives null, and a successful reply with no members gives an empty list.
				List<GuildMemberInfo> members = null;
				if (ok)
				{
					members = new List<GuildMemberInfo>();
					foreach (ApiArrowGuildGetMemberListReceive.JSONDataGuildUsers u in rec.guildUsers)
					{
						members.Add(member(u.id, u.avatar, u.name, u.level, u.role, u.lastLogin, u.point, u.raidNum));
					}
				}
				on_complete(members);
			});
		}

		/// <summary>新しい申請人数取得 (失敗時 -1)</summary>
		public void RequestGetNewApplyNum(int guild_id, UnityAction<int> on_complete)
		{
			ApiArrowGuildNewApplyNumSend.JSONData send = new ApiArrowGuildNewApplyNumSend.JSONData();
			send.guildId = guild_id;
			ApiArrowGuildNewApplyNumReceive.JSONData rec = new ApiArrowGuildNewApplyNumReceive.JSONData();
			// -1 marks failure, so a caller must check for it before treating the value as a
			// count; on success newApplyNum passes through unchanged.
			run("guild/newApplyNum", send, rec, (bool ok) => on_complete(ok ? rec.newApplyNum : -1));
		}

		/// <summary>申請者一覧取得 (失敗時 null)</summary>
		public void RequestApplicantList(int guild_id, UnityAction<ApplicantInfo[]> on_complete)
		{
			ApiArrowGuildApplyListSend.JSONData send = new ApiArrowGuildApplyListSend.JSONData();
			send.guildId = guild_id;
			ApiArrowGuildApplyListReceive.JSONData rec = new ApiArrowGuildApplyListReceive.JSONData();
			run("guild/applyList", send, rec, (bool ok) =>
			{
				ApplicantInfo[] list = null;
				if (ok)
				{
					List<ApplicantInfo> users = new List<ApplicantInfo>();
					foreach (ApiArrowGuildApplyListReceive.JSONDataApplyUsers u in rec.applyUsers)
					{
						ApplicantInfo info = new ApplicantInfo();
						// WorldID is kept because RequestPermitApplicant sends it back as world
						// together with UserID to identify the applicant.
						info.UserID = u.id;
						info.WorldID = u.world;
						info.IconID = u.avatar;
						info.Name = u.name;
						info.Level = u.level;
						users.Add(info);
					}
					list = users.ToArray();
				}
				on_complete(list);
			});
		}

		/// <summary>申請者の許可/拒否 (orderNo 1:許可 0:拒否) : (成否, 人数, 最大人数, 加入したメンバー)</summary>
		public void RequestPermitApplicant(int guild_id, ApplicantInfo applicant, bool is_permit, UnityAction<bool, int, int, GuildMemberInfo> on_complete)
		{
			ApiArrowGuildPermitSend.JSONData send = new ApiArrowGuildPermitSend.JSONData();
			send.guildId = guild_id;
			send.userId = applicant.UserID;
			send.world = applicant.WorldID;
			send.orderNo = is_permit ? 1 : 0;
			ApiArrowGuildPermitReceive.JSONData rec = new ApiArrowGuildPermitReceive.JSONData();
			run("guild/permit", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					on_complete(false, 0, 0, null);
					return;
				}
				// joined stays null when the reply has no guildUser, even on success, so callers
				// must handle a true result with a null member.
				GuildMemberInfo joined = null;
				if (rec.guildUser != null)
				{
					ApiArrowGuildPermitReceive.JSONDataGuildUser u = rec.guildUser;
					joined = member(u.id, u.avatar, u.name, u.level, u.role, u.lastLogin, u.point, u.raidNum);
				}
				// Without guildStatus both counts fall back to 0 on success, so a true result with
				// 0 and 0 means the reply carried no counts.
				int num = (rec.guildStatus != null) ? rec.guildStatus.userNum : 0;
				int max = (rec.guildStatus != null) ? rec.guildStatus.userMax : 0;
				on_complete(true, num, max, joined);
			});
		}

		/// <summary>役職変更・追放 : (人数 (失敗時 -1), 最大人数, 変更後のメンバー)</summary>
		public void RequestChangeRole(int guild_id, GuildMemberInfo target, GuildMemberRole role, UnityAction<int, int, GuildMemberInfo> on_complete)
		{
			ApiArrowGuildChangeRoleSend.JSONData send = new ApiArrowGuildChangeRoleSend.JSONData();
			send.guildId = guild_id;
			send.userId = target.UserID;
			// The role goes out as its GuildMemberRole number, so the same command changes a role
			// and, with DISMISS, removes the member.
			send.role = (int)role;
			ApiArrowGuildChangeRoleReceive.JSONData rec = new ApiArrowGuildChangeRoleReceive.JSONData();
			run("guild/changeRole", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					// Failure is marked only by num being -1. A success can also carry 0 and null,
					// so callers must check num first.
					on_complete(-1, 0, null);
					return;
				}
				GuildMemberInfo changed = null;
				if (rec.guildUser != null)
				{
					ApiArrowGuildChangeRoleReceive.JSONDataGuildUser u = rec.guildUser;
					changed = member(u.id, u.avatar, u.name, u.level, u.role, u.lastLogin, u.point, u.raidNum);
				}
				int num = (rec.guildStatus != null) ? rec.guildStatus.userNum : 0;
				int max = (rec.guildStatus != null) ? rec.guildStatus.userMax : 0;
				on_complete(num, max, changed);
			});
		}
		#endregion

		#region 応援
		/// <summary>応援状態取得 : (成否, 今日の応援数, 最大応援数, 応援報酬)</summary>
		public void RequestRespectState(int guild_id, UnityAction<bool, int, int, int> on_complete)
		{
			ApiArrowGuildStateRespectSend.JSONData send = new ApiArrowGuildStateRespectSend.JSONData();
			send.guildId = guild_id;
			ApiArrowGuildStateRespectReceive.JSONData rec = new ApiArrowGuildStateRespectReceive.JSONData();
			run("guild/stateRespect", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					on_complete(false, 0, 0, 0);
					return;
				}
				// On failure every number is 0, so callers must rely on the bool rather than on
				// the zeros.
				on_complete(true, rec.respectNum, rec.respectMax, rec.rewardMoney);
			});
		}

		/// <summary>応援する : (今日の応援数, 最大応援数) 失敗時 -1</summary>
		public void RequestRespect(long target_user_id, int type, UnityAction<int, int> on_complete)
		{
			ApiArrowGuildRespectSend.JSONData send = new ApiArrowGuildRespectSend.JSONData();
			send.userId = target_user_id;
			send.kind = type;
			ApiArrowGuildRespectReceive.JSONData rec = new ApiArrowGuildRespectReceive.JSONData();
			run("guild/respect", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					on_complete(-1, -1);
					return;
				}
				on_complete(rec.respectNum, rec.respectMax);
			});
		}
		#endregion

		#region 傭兵
		/// <summary>派遣中の自分の傭兵 : (派遣最大数, 一覧) 失敗時 一覧 null</summary>
		public void RequestMyMercenaryList(int guild_id, UnityAction<int, MercenaryInfo[]> on_complete)
		{
			ApiArrowGuildGetMyLendUnitListSend.JSONData send = new ApiArrowGuildGetMyLendUnitListSend.JSONData();
			send.guildId = guild_id;
			ApiArrowGuildGetMyLendUnitListReceive.JSONData rec = new ApiArrowGuildGetMyLendUnitListReceive.JSONData();
			run("guild/getMyLendUnitList", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					// On failure the maximum is 0 and the list null. On success every unit is
					// built with IsDispatched true.
					on_complete(0, null);
					return;
				}
				List<MercenaryInfo> list = new List<MercenaryInfo>();
				foreach (ApiArrowGuildGetMyLendUnitListReceive.JSONDataUnits u in rec.units)
				{
					list.Add(mercenary(u.id, u.level, u.evolveLv, u.promoteLv, true));
				}
				on_complete(rec.rentalMax, list.ToArray());
			});
		}

		/// <summary>ギルドの傭兵一覧 (失敗時 null)</summary>
		public void RequestAllMercenaryList(int guild_id, bool can_lent, UnityAction<MercenaryInfo[]> on_complete)
		{
			ApiArrowGuildGetLendUnitListSend.JSONData send = new ApiArrowGuildGetLendUnitListSend.JSONData();
			send.guildId = guild_id;
			send.canLent = can_lent ? 1 : 0;
			ApiArrowGuildGetLendUnitListReceive.JSONData rec = new ApiArrowGuildGetLendUnitListReceive.JSONData();
			run("guild/getLendUnitList", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					on_complete(null);
					return;
				}
				List<MercenaryInfo> list = new List<MercenaryInfo>();
				foreach (ApiArrowGuildGetLendUnitListReceive.JSONDataEmployUnits u in rec.employUnits)
				{
					list.Add(mercenary(u.id, u.level, u.evolveLv, u.promoteLv, true));
				}
				on_complete(list.ToArray());
			});
		}

		/// <summary>派遣できる自分のユニット (rentalStatus が 0 以外は派遣中) (失敗時 null)</summary>
		public void RequestMyUnitListForMercenary(int guild_id, UnityAction<MercenaryInfo[]> on_complete)
		{
			ApiArrowGuildGetUnitListToLendSend.JSONData send = new ApiArrowGuildGetUnitListToLendSend.JSONData();
			send.guildId = guild_id;
			ApiArrowGuildGetUnitListToLendReceive.JSONData rec = new ApiArrowGuildGetUnitListToLendReceive.JSONData();
			run("guild/getUnitListToLend", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					on_complete(null);
					return;
				}
				List<MercenaryInfo> list = new List<MercenaryInfo>();
				foreach (ApiArrowGuildGetUnitListToLendReceive.JSONDataUserUnits u in rec.userUnits)
				{
					// This is the only list whose dispatched flag comes from the reply:
					// rentalStatus 0 gives false and any other value gives true.
					list.Add(mercenary(u.id, u.level, u.evolveLv, u.promoteLv, u.rentalStatus != 0));
				}
				on_complete(list.ToArray());
			});
		}

		/// <summary>傭兵派遣 : (派遣最大数, 派遣中一覧)</summary>
		public void RequestSendMercenary(int guild_id, int unit_id, UnityAction<int, MercenaryInfo[]> on_complete)
		{
			ApiArrowGuildLendUnitSend.JSONData send = new ApiArrowGuildLendUnitSend.JSONData();
			send.guildId = guild_id;
			send.unitId = unit_id;
			ApiArrowGuildLendUnitReceive.JSONData rec = new ApiArrowGuildLendUnitReceive.JSONData();
			run("guild/lendUnit", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					on_complete(0, null);
					return;
				}
				List<MercenaryInfo> list = new List<MercenaryInfo>();
				foreach (ApiArrowGuildLendUnitReceive.JSONDataUnits u in rec.units)
				{
					// The returned list comes wholly from the reply's units, so callers can
					// replace their shown list rather than add unit_id themselves.
					list.Add(mercenary(u.id, u.level, u.evolveLv, u.promoteLv, true));
				}
				on_complete(rec.rentalMax, list.ToArray());
			});
		}

		/// <summary>傭兵を戻す : (報酬 (失敗時 null), 派遣最大数, 派遣中一覧)</summary>
		public void RequestRecallMercenary(int guild_id, int unit_id, UnityAction<MercenaryReward, int, MercenaryInfo[]> on_complete)
		{
			ApiArrowGuildReturnLendUnitSend.JSONData send = new ApiArrowGuildReturnLendUnitSend.JSONData();
			send.guildId = guild_id;
			send.unitId = unit_id;
			ApiArrowGuildReturnLendUnitReceive.JSONData rec = new ApiArrowGuildReturnLendUnitReceive.JSONData();
			run("guild/returnLendUnit", send, rec, (bool ok) =>
			{
				if (!ok)
				{
					on_complete(null, 0, null);
					return;
				}
				// raidReward maps to EmployRaidReward; RequestReceiveEmployRelease fills only that
				// one field.
				MercenaryReward reward = new MercenaryReward();
				reward.TimeReward = rec.timeReward;
				reward.EmployReward = rec.employReward;
				reward.EmployRaidReward = rec.raidReward;
				List<MercenaryInfo> list = new List<MercenaryInfo>();
				foreach (ApiArrowGuildReturnLendUnitReceive.JSONDataUnits u in rec.units)
				{
					list.Add(mercenary(u.id, u.level, u.evolveLv, u.promoteLv, true));
				}
				on_complete(reward, rec.rentalMax, list.ToArray());
			});
		}
		#endregion

		#region レイド
		/// <summary>レイドのエリア状況 : (成否, 返信, 雇える傭兵)</summary>
		public void RequestReceiveRaidArea(UnityAction<bool, ApiArrowRaidAreaReceive.JSONData, MercenaryInfo[]> on_complete)
		{
			// Raid commands use request instead of run, so a failure arrives as a null param and
			// the reply is parsed here.
			request("raid/area", new JSONObject(), (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(false, null, null);
					return;
				}
				// The flag is data != null, so a reply that arrives but parses to null counts as
				// failure; mercs is then an empty array, not null.
				ApiArrowRaidAreaReceive.JSONData data = ApiArrowRaidAreaReceive.JSONData.Parse(param);
				List<MercenaryInfo> mercs = new List<MercenaryInfo>();
				if (data != null && data.employUnits != null)
				{
					foreach (ApiArrowRaidAreaReceive.JSONDataEmployUnits u in data.employUnits)
					{
						// IsDispatched is not set here, unlike in the mercenary helper.
						MercenaryInfo info = new MercenaryInfo();
						info.UnitId = u.id;
						info.UnitLevel = u.level;
						info.UnitEvoLevel = u.evolveLv;
						info.UnitPromoteLevel = u.promoteLv;
						mercs.Add(info);
					}
				}
				on_complete(data != null, data, mercs.ToArray());
			});
		}

		/// <summary>レイドエリア開放</summary>
		public void RequestReceiveOpenArea(int area, UnityAction<bool, ApiArrowRaidOpenReceive.JSONData> on_complete)
		{
			JSONObject send = new JSONObject();
			send["area"] = area;
			request("raid/open", send, (JSONObject param) =>
			{
				// request never passes null on success, so param alone decides the flag; a parse
				// that yields null still reports true, unlike RequestReceiveStageInfo.
				on_complete(param != null, (param != null) ? ApiArrowRaidOpenReceive.JSONData.Parse(param) : null);
			});
		}

		/// <summary>レイドエリアリセット</summary>
		public void RequestReceiveResetArea(int area, UnityAction<bool, ApiArrowRaidResetReceive.JSONData> on_complete)
		{
			JSONObject send = new JSONObject();
			send["area"] = area;
			request("raid/reset", send, (JSONObject param) =>
			{
				on_complete(param != null, (param != null) ? ApiArrowRaidResetReceive.JSONData.Parse(param) : null);
			});
		}

		/// <summary>レイドのステージ状況</summary>
		public void RequestReceiveStageInfo(int area, int reset_num, UnityAction<bool, ApiArrowRaidStageReceive.JSONData> on_complete)
		{
			JSONObject send = new JSONObject();
			send["area"] = area;
			send["resetNum"] = reset_num;
			request("raid/stage", send, (JSONObject param) =>
			{
				// Here the flag follows the parsed data, so an unparseable reply counts as
				// failure.
				ApiArrowRaidStageReceive.JSONData data = (param != null) ? ApiArrowRaidStageReceive.JSONData.Parse(param) : null;
				on_complete(data != null, data);
			});
		}

		/// <summary>レイドの攻撃 : (成否, 撃破数, 攻撃前の撃破数, 報酬)</summary>
		public void RequestReceiveRaidAttack(int area, int order_no, int reset_num, UnityAction<bool, int, int, int> on_complete)
		{
			ApiArrowRaidAttackSend.JSONData send = new ApiArrowRaidAttackSend.JSONData();
			send.area = area;
			send.orderNo = order_no;
			send.resetNum = reset_num;
			request("raid/attack", send.ToJSONObject(), (JSONObject param) =>
			{
				ApiArrowRaidAttackReceive.JSONData data = (param != null) ? ApiArrowRaidAttackReceive.JSONData.Parse(param) : null;
				if (data == null)
				{
					on_complete(false, 0, 0, 0);
					return;
				}
				on_complete(true, data.killedNum, data.beforeNum, data.rewardAttack);
			});
		}

		/// <summary>レイドに貸し出し中の自分の傭兵 : (最大数, 一覧)</summary>
		public void RequestRadeMyMercenaryList(int guild_id, UnityAction<int, MercenaryInfo[]> on_complete)
		{
			requestMercenaries("raid/employRentaled", guildIdObject(guild_id), on_complete);
		}

		/// <summary>レイドに貸し出せる自分のユニット (失敗時 null)</summary>
		public void RequestRaidMyUnitListForMercenary(int guild_id, UnityAction<MercenaryInfo[]> on_complete)
		{
			request("raid/employRental", guildIdObject(guild_id), (JSONObject param) =>
			{
				// Only a failed request yields null; if the reply has no units array and GetArray
				// gives null, readUnits still returns an empty array.
				on_complete((param != null) ? readUnits(param.GetArray("units")) : null);
			});
		}

		/// <summary>レイドにユニットを貸し出す : (最大数, 一覧)</summary>
		public void RequestReceiveEmployEntry(int guild_id, int unit_id, UnityAction<int, MercenaryInfo[]> on_complete)
		{
			JSONObject send = guildIdObject(guild_id);
			send["unitId"] = unit_id;
			request("raid/employEntry", send, (JSONObject param) =>
			{
				// Parsing only decides success and supplies rentalMax; the units are read straight
				// from param.
				ApiArrowRaidEmployEntryReceive.JSONData data = (param != null) ? ApiArrowRaidEmployEntryReceive.JSONData.Parse(param) : null;
				if (data == null)
				{
					on_complete(0, null);
					return;
				}
				on_complete(data.rentalMax, readUnits(param.GetArray("units")));
			});
		}

		/// <summary>レイドへの貸し出しを戻す : (報酬 (失敗時 null), 最大数, 一覧)</summary>
		public void RequestReceiveEmployRelease(int guild_id, int unit_id, UnityAction<MercenaryReward, int, MercenaryInfo[]> on_complete)
		{
			JSONObject send = guildIdObject(guild_id);
			send["unitId"] = unit_id;
			request("raid/employRelease", send, (JSONObject param) =>
			{
				ApiArrowRaidEmployReleaseReceive.JSONData data = (param != null) ? ApiArrowRaidEmployReleaseReceive.JSONData.Parse(param) : null;
				if (data == null)
				{
					on_complete(null, 0, null);
					return;
				}
				MercenaryReward reward = new MercenaryReward();
				// Only the raid reward is filled; TimeReward and EmployReward stay as a new
				// MercenaryReward leaves them.
				reward.EmployRaidReward = data.employReward;
				on_complete(reward, data.rentalMax, readUnits(param.GetArray("units")));
			});
		}
		#endregion

		#region 非公開
		/// <summary>コマンドを送り、成否を渡す (成功なら rec に返信が入っている)</summary>
		private void run(string command, ApiArrowInterface send, ApiArrowInterface rec, UnityAction<bool> on_done)
		{
			// rec goes to the connection so the reply can be written into it. The listeners are
			// added after Run returns; OnSuccess passes true and OnError passes false.
			HTTPConnection http = HTTPConnection.Run(command, send, rec);
			http.OnSuccess.AddListener((HTTPConnection x) => on_done(true));
			http.OnError.AddListener((HTTPConnection x) => on_done(false));
		}

		/// <summary>コマンドを送り、成功なら返信の param、失敗なら null を渡す</summary>
		private void request(string command, JSONObject send, UnityAction<JSONObject> on_done)
		{
			HTTPConnection http = HTTPConnection.Run(command, send);
			http.OnSuccess.AddListener((HTTPConnection x) =>
			{
				// A success whose ResponceJson is null becomes an empty JSONObject, so callers can
				// treat null strictly as failure.
				on_done((x.ResponceJson != null) ? x.ResponceJson : new JSONObject());
			});
			http.OnError.AddListener((HTTPConnection x) =>
			{
				on_done(null);
			});
		}

		/// <summary>(rentalMax, units[]) の返信を読む</summary>
		private void requestMercenaries(string command, JSONObject send, UnityAction<int, MercenaryInfo[]> on_complete)
		{
			request(command, send, (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(0, null);
					return;
				}
				// rentalMax and the units are read from the raw reply without a typed parse.
				on_complete(param.GetInt("rentalMax"), readUnits(param.GetArray("units")));
			});
		}

		/// <summary>
		/// The status, member list, permit and change-role replies all build members here. role is
		/// cast without a range check, so unknown numbers survive as unnamed GuildMemberRole
		/// values.
		/// </summary>
		private static GuildMemberInfo member(long id, int avatar, string name, int level, int role, long last_login, int point, int raid_num)
		{
			GuildMemberInfo info = new GuildMemberInfo();
			info.UserID = id;
			info.IconID = avatar;
			info.Name = name;
			info.Level = level;
			info.Role = (GuildMemberRole)role;
			info.LastLogin = last_login;
			info.Point = point;
			info.RaidNum = raid_num;
			return info;
		}

		/// <summary>
		/// Callers pass true for dispatched, except RequestMyUnitListForMercenary, which derives it
		/// from rentalStatus.
		/// </summary>
		private static MercenaryInfo mercenary(int id, int level, int evolve_lv, int promote_lv, bool dispatched)
		{
			MercenaryInfo info = new MercenaryInfo();
			info.UnitId = id;
			info.UnitLevel = level;
			info.UnitEvoLevel = evolve_lv;
			info.UnitPromoteLevel = promote_lv;
			info.IsDispatched = dispatched;
			return info;
		}

		private static JSONObject guildIdObject(int guild_id)
		{
			JSONObject send = new JSONObject();
			send["guildId"] = guild_id;
			return send;
		}

		/// <summary>
		/// A null array gives an empty array, never null. Each element's id, level, evolveLv and
		/// promoteLv are read, and IsDispatched is always true.
		/// </summary>
		private static MercenaryInfo[] readUnits(JSONArray arr)
		{
			List<MercenaryInfo> units = new List<MercenaryInfo>();
			if (arr != null)
			{
				foreach (JSONValue v in arr)
				{
					units.Add(mercenary(v.Obj.GetInt("id"), v.Obj.GetInt("level"), v.Obj.GetInt("evolveLv"), v.Obj.GetInt("promoteLv"), true));
				}
			}
			return units.ToArray();
		}
		#endregion
	}
}
