/*
 * Shows the login bonus window, created from a prefab with an auto-open flag and an optional close
 * callback. On Start it requests reward/login and lets the connection fill m_data. Once the
 * request completes it writes the month's login count into the text. Closing plays the cancel
 * sound, destroys the window and then runs the callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Menu.LoginBonus
{
	/// <summary>
	/// ログインボーナス: reward/login で今月の報酬表とログイン日数を受け取り, 見せる.
	/// 閉じると破棄し, 渡された通知を呼ぶ.
	/// </summary>
	public class MenuLoginBonusWindow : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/LoginBonus/Prefabs/MenuLoginBonusWindow";

		/// <summary>今月のログイン日数</summary>
		[SerializeField]
		private Text m_login_num_text = null;

		private bool m_is_auto = false;
		private UnityAction m_on_closed = null;
		private ApiArrowRewardLoginReceive.JSONData m_data = new ApiArrowRewardLoginReceive.JSONData();

		/// <summary>受け取った報酬表 (届くまでは list が null)</summary>
		public ApiArrowRewardLoginReceive.JSONData Data
		{
			get { return m_data; }
		}

		/// <summary>ログイン時に自動で開いたか (ホームの初回表示)</summary>
		public bool IsAuto
		{
			get { return m_is_auto; }
		}

		/// <summary>
		/// プレハブから生成する. is_auto: ログイン時に自動で開く; on_closed: 閉じたとき (null 可).
		/// </summary>
		public static MenuLoginBonusWindow Instantiate(bool is_auto, UnityAction on_closed)
		{
			GameObject instance = (GameObject)Object.Instantiate(Resources.Load(PREFAB_PATH));
			MenuLoginBonusWindow window = instance.GetComponent<MenuLoginBonusWindow>();
			// These are set right after Object.Instantiate, so they are in place before Start
			// sends the request.
			window.m_is_auto = is_auto;
			window.m_on_closed = on_closed;
			return window;
		}

		public void Start()
		{
			HTTPConnection connection = HTTPConnection.Run("reward/login", new ApiArrowRewardLoginSend.JSONData(), m_data);
			connection.OnComplete.AddListener(x =>
			{
				// status is checked because the reply may not have filled it, and the text field
				// may be unassigned in the prefab.
				if (m_data.status != null && m_login_num_text != null)
				{
					m_login_num_text.text = m_data.status.loginNum.ToString();
				}
			});
		}

		/// <summary>
		/// 閉じるボタン.
		/// </summary>
		public void OnClose()
		{
			CommonSE.PlayCancel();
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so the callback still runs here on a
			// live object.
			if (m_on_closed != null)
			{
				m_on_closed();
			}
		}
	}
}
