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
			GameObject obj = new GameObject(OBJECT_NAME);
			return obj.AddComponent<GuildManager>();
		}

		#region ギルド
		/// <summary>ギルドステータス取得</summary>
		public void RequestGuildStatus(UnityAction<GuildStatus> on_complete)
		{
			request("guild/status", new JSONObject(), (JSONObject param) =>
			{
				GuildStatus status = null;
				if (param != null)
				{
					status = new GuildStatus();
					JSONObject guild = param.GetObject("guild");
					status.GuildDetail = (guild != null) ? readGuildDetail(guild) : null;
					JSONArray applies = param.GetArray("applyGuilds");
					if (applies != null)
					{
						foreach (JSONValue v in applies)
						{
							status.ApplyGuilds.Add(readGuildInfo(v.Obj, new GuildInfo()));
						}
					}
					if (param.ContainsKey("guildBuyGem"))
					{
						status.GuildBuyGem = param.GetInt("guildBuyGem");
					}
					status.RespectNum = param.GetInt("respectNum");
					status.RespectMax = param.GetInt("respectMax");
					status.RecieveMoney = param.GetInt("rewardMoney");
				}
				on_complete(status);
			});
		}

		/// <summary>ギルド検索 (0 で全件)</summary>
		public void RequestGuildSearch(int guild_id, UnityAction<GuildInfo[]> on_complete)
		{
			ApiArrowGuildSearchSend.JSONData send = new ApiArrowGuildSearchSend.JSONData();
			send.guildId = guild_id;
			request("guild/search", send.ToJSONObject(), (JSONObject param) =>
			{
				GuildInfo[] list = null;
				if (param != null)
				{
					List<GuildInfo> guilds = new List<GuildInfo>();
					JSONArray arr = param.GetArray("guilds");
					if (arr != null)
					{
						foreach (JSONValue v in arr)
						{
							guilds.Add(readGuildInfo(v.Obj, new GuildInfo()));
						}
					}
					list = guilds.ToArray();
				}
				on_complete(list);
			});
		}

		/// <summary>ギルド作成</summary>
		public void RequestGuildCreate(string name, int icon_id, int country_id, UnityAction<bool> on_complete)
		{
			JSONObject send = new JSONObject();
			send["name"] = name;
			send["logo"] = icon_id;
			send["country"] = country_id;
			request("guild/create", send, (JSONObject param) => on_complete(param != null));
		}

		/// <summary>ギルド加入 (参加受付なら加入、申請制なら申請) : (1 成功 / 2 拒否・待ち時間秒, 0 通信失敗)</summary>
		public void RequestGuildJoin(int guild_id, UnityAction<int, int> on_complete)
		{
			request("guild/join", guildIdObject(guild_id), (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(0, 0);
					return;
				}
				on_complete(param.GetInt("joinResult"), param.GetInt("waitTime"));
			});
		}

		/// <summary>ギルド加入申請取り消し</summary>
		public void RequestGuildApplyCancel(int guild_id, UnityAction<bool> on_complete)
		{
			request("guild/applyCancel", guildIdObject(guild_id), (JSONObject param) => on_complete(param != null));
		}

		/// <summary>ギルド設定変更 : 変更後の設定 (失敗時 null)</summary>
		public void RequestEditGuildSettings(GuildInfo info, UnityAction<GuildInfo> on_complete)
		{
			JSONObject send = guildIdObject(info.GuildId);
			send["logo"] = info.GuildIconId;
			send["country"] = info.CountryId;
			send["message"] = info.GuildMessage;
			send["joinKind"] = (int)info.JoinType;
			send["joinLevel"] = info.JoinLevel;
			request("guild/edit", send, (JSONObject param) =>
			{
				GuildInfo result = null;
				if (param != null)
				{
					JSONObject guild = param.GetObject("guild");
					result = readGuildInfo((guild != null) ? guild : param, new GuildInfo());
				}
				on_complete(result);
			});
		}

		/// <summary>ギルド解散</summary>
		public void RequestBreakGuild(int guild_id, UnityAction<bool> on_complete)
		{
			request("guild/delete", guildIdObject(guild_id), (JSONObject param) => on_complete(param != null));
		}

		/// <summary>ギルド脱退</summary>
		public void RequestDrawal(int guild_id, UnityAction<bool> on_complete)
		{
			request("guild/drawal", guildIdObject(guild_id), (JSONObject param) => on_complete(param != null));
		}

		/// <summary>ギルドメール送信</summary>
		public void RequestSendGuildMail(int guild_id, string subject, string body, UnityAction<bool> on_complete)
		{
			ApiArrowGuildSendGroupMailSend.JSONData send = new ApiArrowGuildSendGroupMailSend.JSONData();
			send.guildId = guild_id;
			send.title = subject;
			send.body = body;
			request("guild/sendGroupMail", send.ToJSONObject(), (JSONObject param) => on_complete(param != null));
		}

		/// <summary>メンバー一覧取得 (失敗時 null)</summary>
		public void RequestGetMemberList(int guild_id, UnityAction<List<GuildMemberInfo>> on_complete)
		{
			request("guild/getMemberList", guildIdObject(guild_id), (JSONObject param) =>
			{
				on_complete((param != null) ? readMembers(param.GetArray("members")) : null);
			});
		}

		/// <summary>新しい申請人数取得 (失敗時 -1)</summary>
		public void RequestGetNewApplyNum(int guild_id, UnityAction<int> on_complete)
		{
			request("guild/newApplyNum", guildIdObject(guild_id), (JSONObject param) =>
			{
				on_complete((param != null) ? param.GetInt("num") : -1);
			});
		}

		/// <summary>申請者一覧取得 (失敗時 null)</summary>
		public void RequestApplicantList(int guild_id, UnityAction<ApplicantInfo[]> on_complete)
		{
			request("guild/applyList", guildIdObject(guild_id), (JSONObject param) =>
			{
				ApplicantInfo[] list = null;
				if (param != null)
				{
					List<ApplicantInfo> users = new List<ApplicantInfo>();
					JSONArray arr = param.GetArray("users");
					if (arr != null)
					{
						foreach (JSONValue v in arr)
						{
							ApplicantInfo info = new ApplicantInfo();
							readPerson(v.Obj, info);
							info.WorldID = v.Obj.GetInt("world");
							users.Add(info);
						}
					}
					list = users.ToArray();
				}
				on_complete(list);
			});
		}

		/// <summary>申請者の許可/拒否 : (成否, 人数, 最大人数, 加入したメンバー)</summary>
		public void RequestPermitApplicant(int guild_id, ApplicantInfo applicant, bool is_permit, UnityAction<bool, int, int, GuildMemberInfo> on_complete)
		{
			JSONObject send = guildIdObject(guild_id);
			send["userId"] = applicant.UserID;
			send["world"] = applicant.WorldID;
			send["permit"] = is_permit ? 1 : 0;
			request("guild/permit", send, (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(false, 0, 0, null);
					return;
				}
				JSONObject member = param.GetObject("member");
				on_complete(true, param.GetInt("userNum"), param.GetInt("userMax"), (member != null) ? readMember(member) : null);
			});
		}

		/// <summary>役職変更・追放 : (人数 (失敗時 -1), 最大人数, 変更後のメンバー)</summary>
		public void RequestChangeRole(int guild_id, GuildMemberInfo member, GuildMemberRole role, UnityAction<int, int, GuildMemberInfo> on_complete)
		{
			JSONObject send = guildIdObject(guild_id);
			send["userId"] = member.UserID;
			send["role"] = (int)role;
			request("guild/changeRole", send, (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(-1, 0, null);
					return;
				}
				JSONObject changed = param.GetObject("member");
				on_complete(param.GetInt("userNum"), param.GetInt("userMax"), (changed != null) ? readMember(changed) : null);
			});
		}
		#endregion

		#region 応援
		/// <summary>応援状態取得 : (成否, 今日の応援数, 最大応援数, 応援報酬)</summary>
		public void RequestRespectState(int guild_id, UnityAction<bool, int, int, int> on_complete)
		{
			ApiArrowGuildStateRespectSend.JSONData send = new ApiArrowGuildStateRespectSend.JSONData();
			send.guildId = guild_id;
			request("guild/stateRespect", send.ToJSONObject(), (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(false, 0, 0, 0);
					return;
				}
				on_complete(true, param.GetInt("respectNum"), param.GetInt("respectMax"), param.GetInt("rewardMoney"));
			});
		}

		/// <summary>応援する : (今日の応援数, 最大応援数) 失敗時 -1</summary>
		public void RequestRespect(long target_user_id, int type, UnityAction<int, int> on_complete)
		{
			JSONObject send = new JSONObject();
			send["userId"] = target_user_id;
			send["type"] = type;
			request("guild/respect", send, (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(-1, -1);
					return;
				}
				on_complete(param.GetInt("respectNum"), param.GetInt("respectMax"));
			});
		}
		#endregion

		#region 傭兵
		/// <summary>派遣中の自分の傭兵 : (派遣最大数, 一覧) 失敗時 一覧 null</summary>
		public void RequestMyMercenaryList(int guild_id, UnityAction<int, MercenaryInfo[]> on_complete)
		{
			requestMercenaries("guild/getMyLendUnitList", guildIdObject(guild_id), on_complete);
		}

		/// <summary>ギルドの傭兵一覧 (失敗時 null)</summary>
		public void RequestAllMercenaryList(int guild_id, bool is_raid, UnityAction<MercenaryInfo[]> on_complete)
		{
			JSONObject send = guildIdObject(guild_id);
			send["raid"] = is_raid ? 1 : 0;
			request("guild/getLendUnitList", send, (JSONObject param) =>
			{
				on_complete((param != null) ? readUnits(param.GetArray("units")) : null);
			});
		}

		/// <summary>派遣できる自分のユニット (失敗時 null)</summary>
		public void RequestMyUnitListForMercenary(int guild_id, UnityAction<MercenaryInfo[]> on_complete)
		{
			request("guild/getUnitListToLend", guildIdObject(guild_id), (JSONObject param) =>
			{
				on_complete((param != null) ? readUnits(param.GetArray("units")) : null);
			});
		}

		/// <summary>傭兵派遣 : (派遣最大数, 派遣中一覧)</summary>
		public void RequestSendMercenary(int guild_id, int unit_id, UnityAction<int, MercenaryInfo[]> on_complete)
		{
			JSONObject send = guildIdObject(guild_id);
			send["unitId"] = unit_id;
			requestMercenaries("guild/lendUnit", send, on_complete);
		}

		/// <summary>傭兵を戻す : (報酬 (失敗時 null), 派遣最大数, 派遣中一覧)</summary>
		public void RequestRecallMercenary(int guild_id, int unit_id, UnityAction<MercenaryReward, int, MercenaryInfo[]> on_complete)
		{
			JSONObject send = guildIdObject(guild_id);
			send["unitId"] = unit_id;
			request("guild/returnLendUnit", send, (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(null, 0, null);
					return;
				}
				MercenaryReward reward = new MercenaryReward();
				reward.TimeReward = param.GetInt("timeReward");
				reward.EmployReward = param.GetInt("employReward");
				reward.EmployRaidReward = param.GetInt("employRaidReward");
				on_complete(reward, param.GetInt("lendMax"), readUnits(param.GetArray("units")));
			});
		}
		#endregion

		#region レイド
		/// <summary>レイドのエリア状況 : (成否, 返信, 雇える傭兵)</summary>
		public void RequestReceiveRaidArea(UnityAction<bool, ApiArrowRaidAreaReceive.JSONData, MercenaryInfo[]> on_complete)
		{
			request("raid/area", new JSONObject(), (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(false, null, null);
					return;
				}
				ApiArrowRaidAreaReceive.JSONData data = ApiArrowRaidAreaReceive.JSONData.Parse(param);
				List<MercenaryInfo> mercs = new List<MercenaryInfo>();
				if (data != null && data.employUnits != null)
				{
					foreach (ApiArrowRaidAreaReceive.JSONDataEmployUnits u in data.employUnits)
					{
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
				reward.EmployRaidReward = data.employReward;
				on_complete(reward, data.rentalMax, readUnits(param.GetArray("units")));
			});
		}
		#endregion

		#region 非公開
		/// <summary>コマンドを送り、成功なら返信の param、失敗なら null を渡す</summary>
		private void request(string command, JSONObject send, UnityAction<JSONObject> on_done)
		{
			HTTPConnection http = HTTPConnection.Run(command, send);
			http.OnSuccess.AddListener((HTTPConnection x) =>
			{
				on_done((x.ResponceJson != null) ? x.ResponceJson : new JSONObject());
			});
			http.OnError.AddListener((HTTPConnection x) =>
			{
				on_done(null);
			});
		}

		private void requestMercenaries(string command, JSONObject send, UnityAction<int, MercenaryInfo[]> on_complete)
		{
			request(command, send, (JSONObject param) =>
			{
				if (param == null)
				{
					on_complete(0, null);
					return;
				}
				on_complete(param.GetInt("lendMax"), readUnits(param.GetArray("units")));
			});
		}

		private static JSONObject guildIdObject(int guild_id)
		{
			JSONObject send = new JSONObject();
			send["guildId"] = guild_id;
			return send;
		}

		private static GuildInfo readGuildInfo(JSONObject json, GuildInfo info)
		{
			info.GuildId = json.GetInt("id");
			info.GuildName = json.GetString("name");
			info.GuildIconId = json.GetInt("logo");
			info.CountryId = json.GetInt("country");
			info.GuildMessage = json.GetString("message");
			info.JoinType = (GuildJoinType)json.GetInt("joinKind");
			info.JoinLevel = json.GetInt("joinLevel");
			info.JoinStatus = json.GetInt("joinStatus");
			info.MemberNum = json.GetInt("userNum");
			return info;
		}

		private static GuildDetail readGuildDetail(JSONObject json)
		{
			GuildDetail detail = new GuildDetail();
			readGuildInfo(json, detail);
			detail.GuildPoint = json.GetInt("point");
			detail.MemberMax = json.GetInt("userMax");
			detail.ApplyUserNum = json.GetInt("applyUserNum");
			detail.Members = readMembers(json.GetArray("members"));
			return detail;
		}

		private static List<GuildMemberInfo> readMembers(JSONArray arr)
		{
			List<GuildMemberInfo> members = new List<GuildMemberInfo>();
			if (arr != null)
			{
				foreach (JSONValue v in arr)
				{
					members.Add(readMember(v.Obj));
				}
			}
			return members;
		}

		private static GuildMemberInfo readMember(JSONObject json)
		{
			GuildMemberInfo member = new GuildMemberInfo();
			readPerson(json, member);
			member.LastLogin = json.ContainsKey("lastLogin") ? (long)json.GetNumber("lastLogin") : 0;
			member.Point = json.GetInt("point");
			member.RaidNum = json.GetInt("raidNum");
			member.Role = (GuildMemberRole)json.GetInt("role");
			return member;
		}

		private static void readPerson(JSONObject json, Common.PersonBase person)
		{
			person.UserID = json.ContainsKey("userId") ? (long)json.GetNumber("userId") : 0;
			person.Name = json.GetString("name");
			person.IconID = json.GetInt("avatar");
			person.Level = json.GetInt("level");
			person.VipLevel = json.GetInt("vipLevel");
		}

		private static MercenaryInfo[] readUnits(JSONArray arr)
		{
			List<MercenaryInfo> units = new List<MercenaryInfo>();
			if (arr != null)
			{
				foreach (JSONValue v in arr)
				{
					MercenaryInfo info = new MercenaryInfo();
					info.UnitId = v.Obj.GetInt("id");
					info.UnitLevel = v.Obj.GetInt("level");
					info.UnitEvoLevel = v.Obj.GetInt("evolveLv");
					info.UnitPromoteLevel = v.Obj.GetInt("promoteLv");
					info.IsDispatched = v.Obj.GetInt("lend") != 0;
					units.Add(info);
				}
			}
			return units.ToArray();
		}
		#endregion
	}
}
