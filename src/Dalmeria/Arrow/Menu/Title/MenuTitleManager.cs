using UnityEngine;
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Account;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Menu.Title
{
	/// <summary>
	/// The Title scene's script: opens the touch screen. A touch logs in: a new user first accepts the terms
	/// of use and is made with user/create; login/check sets the server addresses, the account and its world;
	/// user/info fills the user's state; then the resource download takes over. Restore opens the take-over
	/// plan select (code input: passcode → login/transfer → login); server change opens the server list; the debug
	/// login logs in as the id typed.
	/// </summary>
	public class MenuTitleManager : MonoBehaviour
	{
		/// <summary>Where the title's screens are placed.</summary>
		[SerializeField]
		private RectTransform m_parent = null;
		/// <summary>The scene's (inactive) resource download, woken after the login.</summary>
		[SerializeField]
		private GameObject m_resource_download = null;

		private MenuTitleTouchScreen m_touch_screen = null;

		public void Start()
		{
			SaveData save = SaveData.GetInstance();
			MenuTitleTouchScreen.Arg arg = new MenuTitleTouchScreen.Arg()
				.SetParent(m_parent)
				.SetUserId(save.IsValidUser ? save.UserId.ToString() : string.Empty)
				.SetServerName(LocalizeTable.GetText("TITLE_SERVER_NAME", GameParameter.GetInstance().AccountInfo.WorldId))
				.AddOnTouchScreenButton(delegate
				{
					m_touch_screen.Interactive = false;
					if (SaveData.GetInstance().IsValidUser)
					{
						login();
					}
					else
					{
						acceptTerms();
					}
				})
				.AddOnRestoreButton(takeOver)
				.AddOnServerChangeButton(delegate
				{
					MenuUserInfoOptionServerWindow.Instantiate(MenuUserInfoOptionServerWindow.Type.OnTitle);
				})
				.AddOnDirectLoginButton(directLogin);
			m_touch_screen = MenuTitleTouchScreen.Instantiate(arg);
		}

		/// <summary>
		/// A new user: the terms of use, then user/create (OK); rejecting leaves the terms open.
		/// </summary>
		private void acceptTerms()
		{
			MenuTitleAcceptableUsePolicy.Instantiate(new MenuTitleAcceptableUsePolicy.Arg()
				.SetParent(m_parent)
				.AddOnFinished(delegate(MenuTitleAcceptableUsePolicy.ResultType result)
				{
					if (result != MenuTitleAcceptableUsePolicy.ResultType.OK)
					{
						m_touch_screen.Interactive = true;
						return;
					}
					HTTPConnection http = HTTPConnection.Run("user/create", new JSONObject());
					http.OnSuccess.AddListener(delegate(HTTPConnection x)
					{
						SaveData created = SaveData.GetInstance();
						created.UserId = (long)x.ResponceJson.GetNumber("userId");
						created.UserHash = x.ResponceJson.GetString("key");
						SaveData.Save();
						login();
					});
				}));
		}

		/// <summary>
		/// Restore: the plan select; code input asks for the passcode, login/transfer gives the account's key.
		/// </summary>
		private void takeOver()
		{
			MenuTitleTakeOverPlanSelect.Instantiate(new MenuTitleTakeOverPlanSelect.Arg()
				.SetParent(m_parent)
				.AddOnFinished(delegate(MenuTitleTakeOverPlanSelect.ResultType plan)
				{
					if (plan != MenuTitleTakeOverPlanSelect.ResultType.CODE_INPUT)
					{
						return;
					}
					MenuTitleTakeOver.Arg input = new MenuTitleTakeOver.Arg();
					MenuTitleTakeOver.Instantiate(input
						.SetParent(m_parent)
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
								m_touch_screen.Interactive = false;
								login();
							});
						}));
				}));
		}

		/// <summary>
		/// The debug login: the id typed in the debug login window (-1: cancelled) is the account the login asks for
		/// (the requests' header user id).
		/// </summary>
		private void directLogin()
		{
			DebugLoginWindow.Instantiate().OnFinished.AddListener(delegate(long user_id)
			{
				if (user_id <= 0)
				{
					return;
				}
				m_touch_screen.Interactive = false;
				GameParameter.GetInstance().AccountInfo.UserId = user_id;
				login();
			});
		}

		/// <summary>
		/// login/check: the server addresses and the account (the first boot ends; a purchase left pending in the
		/// receipt log is resent); its reply header's world is the account's world (taken by the world check, not
		/// reported as a change).
		/// </summary>
		private void login()
		{
			ApiArrowLoginCheckSend.JSONData send = new ApiArrowLoginCheckSend.JSONData();
			send.key = SaveData.GetInstance().UserHash;
			send.region = SaveData.GetInstance().Language.ToString();
			send.platformUserId = string.Empty;
			ApiArrowLoginCheckReceive.JSONData receive = new ApiArrowLoginCheckReceive.JSONData();
			HTTPConnection http = HTTPConnection.Run("login/check", send, receive);
			http.IgnoreErrorOfChangeWorldId();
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
				loggedIn();
			});
		}

		/// <summary>
		/// Logged in: user/info, then the resource download.
		/// </summary>
		private void loggedIn()
		{
			ApiArrowUserInfoReceive.JSONData user = new ApiArrowUserInfoReceive.JSONData();
			HTTPConnection info = HTTPConnection.Run("user/info", new ApiArrowUserInfoSend.JSONData(), user);
			info.OnSuccess.AddListener(delegate(HTTPConnection y)
			{
				GameParameter.GetInstance().UpdateUserInfo(user);
				MenuTitleTouchScreen.Destroy(m_touch_screen);
				m_resource_download.SetActive(true);
			});
		}
	}
}
