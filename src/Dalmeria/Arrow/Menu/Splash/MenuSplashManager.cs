/*
 * Runs the splash sequence: an optional caution panel, then each logo sprite in turn, then a
 * change to the "OPMovie" scene. Each step fades in with a black fader, waits stay_sec, and fades
 * out with a white one. The Fader calls finishFadeIn and finishFadeOut back by method name. Those
 * callbacks set m_stay and m_is_finish, which timer and Update poll every frame. A push of input
 * advances the sequence the same way a finished fade-out does.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Splash
{
	public class MenuSplashManager : MonoBehaviour
	{
		private GameObject m_fader_obj;

		private float m_time;
		[SerializeField]
		private float fade_sec = 1.0f;
		[SerializeField]
		private float stay_sec = 1.0f;
		private bool m_stay = false;

		[SerializeField]
		private Image m_logo;
		[SerializeField]
		private GameObject m_GARRIREX_logo;
		[SerializeField]
		private GameObject m_DORBETOR_logo;
		[SerializeField]
		private GameObject m_caution_prefab;
		private GameObject m_caution;
		private bool m_caution_fade_in = true;

		private Sprite[] m_sprite;
		private int m_current_sprite;
		private bool m_is_init = false;

		private bool m_is_finish = false;


		public void Awake()
		{
			// The fader sits under the resident UI root, not under this object, and every fade and
			// FinishForce call below goes through it.
			m_fader_obj = Fader.CreateFaderObject(ResidentUI2D.GetUIRootGameObject());
			if (m_caution_prefab != null)
			{
				m_caution = (GameObject)GameObject.Instantiate(m_caution_prefab);
				// Placing the caution beside the logo as the last sibling draws it over the logo
				// until Update deactivates it.
				m_caution.transform.SetParent(m_logo.transform.parent);
				m_caution.transform.SetAsLastSibling();
				m_caution.transform.localScale = Vector3.one;
				m_caution.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			}
			// Defers setLogo to the first Update. By then the Awake calls of the logo components
			// have run and their Logo sprites have been chosen.
			m_is_init = true;

			startFadeIn();
		}

		/// <summary>
		/// ロゴの設定
		/// </summary>
		private void setLogo()
		{
			m_is_init = false;

			// Slot 0 is shown first; m_current_sprite starts at 0 and Update advances it.
			m_sprite = new Sprite[2];

			m_sprite[0] = m_GARRIREX_logo.GetComponent<MenuSplashGARRIREXLogo>().Logo;
			m_sprite[1] = m_DORBETOR_logo.GetComponent<MenuSplashDORBETORLogo>().Logo;

			m_logo.sprite = m_sprite[0];
			m_logo.GetComponent<Image>().SetNativeSize();
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// フレーム
		/// </summary>
		public void Update()
		{
			if (m_is_init)
			{
				setLogo();
			}

			if (m_is_finish || CommonInput.IsPush(0))
			{
				// Skipped when no caution prefab was assigned and m_caution is null.
				if(m_caution != null && m_caution.activeSelf)
				{
					// While the caution is up and CommonInput.IsInput(0) is true, only the stay
					// timer runs. The caution is hidden on a later frame when that input is false.
					if(CommonInput.IsInput(0))
					{
						timer();
						return;
					}
					else
					{
						m_time = 0;
						m_is_finish = false;
						m_caution_fade_in = false;
						// Hiding the caution does not advance m_current_sprite, so the fade-in
						// below reveals sprite 0, which was already under it.
						m_caution.SetActive(false);
					}
				}
				else
				{
					m_time = 0;
					m_is_finish = false;

					m_current_sprite ++;

					if(m_sprite.Length == 0)
					{
						return;
					}

					// With two sprites, the third advance makes the index 2, which ends the splash
					// instead of starting another fade-in.
					if (m_sprite.Length <= m_current_sprite)
					{
						finishSplash();

						return;
					}

					m_logo.sprite = m_sprite[m_current_sprite];
				}

				// Stops any fade still running, such as one cut short by a push, before the new
				// fade-in begins.
				m_fader_obj.GetComponent<Fader>().FinishForce();
				startFadeIn();
			}

			timer();
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// タイマー 
		/// </summary>
		private void timer()
		{
			if (m_stay == true)
			{
				// Counts only while m_stay is true, which is from finishFadeIn until the fade-out
				// starts.
				m_time += Time.deltaTime;

				if (m_time >= stay_sec)
				{
					m_time = 0;
					m_stay = false;

					startFadeOut();
				}
			}
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// シーン終了
		/// </summary>
		private void finishSplash()
		{
			// OPMovieシーンに遷移
			SceneManager.ChangeScene("OPMovie", gameObject, "finishScene");
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// シーン終了
		/// </summary>
		private void finishScene()
		{
			// Called back by name from SceneManager.ChangeScene; it forces the current fade to its
			// end.
			m_fader_obj.GetComponent<Fader>().FinishForce();
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// フェードイン開始
		/// </summary>
		private void startFadeIn()
		{
			m_fader_obj.GetComponent<Fader>().Color = m_caution_fade_in ? Color.black : Color.black;
			m_fader_obj.GetComponent<Fader>().FadeIn(gameObject, "finishFadeIn", fade_sec);
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// フェードイン終了
		/// </summary>
		private void finishFadeIn()
		{
			m_stay = true;
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// フェードアウト開始
		/// </summary>
		private void startFadeOut()
		{
			m_fader_obj.GetComponent<Fader>().Color = Color.white;
			m_fader_obj.GetComponent<Fader>().FadeOut(gameObject, "finishFadeOut", fade_sec);
		}

		//--------------------------------------------------------------------------------------------
		/// <summary>
		/// フェードアウト終了
		/// </summary>
		private void finishFadeOut()
		{
			m_is_finish = true;
		}


	}
}
