/*
 * Shows a title-menu dialog that asks the player to accept the usage terms, cloned from a
 * Resources prefab and parented under a RectTransform the caller supplies. All buttons are locked
 * until OnOpenEnd enables the text. OK records OK and starts the close by clearing the Animator's
 * Open flag. OnCloseEnd destroys the object, and OnDestroy then reports the stored result to the
 * listeners held in Arg.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Title
{
	public class MenuTitleAcceptableUsePolicy : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/Title/Prefabs/MenuTitleAcceptableUsePolicy";

		#region Editor

		[SerializeField]
		private Arg m_arg			= null;
		[SerializeField]
		private bool m_is_frame_display	= false;
		[SerializeField]
		private bool m_is_text_display	= false;
		[SerializeField]
		private Animator m_animator		= null;
		[SerializeField]
		private ResultType m_result		= ResultType.NG;
		#endregion

		#region Public

		/// <summary>
		/// Creation goes through the static Instantiate, which clones the prefab instead of
		/// constructing the component.
		/// </summary>
		private MenuTitleAcceptableUsePolicy() { }
		
		/// <summary> 親の取得 </summary>
		public RectTransform Parent							{ get { return m_arg.Parent; } }
		/// <summary> フレーム表示フラグの取得設定 </summary>
		public bool IsFrameDisplay							{ get { return m_is_frame_display; } set { m_is_frame_display = value; } }
		/// <summary> テキスト表示フラグの取得設定 </summary>
		public bool IsTextDisplay							{ get { return m_is_text_display; } set { m_is_text_display = value; } }
		/// <summary> 終了時処理の取得設定 </summary>
		public OnFinishedEvent OnFinished					{ get { return m_arg.OnFinished; } set { m_arg.OnFinished = value; } }
		/// <summary> 結果の取得 </summary>
		public ResultType Result							{ get { return m_result; } private set { m_result = value; } }
		/// <summary> 生成 </summary>
		public static MenuTitleAcceptableUsePolicy Instantiate( Arg arg )
		{
			// Arg is applied only after the clone exists, so the object is reparented after
			// creation.
			MenuTitleAcceptableUsePolicy instance = (Instantiate( Resources.Load( PREFAB_PATH ) ) as GameObject).GetComponent<MenuTitleAcceptableUsePolicy>();
			instance.setArg( arg );
			return instance;
		}
		/// <summary> 破棄 </summary>
		public static void Destroy( MenuTitleAcceptableUsePolicy arg )
		{
			Destroy( arg.gameObject );
		}
		/// <summary> 起動時処理 </summary>
		public void Awake()
		{
			// Result starts as NG, so any destruction that happens without an OK press reports NG
			// to listeners.
			IsFrameDisplay	= true;
			IsTextDisplay	= false;
			Result			= ResultType.NG;
		}
		/// <summary> 解放時処理 </summary>
		public void OnDestroy()
		{
			IsFrameDisplay	= false;
			// Listeners fire on every destruction, whether it comes through OnCloseEnd or any
			// other Destroy of this object.
			OnFinished.Invoke( Result );
		}
		/// <summary> 開いた直後の処理 </summary>
		public void OnOpenEnd()
		{
			IsTextDisplay	= true;
		}
		/// <summary> 閉じきった時の処理 </summary>
		public void OnCloseEnd()
		{
			// Resolves to the static overload above, which destroys the whole GameObject and so
			// triggers OnDestroy.
			Destroy( this );
		}
		/// <summary> OK時処理 </summary>
		public void OnOk()
		{
			// The guard ignores presses before opening completes and after startFadeout, so a
			// second OK cannot restart the close.
			if ( IsTextDisplay )
			{
				CommonSE.PlaySceneChange();
				Result	= ResultType.OK;
				startFadeout();
			}
		}
		/// <summary> NG時処理 </summary>
		public void OnNg()
		{
			if ( IsTextDisplay )
			{
				CommonSE.PlaySceneChange();
				// NG neither sets a result nor closes the dialog; it only shows a message box that
				// cannot be cancelled.
				Dalmeria.Arrow.Utility.UI.MessageBox.Arg arg = new Dalmeria.Arrow.Utility.UI.MessageBox.Arg( LocalizeTable.GetText( "TITLE_ACCEPTABLE_USE_POLICY_REJECT_MESSAGE" ) ).SetFrameType( "BasicOk" ).SetCancelable( false );
				Dalmeria.Arrow.Utility.UI.MessageBox.Instantiate( arg );
			}
		}
		/// <summary> 利用規約を読む時の処理 </summary>
		public void OnReadAcceptableUsePolicy()
		{
			if ( IsTextDisplay )
			{
				CommonSE.PlayOK();
				EventInfo.EventInfoManager.Instantiate( new EventInfo.EventInfoManager.Arg( EventInfo.EventInfoManager.WebType.TERMS, null, null ) );
			}
		}
		/// <summary> プライバシーポリシーを読む時の処理 </summary>
		public void OnReadPrivacyPolicy()
		{
			if ( IsTextDisplay )
			{
				CommonSE.PlayOK();
				EventInfo.EventInfoManager.Instantiate( new EventInfo.EventInfoManager.Arg( EventInfo.EventInfoManager.WebType.PRIVACY, null, null ) );
			}
		}
		#endregion

		#region Private

		/// <summary> 引数の設定 </summary>
		private void setArg( Arg arg )
		{
			m_arg	= arg;
			// With a null parent the object stays where Instantiate put it; passing false keeps
			// the prefab's local layout relative to the new parent.
			if ( null != Parent )
			{
				transform.SetParent( Parent, false );
			}
		}
		/// <summary> フェードアウト開始処理 </summary>
		private void startFadeout()
		{
			// Clearing IsTextDisplay here locks every button for the rest of the close.
			m_animator.SetBool( "Open",	false );
			IsTextDisplay	= false;
		}

		#endregion

		#region Subclass

		/// <summary> 引数 </summary>
		[System.Serializable]
		public class Arg
		{
			#region Editor

			[SerializeField]
			private RectTransform		m_parent		= null;
			[SerializeField]
			private OnFinishedEvent		m_on_finished	= new OnFinishedEvent();

			#endregion

			#region Public
	
			/// <summary> 親の取得 </summary>
			public RectTransform		Parent			{ get { return m_parent; } private set { m_parent = value; } }
			/// <summary> 終了時処理の取得設定 </summary>
			public OnFinishedEvent		OnFinished		{ get { return m_on_finished; } set { m_on_finished = value; } }
			/// <summary> 親の設定 </summary>
			public Arg SetParent( RectTransform parent )
			{
				// Returns this so setup chains, e.g. new Arg().SetParent(p).AddOnFinished(cb).
				Parent	= parent;
				return this;
			}
			/// <summary> 終了時処理の登録 </summary>
			public Arg AddOnFinished( UnityAction<MenuTitleAcceptableUsePolicy.ResultType> call )
			{
				// Listeners accumulate, and each one receives the single result sent from
				// OnDestroy.
				OnFinished.AddListener( call );
				return this;
			}
			#endregion
		}
		/// <summary> 単体のUIが終了時に呼び出すデリゲート </summary>
		[System.Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType>{ }

		/// <summary> 結果 </summary>
		public enum ResultType
		{
			OK,
			NG
		}
		#endregion
	}
}
