/*
 * Runs one tutorial step. Instantiate stores the Arg and places the prefab under the front UI.
 * Start, a coroutine, then plays an optional explanation demo, collects the target buttons, can
 * disable every other interactable button, and attaches a TutorialButtonHack to each target. Only
 * the button whose route index equals m_route_index can be pressed, and each correct click moves
 * the route on; after the last one, finish sends the completion id once, invokes OnFinished and
 * destroys the object. OnDestroy restores the disabled buttons and removes the hacks on either way
 * out.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Tutorial
{
	/// <summary>
	/// チュートリアル誘導: 説明デモを流し、指定ボタンだけを押せるようにして順に押させる。
	/// 終われば完了IDをサーバーへ送り OnFinished を呼んで消える。
	/// </summary>
	public class TutorialManager : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/Tutorial/Prefabs/TutorialManager";

		/// <summary>
		/// チュートリアルID. 値はサーバーの通過番号 (ユーザー情報 tutorial の v&lt;番号&gt;).
		/// </summary>
		public enum Id
		{
			/// <summary>
			/// finish sends nothing for NONE. Every other value is both the tutorial/pass section
			/// and the suffix of the record field, so UPGRADE reads and writes field v120.
			/// </summary>
			NONE				= 0,
			BEGINNERS_BATTLE1_A	= 100,
			BEGINNERS_BATTLE2_D	= 103,
			BEGINNERS_GACHA		= 104,
			BEGINNERS_EQUIPMENT	= 105,
			USERNAME			= 106,
			STORY_QUEST			= 107,
			QUESTS				= 108,
			UPGRADE				= 120,
			UPGRADE_MAXIMUM		= 130,
			VITAL_SPOT_CHANCE	= 140,
			TRAINING			= 150,
			DUNGEON				= 160,
			LIMITED_QUEST		= 170,
			EXCAVATE			= 180,
			GUILD				= 190,
			GUILD_TEAM			= 200,
		}

		/// <summary>
		/// 初期化パラメータ.
		/// </summary>
		public class Arg
		{
			/// <summary>押させるボタン (順番)</summary>
			public List<Button> TargetButtons = new List<Button>();
			/// <summary>名前で探す押させるボタン</summary>
			public string TargetButtonName = null;
			/// <summary>最後のボタンを押したら終わるか</summary>
			public bool FinishOnClick = true;
			/// <summary>ほかのボタンを押せなくするか</summary>
			public bool DisableAllButton = false;
			/// <summary>暗幕を出さないか</summary>
			public bool IgnoreMask = false;
			/// <summary>終了時に送る完了ID</summary>
			public Id CompleteId = Id.NONE;
			/// <summary>説明デモのID</summary>
			public string DemoId = null;
			/// <summary>説明デモのサブID</summary>
			public string DemoSubId = null;

			/// <summary>
			/// Replaces any earlier targets with this single button; this one-argument form also
			/// sets FinishOnClick back to true.
			/// </summary>
			public Arg SetTargetButton(Button button)
			{
				return SetTargetButton(button, true);
			}

			public Arg SetTargetButton(Button button, bool finish_on_click)
			{
				TargetButtons.Clear();
				TargetButtons.Add(button);
				FinishOnClick = finish_on_click;
				return this;
			}

			/// <summary>
			/// Appends, so the order of calls is the route order: the first button added gets route
			/// index 0.
			/// </summary>
			public Arg AddTargetButton(Button button)
			{
				TargetButtons.Add(button);
				return this;
			}

			public Arg SetTargetButtonName(string name)
			{
				TargetButtonName = name;
				return this;
			}

			public Arg SetDiableAllButton(bool disable)
			{
				DisableAllButton = disable;
				return this;
			}

			public Arg SetIgnoreMask(bool ignore)
			{
				IgnoreMask = ignore;
				return this;
			}

			public Arg SetCompleteId(Id id)
			{
				CompleteId = id;
				return this;
			}

			public Arg SetDemoId(string demo_id, string demo_sub_id)
			{
				DemoId = demo_id;
				DemoSubId = demo_sub_id;
				return this;
			}
		}

		/// <summary>暗幕</summary>
		[SerializeField]
		private GameObject m_mask = null;
		/// <summary>指カーソル</summary>
		[SerializeField]
		private RectTransform m_cursor = null;
		[SerializeField]
		private UnityEvent m_on_finished = new UnityEvent();

		private Arg m_arg = new Arg();
		private List<TutorialButtonHack> m_buttons = new List<TutorialButtonHack>();
		private List<Button> m_disabled_buttons = new List<Button>();
		private int m_route_index = 0;
		private bool m_is_finished = false;

		/// <summary>終わった (完了送信のあと、消える前)</summary>
		public UnityEvent OnFinished
		{
			get { return m_on_finished; }
		}

		/// <summary>ボタン誘導の現在位置</summary>
		public int RouteIndex
		{
			get { return m_route_index; }
		}

		/// <summary>
		/// 完了しているか. ユーザー情報の通過記録が無い間は未完了.
		/// </summary>
		public static bool IsComplete(Id id)
		{
			ApiArrowUserInfoReceive.JSONDataTutorial tutorial = GameParameter.GetInstance().UserInfo.Tutorial;
			FieldInfo field = getField(id);
			if (tutorial == null || field == null)
			{
				return false;
			}
			// A missing tutorial record or a missing field counts as not passed; otherwise any
			// nonzero value counts as passed, such as the 1 that SendComplete writes.
			return 0 != (int)field.GetValue(tutorial);
		}

		/// <summary>
		/// 完了を記録してサーバーへ通過を送る (tutorial/pass)、インストール計測にも送る.
		/// </summary>
		public static void SendComplete(Id id)
		{
			GameParameter.UserInfoType user_info = GameParameter.GetInstance().UserInfo;
			if (user_info.Tutorial == null)
			{
				user_info.Tutorial = new ApiArrowUserInfoReceive.JSONDataTutorial();
			}
			// The local record is set before the request is sent, so IsComplete reports true at
			// once, whatever the server replies.
			FieldInfo field = getField(id);
			if (field != null)
			{
				field.SetValue(user_info.Tutorial, 1);
			}
			ApiArrowTutorialPassSend.JSONData send = new ApiArrowTutorialPassSend.JSONData();
			send.section = (int)id;
			// The request's reply and errors are not checked here.
			HTTPConnection.Run("tutorial/pass", send, new ApiArrowTutorialPassReceive.JSONData());
			Sdk.PartytrackController.SendTutorialEvent();
		}

		/// <summary>
		/// プレハブから生成し、フロントUIに置く.
		/// </summary>
		public static TutorialManager Instantiate(Arg arg)
		{
			GameObject instance = (GameObject)Object.Instantiate(Resources.Load(PREFAB_PATH));
			TutorialManager manager = instance.GetComponent<TutorialManager>();
			GameObject front = ResidentUI2D.GetFrontGameObject();
			if (front != null)
			{
				instance.transform.SetParent(front.transform, false);
			}
			// Start runs later than this call, before the object's first update, so it reads this
			// Arg and not the default one.
			manager.m_arg = arg;
			return manager;
		}

		/// <summary>
		/// 完了を送らずに消す.
		/// </summary>
		public static void Destroy(TutorialManager manager)
		{
			if (manager != null)
			{
				// Going this way skips finish: no completion id is sent and OnFinished is not
				// invoked, but OnDestroy still restores the buttons.
				Object.Destroy(manager.gameObject);
			}
		}

		/// <summary>
		/// 消えたボタンを誘導から外す.
		/// </summary>
		public void DestroyButton(TutorialButtonHack button)
		{
			m_buttons.Remove(button);
		}

		public IEnumerator<object> Start()
		{
			if (m_mask != null)
			{
				m_mask.SetActive(!m_arg.IgnoreMask);
			}
			if (m_cursor != null)
			{
				m_cursor.gameObject.SetActive(false);
			}
			if (!string.IsNullOrEmpty(m_arg.DemoId))
			{
				// 説明デモを流し終えてからボタン誘導に移る.
				bool ended = false;
				AdventureManager adventure = AdventureManager.Instantiate();
				// The demo's end only sets a flag, and the loop below checks it once per frame.
				adventure.EndEvent.AddListener(() => ended = true);
				adventure.StartPlay(m_arg.DemoId, m_arg.DemoSubId);
				while (!ended)
				{
					yield return null;
				}
				Object.Destroy(adventure.gameObject);
			}
			if (!string.IsNullOrEmpty(m_arg.TargetButtonName))
			{
				// GameObject.Find sees only active objects. A button found this way is appended
				// after the explicit targets, so it takes the last route index.
				GameObject found = GameObject.Find(m_arg.TargetButtonName);
				if (found != null && found.GetComponent<Button>() != null)
				{
					m_arg.TargetButtons.Add(found.GetComponent<Button>());
				}
			}
			if (m_arg.DisableAllButton)
			{
				foreach (Button button in Object.FindObjectsOfType<Button>())
				{
					// Only buttons that are interactable right now are recorded, so OnDestroy
					// turns back on exactly these and leaves buttons that were already disabled as
					// they were.
					if (button.interactable && !m_arg.TargetButtons.Contains(button))
					{
						button.interactable = false;
						m_disabled_buttons.Add(button);
					}
				}
			}
			for (int i = 0; i < m_arg.TargetButtons.Count; i++)
			{
				if (m_arg.TargetButtons[i] == null)
				{
					continue;
				}
				TutorialButtonHack hack = m_arg.TargetButtons[i].gameObject.AddComponent<TutorialButtonHack>();
				hack.Manager = this;
				// The route index is the button's position in TargetButtons, counting null entries
				// that are skipped here.
				hack.RouteIndex = i;
				hack.OnClick.AddListener(onClickButton);
				m_buttons.Add(hack);
			}
			// With no usable target, for example a step that only plays a demo, the step finishes
			// at once and its completion id is sent.
			if (m_buttons.Count == 0)
			{
				finish();
			}
			else
			{
				showRoute();
			}
		}

		public void OnDestroy()
		{
			foreach (Button button in m_disabled_buttons)
			{
				if (button != null)
				{
					button.interactable = true;
				}
			}
			m_disabled_buttons.Clear();
			foreach (TutorialButtonHack hack in m_buttons.ToArray())
			{
				if (hack != null)
				{
					// Each hack is detached from this manager before it is removed from its
					// button.
					hack.Manager = null;
					Object.Destroy(hack);
				}
			}
			m_buttons.Clear();
		}

		/// <summary>
		/// 今押させるボタンだけ押せるようにし、カーソルをそこへ向ける.
		/// </summary>
		private void showRoute()
		{
			foreach (TutorialButtonHack hack in m_buttons)
			{
				// Example: with three targets and m_route_index 1, only the second button can be
				// pressed. A button gets its cursor only once, while CursorRectTransform is still
				// null.
				hack.Interactive = hack.RouteIndex == m_route_index;
				if (hack.Interactive && hack.CursorRectTransform == null && m_cursor != null)
				{
					// カーソル位置はボタンの子に置き、カーソルはボタンが消えると一緒に消える.
					GameObject position = new GameObject("TutorialCursorPosition", typeof(RectTransform));
					position.transform.SetParent(hack.transform, false);
					hack.CursorPositionRectTransform = position.GetComponent<RectTransform>();
					GameObject cursor = (GameObject)Object.Instantiate(m_cursor.gameObject);
					// The cursor copy is a child of the manager, so it is destroyed together with
					// the tutorial.
					cursor.transform.SetParent(transform, false);
					cursor.SetActive(true);
					hack.CursorRectTransform = cursor.GetComponent<RectTransform>();
				}
			}
		}

		private void onClickButton(TutorialButtonHack hack)
		{
			// A click on any button other than the current one is ignored and does not move the
			// route on.
			if (hack.RouteIndex != m_route_index)
			{
				return;
			}
			m_route_index++;
			// If FinishOnClick is false, the manager stays after the last click, and the caller
			// has to remove it, for example with Destroy, which sends no completion id.
			if (m_route_index < m_arg.TargetButtons.Count)
			{
				showRoute();
			}
			else
			if (m_arg.FinishOnClick)
			{
				finish();
			}
		}

		private void finish()
		{
			// This guard makes the completion send and OnFinished happen at most once, even if
			// finish is reached twice.
			if (m_is_finished)
			{
				return;
			}
			m_is_finished = true;
			if (m_arg.CompleteId != Id.NONE)
			{
				SendComplete(m_arg.CompleteId);
			}
			m_on_finished.Invoke();
			Object.Destroy(gameObject);
		}

		private static FieldInfo getField(Id id)
		{
			// The field is looked up by name. An id with no such field yields null: IsComplete
			// then reports false, and SendComplete skips the local record but still sends the
			// request.
			return typeof(ApiArrowUserInfoReceive.JSONDataTutorial).GetField("v" + (int)id);
		}
	}
}
