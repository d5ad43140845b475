/*
 * A counter-chance star button that slides into place, accepts one tap, then hides itself when its
 * tap animation ends. SetPos starts a 0.2 second eased move from the local origin to the given
 * point, and taps are ignored during that move. The first tap plays the tap animation and a sound,
 * shakes the camera and disables the button. Update then watches the animator until the tap state
 * finishes, and hides the image so that IsDispEnd turns true.
 */
using UnityEngine;
using UnityE = UnityEngine;
using Dalmeria.Arrow.Utility.Effect;
using Dalmeria.Arrow.Utility.Audio;

namespace Dalmeria.Arrow.Battle
{
	public class BattleCounterChanceTapStar : MonoBehaviour
	{
		/// <summary>
		/// These four quake settings are passed unchanged to SetQuake when the star is tapped.
		/// </summary>
		[SerializeField] private BattleCamera.QuakeIntensity m_quake_intensity = BattleCamera.QuakeIntensity.MIDDLE;
		[SerializeField] private BattleCamera.QuakeDir m_quake_dir = BattleCamera.QuakeDir.OMNI;
		[SerializeField] private float m_quake_time = 0.5f;
		[SerializeField] private bool m_quake_decay = true;

		private const float STAR_MOVE_TIME = 0.2f;
		[SerializeField] private Animator m_animator = null;
		[SerializeField] private UnityEngine.UI.Image m_image = null;
		[SerializeField] private UnityEngine.UI.Button m_button = null;

		private bool m_move;
		private bool m_tapped;
		private Vector3 m_set_pos;
		private float m_timer;

		public void SetPos(Vector3 pos)
		{
			m_set_pos = pos;
			// While m_move is set, OnClick does nothing, so the star can't be tapped in
			// mid-flight.
			m_move = true;
			m_timer = 0;
		}

		public void StartStar()
		{
			gameObject.SetActive(true);
		}

		public void SetTapFailed()
		{

		}

		public bool IsTapped()
		{
			return m_tapped;
		}

		public bool IsDispEnd()
		{
			return !m_image.enabled;
		}

		//	ボタン処理
		public void OnClick()
		{
			if(!m_tapped && !m_move)
			{
				// This resets the small random speed that Awake adds, so every tapped star plays
				// its tap animation at the same rate.
				m_animator.speed = 1;
				m_animator.Play("CounterChance_StarTap");
				AudioManager.PlayBank("CMN_SE", "CMN_COUNTER_TOUCH_HIT", 0f);
				BattleSystemManager.GetInstance().SetQuake(m_quake_intensity, m_quake_dir, m_quake_time, m_quake_decay);
				m_button.enabled = false;
				m_tapped = true;
			}
		}

		private void Awake()
		{
			//	少し速度をばらつくせて見栄えをよく見せる
			float speedRandom = BattleSystemManager.GetEffectRandomRange(0, 0.05f);
			m_animator.speed = 1 + speedRandom;
		}

		private void Update()
		{
			if(m_move)
			{
				m_timer += BattleObjectManager.DeltaTime;
				if(m_timer >= STAR_MOVE_TIME)
				{
					// Clamping the timer makes the last frame land exactly on m_set_pos, at v = 1.
					m_timer = STAR_MOVE_TIME;
					m_move = false;
				}

				// For example, at m_timer 0.1 v is 0.5, and SmoothStep(0, x, 0.5) gives x / 2.
				// Only x and y are eased; z jumps straight to the target.
				float v = m_timer / STAR_MOVE_TIME;
				transform.localPosition = new Vector3(
					Mathf.SmoothStep(0, m_set_pos.x, v),
					Mathf.SmoothStep(0, m_set_pos.y, v),
					m_set_pos.z);
			}

			//	タップしてからのアニメーションチェック
			if(m_tapped && m_image.enabled)
			{
				//	ニュートラルから抜ける前に見てしまわないようにADVをみる
				AnimatorStateInfo nextStateInfo = m_animator.GetNextAnimatorStateInfo(0);
				// A nameHash of 0 means no transition is running.
				if(nextStateInfo.nameHash == 0)
				{
					//	遷移中でなければ現在のステートを見る
					nextStateInfo = m_animator.GetCurrentAnimatorStateInfo(0);
				}
				if( nextStateInfo.IsName("CounterChance_StarTap")
					&& nextStateInfo.normalizedTime >= 1)
				{
					// Hiding the image ends this check on later frames and makes IsDispEnd return
					// true.
					m_image.enabled = false;
				}
			}
		}

		private void setTimeText()
		{

		}
	}
}
