/*
 * Opening input waits for an Animator event that ends the open animation. A close request sets the
 * "Exit" flag on the Animator, and the event that ends that animation destroys the window's whole
 * GameObject.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Utility.UI
{
	/// <summary>
	/// ウィンドウの開閉の共通部分
	/// 開くアニメーションの終わり（OnOpenEnd）から操作を受け付け、OnCloseで閉じるアニメーションを始め、
	/// その終わり（OnCloseEnd）でウィンドウごと破棄する。
	/// OnOpenEnd / OnCloseEnd はアニメーションイベントから呼ばれ、同じオブジェクトのウィンドウ側にも同名のイベントが届く
	/// </summary>
	[RequireComponent(typeof(Animator))]
	public class BaseWindow : MonoBehaviour
	{
		/// <summary>アニメータ参照（開閉アニメーション。閉じるときは "Exit" を立てる）</summary>
		Animator m_animator;

		/// <summary>開き終わって閉じ始めるまでの間だけ true</summary>
		bool m_is_available;

		/// <summary>閉じ始めたかどうか（閉じる要求は一度だけ受け付ける）</summary>
		bool m_is_closing;

		/// <summary>操作を受け付けてよいか（開くアニメーションが終わり、まだ閉じていない）</summary>
		public bool IsAvailable { get { return m_is_available; } }

		public void Awake()
		{
			m_animator = GetComponent<Animator>();
			m_is_available = false;
			m_is_closing = false;
		}

		/// <summary>閉じるアニメーションを始める</summary>
		public void OnClose()
		{
			// A second close request returns here, so "Exit" is set only once and the close is not
			// restarted.
			if(m_is_closing)
			{
				return;
			}
			m_is_closing = true;
			m_is_available = false;

			m_animator.SetBool("Exit", true);
		}

		/// <summary>オープンエンド時に呼ばれる</summary>
		public void OnOpenEnd()
		{
			// If OnClose came while the window was still opening, the late open-end event must not
			// turn input back on.
			if(!m_is_closing)
			{
				m_is_available = true;
			}
		}

		/// <summary>クローズエンド時に呼ばれる</summary>
		public void OnCloseEnd()
		{
			m_is_available = false;
			// Destroying the GameObject removes every component on it, including a window script
			// on the same object.
			Destroy(gameObject);
		}
	}
}
