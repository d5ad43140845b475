/*
 * Base component for a guild mercenary board that shows one mercenary's unit icon and level, or
 * hides the icon when there is no mercenary. Instantiate clones the prefab, stores the Arg and
 * runs setup, which parents and rescales the view before the first updateView. After that,
 * assigning Mercenary redraws at once. The static helpers look up and return
 * MenuGuildTopMercenaryMySelectBoard on the clone.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Guild
{
	/// <summary>
	/// ギルドメニューのトップから選ぶ傭兵表示盤の基底クラス
	/// </summary>
    public class MenuGuildMercenaryBoardBase : MonoBehaviour
	{
		/// <summary>引数</summary>
		[SerializeField]
		protected Arg					m_arg						= null;

		[SerializeField]
		protected GameObject			m_icon_go;

		/// <summary>引数情報</summary>
		[System.Serializable]
		public class Arg
		{
			[SerializeField]
			protected RectTransform			m_parent		= null;
			[SerializeField]
			protected GameObject			m_prefab		= null;

			public Arg(RectTransform parent, GameObject prefabGo, MercenaryInfo merc) 
			{
				Parent = parent;
				PrefabGo = prefabGo;
				Mercenary = merc;
			}
			public RectTransform Parent {
				get { return m_parent; }
				private set { m_parent = value; }
			}
			public GameObject PrefabGo {
				get { return m_prefab; }
				private set { m_prefab = value; }
			}
			public MercenaryInfo Mercenary { get; set; }
		}
		public RectTransform Parent {
			get { return m_arg.Parent; }
		}
		public MercenaryInfo Mercenary {
			get { return m_arg.Mercenary; }
			set {
				m_arg.Mercenary = value;
				updateView();
			}
		}

		/// <summary>Setter</summary>
		protected void setArg(Arg arg) {
			m_arg = arg;
		}

		/// <summary>初期設定</summary>
		protected void setup() {
			// set parent
			if(null != Parent) {
				this.transform.SetParent(Parent, false);
			}

			// Scale is forced to 1 after parenting, whatever scale the prefab carries.
			this.transform.localScale = new Vector3(1, 1, 1);

			// 初期表示設定
			updateView();
		}

		/// <summary>表示更新</summary>
		protected virtual void updateView() {
			Common.CharIcon icon = m_icon_go.GetComponent<Common.CharIcon>();
			// With no mercenary the icon object is deactivated, so a board can be cleared by
			// assigning null to Mercenary.
			if (Mercenary != null)
			{
				icon.gameObject.SetActive(true);
				icon.IconId = GameParameter.GetUnitIconID(
					Mercenary.UnitId,
					Mercenary.UnitEvoLevel,
					Mercenary.UnitPromoteLevel
				);
				icon.Lv = Mercenary.UnitLevel;
            }
            else
            {
				icon.gameObject.SetActive(false);
			}
		}


		public static MenuGuildTopMercenaryMySelectBoard Instantiate(Arg arg)
		{
			// The prefab must carry a MenuGuildTopMercenaryMySelectBoard component, since setArg
			// and setup run on the result.
			MenuGuildTopMercenaryMySelectBoard instance = Object.Instantiate(arg.PrefabGo).GetComponent<MenuGuildTopMercenaryMySelectBoard>();
			instance.setArg(arg);
			instance.setup();
			return instance;
		}
		public static void Destroy(MenuGuildTopMercenaryMySelectBoard arg)
		{
			Object.Destroy(arg.gameObject);
		}
	}
}
