// The Title scene's start, as the scene's own script would do it (that script is not in the first commit):
// it opens the touch screen with its Arg. A touch logs in: a new user first accepts the terms of use and is
// made with user/create; login/check sets the server addresses and the account; user/info fills the user's
// state; then the resource download takes over. Restore opens the take-over plan select (code input:
// passcode → login/transfer → login); server change opens the server list on the title.
using UnityEngine;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Menu.Title;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;

namespace Arrow.Host
{
	public static class TitleScene
	{
		/// <summary>
		/// Opens the touch screen under parent; the rest follows from its buttons. download: the scene's
		/// (inactive) resource download object, woken after the login.
		/// </summary>
		public static MenuTitleTouchScreen Open(RectTransform parent, GameObject download)
		{
			SaveData save = SaveData.GetInstance();
			MenuTitleTouchScreen screen = null;
			MenuTitleTouchScreen.Arg arg = new MenuTitleTouchScreen.Arg()
				.SetParent(parent)
				.SetUserId(save.IsValidUser ? save.UserId.ToString() : string.Empty)
				.SetServerName(LocalizeTable.GetText("TITLE_SERVER_NAME", GameParameter.GetInstance().AccountInfo.WorldId))
				.AddOnTouchScreenButton(delegate
				{
					screen.Interactive = false;
					if (SaveData.GetInstance().IsValidUser)
					{
						login(download, screen);
					}
					else
					{
						acceptTerms(parent, download, screen);
					}
				})
				.AddOnRestoreButton(delegate
				{
					takeOver(parent, download, screen);
				})
				.AddOnServerChangeButton(delegate
				{
					MenuUserInfoOptionServerWindow.Instantiate(MenuUserInfoOptionServerWindow.Type.OnTitle);
				});
			screen = MenuTitleTouchScreen.Instantiate(arg);
			return screen;
		}

		/// <summary>
		/// A new user: the terms of use, then user/create (OK); rejecting leaves the terms open.
		/// </summary>
		private static void acceptTerms(RectTransform parent, GameObject download, MenuTitleTouchScreen screen)
		{
			MenuTitleAcceptableUsePolicy.Instantiate(new MenuTitleAcceptableUsePolicy.Arg()
				.SetParent(parent)
				.AddOnFinished(delegate(MenuTitleAcceptableUsePolicy.ResultType result)
				{
					if (result != MenuTitleAcceptableUsePolicy.ResultType.OK)
					{
						screen.Interactive = true;
						return;
					}
					HTTPConnection http = HTTPConnection.Run("user/create", new JSONObject());
					http.OnSuccess.AddListener(delegate(HTTPConnection x)
					{
						SaveData created = SaveData.GetInstance();
						created.UserId = (long)x.ResponceJson.GetNumber("userId");
						created.UserHash = x.ResponceJson.GetString("key");
						SaveData.Save();
						login(download, screen);
					});
				}));
		}

		/// <summary>
		/// Restore: the plan select; code input asks for the passcode, login/transfer gives the account's key.
		/// </summary>
		private static void takeOver(RectTransform parent, GameObject download, MenuTitleTouchScreen screen)
		{
			MenuTitleTakeOverPlanSelect.Instantiate(new MenuTitleTakeOverPlanSelect.Arg()
				.SetParent(parent)
				.AddOnFinished(delegate(MenuTitleTakeOverPlanSelect.ResultType plan)
				{
					if (plan != MenuTitleTakeOverPlanSelect.ResultType.CODE_INPUT)
					{
						return;
					}
					MenuTitleTakeOver.Arg input = new MenuTitleTakeOver.Arg();
					MenuTitleTakeOver.Instantiate(input
						.SetParent(parent)
						.AddOnFinished(delegate(MenuTitleTakeOver.ResultType result)
						{
							if (result != MenuTitleTakeOver.ResultType.OK)
							{
								return;
							}
							ApiArrowLoginTransferSend.JSONData send = new ApiArrowLoginTransferSend.JSONData();
							send.passcode = input.Passcode;
							ApiArrowLoginTransferReceive.JSONData receive = new ApiArrowLoginTransferReceive.JSONData();
							HTTPConnection http = HTTPConnection.Run("login/transfer", send, receive);
							http.OnSuccess.AddListener(delegate(HTTPConnection x)
							{
								SaveData save = SaveData.GetInstance();
								save.UserId = receive.userId;
								save.UserHash = receive.key;
								SaveData.Save();
								screen.Interactive = false;
								login(download, screen);
							});
						}));
				}));
		}

		/// <summary>
		/// login/check: the server addresses and the account (the first boot ends; a purchase left pending in the
		/// receipt log is resent), then user/info, then the resource download.
		/// </summary>
		private static void login(GameObject download, MenuTitleTouchScreen screen)
		{
			ApiArrowLoginCheckSend.JSONData send = new ApiArrowLoginCheckSend.JSONData();
			send.key = SaveData.GetInstance().UserHash;
			send.region = SaveData.GetInstance().Language.ToString();
			send.platformUserId = string.Empty;
			ApiArrowLoginCheckReceive.JSONData receive = new ApiArrowLoginCheckReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("login/check", send, receive);
			http.OnSuccess.AddListener(delegate(HTTPConnection x)
			{
				HTTPManager.ApiUrl = receive.host;
				HTTPManager.ViewUrl = receive.view;
				HTTPManager.AssetBaseUrl = receive.data;
				GameParameter game_parameter = GameParameter.GetInstance();
				game_parameter.AccountInfo.UserId = receive.userId;
				game_parameter.UserLevelCap = receive.levelCap;
				SaveData save = SaveData.GetInstance();
				save.UserId = receive.userId;
				save.UserHash = receive.key;
				if (save.FirstBoot)
				{
					// the first boot ends: install tracking starts (later boots start it in ResidentManager)
					save.FirstBoot = false;
					Dalmeria.Arrow.Sdk.PartytrackController.Initialize();
				}
				SaveData.Save();
				Dalmeria.Arrow.Menu.PurchaseShop.PurchaseShopManager.ResendPendingPurchase();

				ApiArrowUserInfoReceive.JSONData user = new ApiArrowUserInfoReceive.JSONData();
				HTTPConnection info = HTTPConnection.Run("user/info", new ApiArrowUserInfoSend.JSONData(), user);
				info.OnSuccess.AddListener(delegate(HTTPConnection y)
				{
					game_parameter.UpdateUserInfo(user);
					MenuTitleTouchScreen.Destroy(screen);
					download.SetActive(true);
				});
			});
		}
	}
}
