/*
 * Plays the reveal of a draw. Instantiate stores the arg, clears the result text, places the demo
 * in front and fires the Start trigger. The first OnAnimationEnd, or a tap before it, shows
 * element 0, and each later tap shows the next element and appends its name and count to the
 * result text. A playable unit opens MenuGachaUnlockCharaRoot, and taps are ignored until it ends.
 * After the last element, finish destroys the arg and this object and invokes OnEnd.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Gacha
{
	/// <summary>
	/// The reveal of a draw: after the chest opening animation (MenuGachaEvent.OnEnd) it shows the
	/// drawn items one by one (MenuGachaGetDemo); a new character opens the unlock screen
	/// (MenuGachaUnlockCharaRoot). A tap goes on; after the last item the demo ends.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class MenuGachaDemo : MonoBehaviour
	{
		private const string m_prefab_path = "Menu/Gacha/Prefabs/MenuGachaDemo";

		public class OnEndEvent : UnityEvent
		{
		}

		[SerializeField]
		private MenuGachaGetDemo m_get_demo;
		/// <summary>手に入れた物の一覧</summary>
		[SerializeField]
		private Text m_result_text;

		private MenuGachaGetArg m_arg;
		/// <summary>
		/// Starts at -1 so the first showNext moves it to 0.
		/// </summary>
		private int m_index = -1;
		private bool m_is_opened;
		private bool m_is_end;
		private MenuGachaUnlockCharaRoot m_unlock;
		private OnEndEvent m_on_end = new OnEndEvent();

		public OnEndEvent OnEnd { get { return m_on_end; } }
		/// <summary>表示中の要素（開封前は -1）</summary>
		public int Index { get { return m_index; } }
		public MenuGachaUnlockCharaRoot Unlock { get { return m_unlock; } }

		public static MenuGachaDemo Instantiate(MenuGachaGetArg arg)
		{
			var demo = ((GameObject)Object.Instantiate(Resources.Load(m_prefab_path))).GetComponent<MenuGachaDemo>();
			demo.m_arg = arg;
			demo.m_result_text.text = string.Empty;
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				demo.transform.SetParent(parent.transform, false);
			}
			demo.GetComponent<Animator>().SetTrigger("Start");
			return demo;
		}

		/// <summary>
		/// アニメーション終了（宝箱が開き終わった）: 最初の要素を表示する
		/// </summary>
		public void OnAnimationEnd(string anim_name)
		{
			// The guard makes sure only the first call shows element 0, whether it comes from the
			// animation event or from an early tap.
			if (!m_is_opened)
			{
				m_is_opened = true;
				showNext();
			}
		}

		/// <summary>
		/// 裏返しが隠れ終わった
		/// </summary>
		public void OnFlipHideEnd()
		{
		}

		/// <summary>
		/// タップ: 開封中なら飛ばし、表示中なら次へ（キャラ獲得画面が開いている間は受け付けない）
		/// </summary>
		public void OnNext()
		{
			// Taps are ignored after the end and while the character unlock screen is open.
			if (m_is_end || m_unlock != null)
			{
				return;
			}
			if (!m_is_opened)
			{
				// A tap before the opening ends skips the animation and shows the first element.
				OnAnimationEnd(string.Empty);
				return;
			}
			showNext();
		}

		private void showNext()
		{
			m_index++;
			// With an empty Ids array, the first showNext goes straight to finish.
			if (m_index >= m_arg.Ids.Length)
			{
				finish();
				return;
			}
			MenuGachaGetArg.Element element = m_arg.Ids[m_index];
			// The first element starts the display; later ones restart it.
			if (m_index == 0)
			{
				m_get_demo.StartDisplay(element.Id);
			}
			else
			{
				m_get_demo.ReStart(element.Id);
			}
			bool is_unit = GameParameter.GetUnitKind(element.Id) == GameParameter.UnitKind.PLAYABLE;
			// The localization key is the prefix plus the id. Lines accumulate, e.g. two items
			// give two lines.
			m_result_text.text += LocalizeTable.GetText((is_unit ? "MASTER_UNIT_DATA_NAME_" : "MASTER_ITEM_DATA_NAME_") + element.Id) + " x" + element.Count + "\n";
			if (is_unit)
			{
				m_unlock = MenuGachaUnlockCharaRoot.Instantiate(new MenuGachaUnlockCharaRoot.Arg().SetParent(gameObject));
				m_unlock.OnEnd.AddListener(() =>
				{
					// Clearing m_unlock lets OnNext accept taps again.
					Destroy(m_unlock.gameObject);
					m_unlock = null;
				});
				m_unlock.StartPlay(element.Id, element.IsTranslatedStone, element.StoneCount);
			}
		}

		private void finish()
		{
			m_is_end = true;
			CommonSE.PlayOK();
			MenuGachaGetArg.Destroy(m_arg);
			Destroy(gameObject);
			// Unity delays Destroy until the end of the frame, so OnEnd listeners such as
			// MenuGacha's still run in this frame.
			OnEnd.Invoke();
		}
	}
}
