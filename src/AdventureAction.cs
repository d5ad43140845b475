/*
 * Queues staging actions for each dialogue message and fires them at two moments. Action methods
 * add listeners to a message-start or page-end event. OnMessageStart or OnPageEnd then invokes
 * that event once and clears it, so each queued action applies only to the next firing. Effect
 * actions set Animator bools (Shake, Shock, Attack) when the message starts. Portrait entrance and
 * exit actions instead write the chosen type into the portrait Animator's InType or OutType
 * integer at once, and when called with false they queue a return to Slide for the page end.
 */
using UnityEngine;
using UnityEngine.Events;

public class AdventureAction : MonoBehaviour 
{
        public class OnMessageStartEvent : UnityEvent { }  // message(text)が始まった瞬間
        public class OnPageEndEvent : UnityEvent { }       // ページを送る際の完了の瞬間

	[SerializeField] private Animator m_self;
	[SerializeField] private Animator m_left_chara_anim;
	[SerializeField] private Animator m_right_chara_anim;
	[SerializeField] private GameObject m_left_chara;
	[SerializeField] private GameObject m_right_chara;
	[SerializeField] private GameObject m_left_chara_attack;
	[SerializeField] private GameObject m_right_chara_attack;

	public enum InType	// 立ち絵登場アニメーションtype
	{
		Slide = 0, // スライド
		Fade = 1, // FadeIn
		/// <summary>
		/// Default shares the value 0 with Slide, so both send 0 to the Animator's InType
		/// parameter.
		/// </summary>
		Default = 0,
	}

	public enum OutType	// 立ち絵退場アニメーションtype
	{
		Slide = 0, // スライド
		Fade = 1, // FadeOut
		Down = 2,
		Vanish = 3, // 一瞬で消える
		Reset = 4, // 退場状態の初期化
		/// <summary>
		/// Default again equals Slide (0), which is the value every deactivated exit action
		/// restores at page end.
		/// </summary>
		Default = 0,
	}
	private InType m_left_in_type = InType.Default;		// 左立ち絵用:立ち絵が登場するアニメーションtype
	private InType m_right_in_type = InType.Default;	// 右立ち絵用:立ち絵が登場するアニメーションtype
	private OutType m_right_out_type = OutType.Default;	// 右立ち絵用:立ち絵が退場するアニメーションtype
	private OutType m_left_out_type = OutType.Default;	// 左立ち絵用:立ち絵が退場するアニメーションtype
	/// <summary>
	/// In types can only be changed through setLeftCharaInType or setRightCharaInType, which also
	/// push the value to the Animator. The Out type setters are public and change only the stored
	/// field, not the Animator parameter.
	/// </summary>
	public  InType  LeftInType  { get { return m_left_in_type;  } private set { m_left_in_type  = value; } }
	public  InType  RightInType { get { return m_right_in_type; } private set { m_right_in_type = value; } }
	public  OutType LeftOutType { get { return m_left_out_type;  } set { m_left_out_type  = value; } }
	public  OutType RightOutType{ get { return m_right_out_type; } set { m_right_out_type = value; } }

	private OnMessageStartEvent	m_on_message_start	= new OnMessageStartEvent();	// メッセージが始まったらイベント
	private OnPageEndEvent		m_on_page_end		= new OnPageEndEvent();	// ページ送りが完了したらイベント
        /// <summary>
        /// Runs every listener queued since the last call and then removes them all, so an action
        /// queued for one message does not repeat on the next. With nothing queued, it does
        /// nothing.
        /// </summary>
        public void OnMessageStart()
        {
                m_on_message_start.Invoke();
                m_on_message_start.RemoveAllListeners();
        }
        /// <summary>
        /// Gives page-end listeners the same one-shot behavior; the fade, down, vanish and reset
        /// actions use it to restore Slide.
        /// </summary>
        public void OnPageEnd()
        {
                m_on_page_end.Invoke();
                m_on_page_end.RemoveAllListeners();
        }

	void Start()
	{
	}
	void Update() {
	}

	///////////////////////////////////////////////////////////
	// メッセージが始まると実行されるアクション設定
	///////////////////////////////////////////////////////////
	//
	// --- エフェクト系 ---
	private void shake(bool is_activate)
	{
		// The delegate captures the flag, so passing false queues a switch-off of Shake rather
		// than doing nothing.
		m_on_message_start.AddListener(delegate {
			m_self.SetBool("Shake", is_activate);	// 振動もする
		});
	}

	// --- BGM系 ---
	// BGM減衰
	private void bgmfadeout(bool is_activate)
	{
			m_on_message_start.AddListener(delegate {
					// With false, the listener is still queued but does nothing when it fires.
					if(is_activate == true)
								Dalmeria.Arrow.Battle.BattleTutorialManager.BATTLE2_MORIBUND_D_ExAdvAct1();
			});
	}
	// BGM減衰解除
	private void bgmrestart(bool is_activate)
	{
			m_on_message_start.AddListener(delegate {
					if(is_activate == true)
								Dalmeria.Arrow.Battle.BattleTutorialManager.BATTLE2_MORIBUND_D_ExAdvAct2();
			});
	}

	// --- 立ち絵エフェクト系 ---
	// 立ち絵を振動させるアクション
	private void leftcharashock(bool is_activate)
	{
		// Without a left portrait Animator the action is dropped and nothing is queued; the other
		// portrait actions follow the same rule.
		if (m_left_chara_anim == null) {
			return;
		}
		m_on_message_start.AddListener (delegate {
			m_left_chara_anim.SetBool ("Shock", is_activate);	
		});
	}
	private void rightcharashock(bool is_activate)
	{
		if (m_right_chara_anim == null) {
			return;
		}
		m_on_message_start.AddListener (delegate {
			m_right_chara_anim.SetBool ("Shock", is_activate);
		});
	}
	private void leftcharaattack(bool is_activate)
	{
		if(m_left_chara_attack == null) {
			return;
		}
		m_on_message_start.AddListener(delegate {
			// The sprite is copied when the message starts, not when the action is queued, so the
			// overlay shows whatever the portrait displays at that moment.
			m_left_chara_attack.GetComponent<UnityEngine.UI.Image> ().sprite = m_left_chara.GetComponent<UnityEngine.UI.Image> ().sprite;
			m_left_chara_attack.GetComponent<Animator> ().SetBool ("Attack", is_activate);	
		});
	}
	private void rightcharaattack(bool is_activate)
	{
		if (m_right_chara_attack == null) {
			return;
		}
		m_on_message_start.AddListener (delegate {
			m_right_chara_attack.GetComponent<UnityEngine.UI.Image> ().sprite = m_right_chara.GetComponent<UnityEngine.UI.Image> ().sprite;
			m_right_chara_attack.GetComponent<Animator> ().SetBool ("Attack", is_activate);	
		});
	}


	// --- 立ち絵登場系 ---
	// 立ち絵をフェードイン状態にするアクション
	private void leftcharafadein(bool is_activate)
	{
		if(m_left_chara_anim == null) {
						return;
				}
				// Activating takes effect immediately rather than at message start. Deactivating
				// leaves Fade in place until the page ends and then restores Slide.
				if (is_activate == true) {
			setLeftCharaInType(InType.Fade);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setLeftCharaInType(InType.Slide);
			});
		}
	}
	private void rightcharafadein(bool is_activate)
	{
		if(m_right_chara_anim == null) {
						return;
				}
				if(is_activate == true) {
			setRightCharaInType(InType.Fade);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setRightCharaInType(InType.Slide);
			});
		}
	}
	private void leftcharafadeout(bool is_activate)
	{
		if(m_left_chara_anim == null) {
			return;
		}
		if (is_activate == true) {
			setLeftCharaOutType(OutType.Fade);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setLeftCharaOutType(OutType.Slide);
			});
		}
	}
	private void rightcharafadeout(bool is_activate)
	{
		if(m_right_chara_anim == null) {
			return;
		}
		if (is_activate == true) {
			setRightCharaOutType(OutType.Fade);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setRightCharaOutType(OutType.Slide);
			});
		}
	}
	/// <summary>
	/// Down follows the same pattern: OutType becomes 2 at once, and a later call with false sets
	/// it back to 0 when the page end fires.
	/// </summary>
	private void leftcharadown(bool is_activate)
	{
		if (m_left_chara_anim == null) {
			return;
		}
		if (is_activate == true) {
			setLeftCharaOutType(OutType.Down);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setLeftCharaOutType(OutType.Slide);
			});
		}
	}
	private void rightcharadown(bool is_activate)
	{
		if (m_right_chara_anim == null) {
			return;
		}
		if (is_activate == true) {
			setRightCharaOutType(OutType.Down);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setRightCharaOutType(OutType.Slide);
			});
		}
	}
	private void leftcharavanish(bool is_activate)
	{
		if (m_left_chara_anim == null) {
			return;
		}
		if (is_activate == true) {
			setLeftCharaOutType(OutType.Vanish);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setLeftCharaOutType(OutType.Slide);
			});
		}
	}
	private void rightcharavanish(bool is_activate)
	{
		if (m_right_chara_anim == null) {
			return;
		}
		if (is_activate == true) {
			setRightCharaOutType(OutType.Vanish);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setRightCharaOutType(OutType.Slide);
			});
		}
	}


	// --- 立ち絵退場系 ---
	// 立ち絵の退場状態を初期化する
	private void leftcharareset(bool is_activate)
	{
		if(m_left_chara_anim == null){
						return;
				}
				// Besides setting OutType to 4, this clears the IsVisible bool on the portrait
				// Animator right away.
				if (is_activate == true) {
			setLeftCharaOutType(OutType.Reset);
			m_left_chara_anim.SetBool("IsVisible", false);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setLeftCharaOutType(OutType.Slide);
			});
		}
	}
	private void rightcharareset(bool is_activate)
	{
		if(m_right_chara_anim == null) {
						return;
				}
				if (is_activate == true) {
			setRightCharaOutType(OutType.Reset);
			m_right_chara_anim.SetBool("IsVisible", false);
		}
		else {
			m_on_page_end.AddListener (delegate {
				setRightCharaOutType(OutType.Slide);
			});
		}
	}


	// --- 演出専用 ---
	// 立ち絵を暗く・明るくする場合に対応
	private void brightenright(bool dummy) {
	}
	private void brightenleft(bool dummy) {
	}
	private void darkenright(bool dummy) {
	}
	private void darkenleft(bool dummy) {
	}


	/// <summary>
	/// 左立ち絵InTypeを指定する、m_left_in_typeのSetterでもある
	/// </summary>
	/// <param name="in_type">InType.</param>
	private void setLeftCharaInType(InType in_type)
	{
		// Writes the enum's integer to the Animator first and then records it in the property; for
		// example, InType.Fade sends 1.
		m_left_chara_anim.SetInteger("InType", (int)in_type);
		LeftInType = in_type;
	}
	/// <summary>
	/// 右立ち絵InTypeを指定する、m_right_in_typeのSetterでもある
	/// </summary>
	/// <param name="in_type">InType.</param>
	private void setRightCharaInType(InType in_type)
	{
		m_right_chara_anim.SetInteger("InType", (int)in_type);
		RightInType = in_type;
	}

	/// <summary>
	/// 左立ち絵OutTypeを指定する、m_left_out_typeのSetterでもある
	/// </summary>
	/// <param name="out_type">OutType.</param>
	private void setLeftCharaOutType(OutType out_type)
	{
		// OutType maps directly to the Animator integer: Slide 0, Fade 1, Down 2, Vanish 3, Reset
		// 4.
		m_left_chara_anim.SetInteger("OutType", (int)out_type);
		LeftOutType = out_type;
	}
	/// <summary>
	/// 右立ち絵OutTypeを指定する、m_right_out_typeのSetterでもある
	/// </summary>
	/// <param name="out_type">OutType.</param>
	private void setRightCharaOutType(OutType out_type)
	{
		m_right_chara_anim.SetInteger("OutType", (int)out_type);
		RightOutType = out_type;
	}
}
