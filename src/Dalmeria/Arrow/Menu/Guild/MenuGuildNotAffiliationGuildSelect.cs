/*
 * Shows the guild icon picker from a prefab and reports a single result. An icon tap sends the id
 * through OnClicked, the cancel button calls OnCanceled, and the dialog destroys itself after
 * either.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// ギルドアイコン選択ダイアログ: a tapped icon reports its id, the cancel button reports nothing
	/// </summary>
	public class MenuGuildNotAffiliationGuildSelect : MonoBehaviour
	{
		/// <summary>このクラスのPrefabのパス</summary>
		private const string PREFAB_PATH = "Menu/Guild/Prefabs/MenuGuildNotAffiliationGuildSelect";

		/// <summary>引数</summary>
		public class Arg
		{
			public Arg(RectTransform parent, UnityAction<int> on_clicked, UnityAction on_canceled)
			{
				this.Parent = parent;
				this.OnClicked = on_clicked;
				this.OnCanceled = on_canceled;
			}
			public RectTransform Parent { get; private set; }
			/// <summary>アイコンが選ばれた時 (アイコンID)</summary>
			public UnityAction<int> OnClicked { get; private set; }
			/// <summary>キャンセルされた時</summary>
			public UnityAction OnCanceled { get; private set; }
		}

		private Arg m_arg = null;

		/// <summary>ダイアログを開く</summary>
		public static MenuGuildNotAffiliationGuildSelect Instantiate(Arg arg)
		{
			// m_arg is set here before the component is returned, and the click handlers need it.
			// Passing false to SetParent keeps the prefab's local position and size under Parent.
			GameObject obj = GameObject.Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
			MenuGuildNotAffiliationGuildSelect com = obj.GetComponent<MenuGuildNotAffiliationGuildSelect>();
			com.m_arg = arg;
			if (arg.Parent != null)
			{
				com.transform.SetParent(arg.Parent, false);
			}
			return com;
		}

		/// <summary>アイコンがタップされた (prefabのボタンがアイコンIDを渡す)</summary>
		public void OnIconButtonClicked(int id)
		{
			MenuGuild.PlayButtonSE_OK();
			if (m_arg.OnClicked != null)
			{
				// Null callbacks are skipped. The callback runs while the dialog still exists,
				// since Destroy takes effect at the end of the frame.
				m_arg.OnClicked(id);
			}
			Destroy(this.gameObject);
		}

		/// <summary>キャンセルボタン</summary>
		public void OnCancelButtonClicked()
		{
			MenuGuild.PlayButtonSE_Cancel();
			if (m_arg.OnCanceled != null)
			{
				m_arg.OnCanceled();
			}
			Destroy(this.gameObject);
		}
	}
}
