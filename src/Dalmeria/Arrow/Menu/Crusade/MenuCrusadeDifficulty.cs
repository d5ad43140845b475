/*
 * Difficulty-selection popup created from a Resources prefab. Callers build an Arg with an
 * optional parent and select and close callbacks, then call the static Instantiate. It loads and
 * instantiates the prefab, stores the Arg, and reparents the popup. Button handlers play a sound
 * effect and forward to the Arg's events. The close button also destroys the popup, while
 * selecting leaves it open for the caller to handle.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Crusade
{
	public class MenuCrusadeDifficulty : MonoBehaviour
	{
		[System.Serializable]
		public class Arg
		{
			#region property
			public RectTransform Parent {
				get {
					return m_parent;
				}
				private set {
					m_parent = value;
				}
			}
			public OnCloseButtonClickedEvent OnCloseButtonClicked {
				get {
					return m_on_close_button_clicked;
				}
				set {
					m_on_close_button_clicked = value;
				}
			}
			public OnSelectButtonClickedEvent OnSelectButtonClicked {
				get {
					return m_on_select_button_clicked;
				}
				set {
					m_on_select_button_clicked = value;
				}
			}
			#endregion property


			#region public method
			/// <summary>
			/// コンストラクタ
			/// </summary>
			public Arg(RectTransform parent, UnityAction<int> onSelectClicked, UnityAction onCloseClicked) {
				// Field initializers run before this body, so both events already exist when
				// listeners are added. Null callbacks are simply skipped.
				Parent = parent;

				if (onCloseClicked != null) {
					OnCloseButtonClicked.AddListener(onCloseClicked);
				}

				if (onSelectClicked != null) {
					OnSelectButtonClicked.AddListener(onSelectClicked);
				}
			}
			#endregion public method

			[SerializeField]
			private RectTransform m_parent;
			[SerializeField]
			private OnCloseButtonClickedEvent m_on_close_button_clicked = new OnCloseButtonClickedEvent();
			[SerializeField]
			private OnSelectButtonClickedEvent m_on_select_button_clicked = new OnSelectButtonClickedEvent();
		}


		#region 内部クラス
		[System.Serializable]
		public class OnCloseButtonClickedEvent : UnityEvent
		{
		}
		[System.Serializable]
		public class OnSelectButtonClickedEvent : UnityEvent<int>
		{
		}
		#endregion 内部クラス


		#region public method
		public static MenuCrusadeDifficulty Instantiate(Arg arg) {
			// The prefab at PREFAB_PATH must carry this component on its root object, or
			// GetComponent returns null and setArg fails.
			var ui = ((GameObject)Instantiate(Resources.Load(PREFAB_PATH))).GetComponent<MenuCrusadeDifficulty>();
			ui.setArg(arg);
			ui.setup();
			return ui;
		} // Instantiate

		public void OnClickButtonClose() {
			// SEを鳴らす
			Utility.Miscellaneous.CommonSE.PlayCancel();
			// 閉じるボタンが押された
			m_arg.OnCloseButtonClicked.Invoke();
			Destroy(gameObject);
		} // OnClickButtonClose


		public void OnClickButtonSelect(int no) {
			// SEを鳴らす
			Utility.Miscellaneous.CommonSE.PlayOK();
			// Passes the button's number through unchanged; the popup stays open.
			m_arg.OnSelectButtonClicked.Invoke(no);
		}
		#endregion public method


		#region private nethod
		private const string PREFAB_PATH = "Menu/Crusade/Prefabs/DifficultySelect";


		private void setArg(Arg arg) {
			m_arg = arg;
		}
		private void setup() {
			if (null != m_arg.Parent) {
				// With no parent in the Arg, the popup stays at the scene root.
				this.transform.SetParent(m_arg.Parent, false);
			}
		}
		#endregion private nethod



		[SerializeField]
		private Arg m_arg;
	}
}
