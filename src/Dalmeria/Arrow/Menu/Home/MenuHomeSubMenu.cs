/*
 * Drives one home-menu sub-menu through an open, fade-out and close cycle while tracking whether
 * its frame and explanation text are showing. Awake marks the frame visible and hides the text;
 * the text turns on once the open animation finishes. StartFadeout sets the animator's Exit flag
 * and hides the text. The end of the close animation destroys the object, and OnDestroy then
 * raises OnFinished. Icon presses are forwarded to OnClick listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Home
{
	// ************************************
	//      メニューホームサブメニュークラス
	// ************************************
	public class MenuHomeSubMenu : MonoBehaviour
	{
		//  ******************************
		//  *      インスペクタ表示      *
		//  ******************************
		// --- フレーム表示状態 ---
		[ SerializeField ]
		private bool			m_is_frame_display	= false;

		// --- テキスト表示状態 ---
		[ SerializeField ]
		private bool			m_is_text_display	= false;
	
		// --- アニメータ ---
		[ SerializeField ]
		private Animator		m_animator;

		// --- 説明文テキスト ---
		[ SerializeField ]
		private Text			m_explanation_text;

		// --- 説明文テキストリスト ---
		[ SerializeField ]
		private MenuHomeSubMenuExplanationList	m_explanation_text_list;

		// --- クリック時のイベント ---
		public OnClickEvent		m_on_click		= new OnClickEvent();

		// --- サブメニューが閉じた時のイベント ---
		public OnFinishedEvent	m_on_finished	= new OnFinishedEvent();

		/// <summary>
		/// Private so the component is only created by Unity, not with new elsewhere.
		/// </summary>
		private MenuHomeSubMenu()
		{
		}

		//  ******************************
		//  *      プロパティ定義        *
		//  ******************************
		// --- フレーム表示状態 ---
		public bool IsFrameDisplay
		{
			get{ return( m_is_frame_display ); }
			set{ m_is_frame_display = value; }
		}
		// --- テキスト表示状態 ---
		public bool IsTextDisplay
		{
			get{ return( m_is_text_display ); }
			set{ m_is_text_display = value; }
		}
		// --- クリック時のイベント ---
		public OnClickEvent OnClick
		{
			get{ return( m_on_click ); }
			set{ m_on_click = value; }
		}
		// --- サブメニューが閉じた時のイベント ---
		public OnFinishedEvent OnFinished
		{
			get{ return( m_on_finished ); }
			set{ m_on_finished = value; }
		}
		// --- 説明文テキスト ---
		public Text ExplanationText
		{
			get{ return( m_explanation_text ); }
			private set{ m_explanation_text = value; }
		}
		// --- 説明文テキストリスト ---
		public MenuHomeSubMenuExplanationList ExplanationTextList
		{
			get{ return( m_explanation_text_list ); }
			private set{ m_explanation_text_list = value; }
		}
		//  ******************************
		//  *      アンビルドクラス      *
		//  ******************************
		// --- 構築完了 ---
		public void Awake()
		{
			IsFrameDisplay = true;
			IsTextDisplay  = false;
		}

		// --- 削除 ---
		public void OnDestroy()
		{
			IsFrameDisplay = false;
			// Raised here rather than in onCloseEnd, so listeners hear of the close whenever the
			// object is destroyed, by the animation or otherwise.
			OnFinished.Invoke();
		}

		// --- フェードアウトを開始する ---
		public void StartFadeout()
		{
			// Setting the animator's Exit parameter starts the close animation, whose end calls
			// onCloseEnd.
			m_animator.SetBool( "Exit", true );
			IsTextDisplay  = false;
		}

		// --- アイコンを押した ---
		public void OnClickButton( MenuHomeIcon icon )
		{
			OnClick.Invoke( icon );
		}
		//  ******************************
		//  *      アニメーション管理    *
		//  ******************************
		// --- オープン終了時に呼ばれる ---
		private void onOpenEnd()
		{
			// Text is shown only after opening finishes, so it does not appear while the frame is
			// still animating in.
			IsTextDisplay  = true;
		}

		// --- クローズ終了時に呼ばれる ---
		private void onCloseEnd()
		{
			Destroy( gameObject );
		}
		//  ******************************
		//  *        イベント定義        *
		//  ******************************
		// *************************
		// *   MenuHomeIconイベント
		// *************************
		[System.Serializable]
		public class OnClickEvent : UnityEngine.Events.UnityEvent<MenuHomeIcon>{};

		// *************************
		// *   OnFinishedイベント
		// *************************
		[System.Serializable]
		public class OnFinishedEvent : UnityEngine.Events.UnityEvent{};
	} // class MenuHomeSubMenu
} // namespace
