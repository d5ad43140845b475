/*
 * Drives a full-screen RawImage overlay that fades its alpha up (FadeOut) or down (FadeIn), or
 * fades a captured screen image, and runs queued completion callbacks. Each public fade call first
 * fires and clears any callbacks left from the previous fade, registers the new callback on
 * m_on_complete, then calls setFade to pick the mode. Plain fades are stepped by Update using
 * m_timer and m_fade_dir. Capture-based fades set m_fade_dir to 0 and are driven by coroutines
 * instead. A finished fade-in deactivates the GameObject, while a finished fade-out only disables
 * the component, so the overlay stays on screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Debug;
namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public class Fader : MonoBehaviour
	{
		private enum Fademode
		{
			FadeOut,
			FadeOutWithCaptcha,
			FadeIn,
		}

		public Color Color { get { return m_raw_image.color; } set { m_raw_image.color = value; } }
		/// <summary>
		/// TargetAlpha scales the plain-fade alpha. applyDisplay multiplies it by the fade
		/// progress, so a value of 0.5 caps the overlay at half opacity.
		/// </summary>
		public float TargetAlpha { get { return this.m_target_color_alpha; } set { this.m_target_color_alpha = value; } }
		public void FadeIn(GameObject target, string method, float fade_time = 1.0f)
		{
			// Firing the pending listeners first means a callback from an interrupted fade still
			// runs once, and it runs before this fade's callback is queued.
			this.RaiseFadeCallback();

			if (null != target && !String.IsNullOrEmpty(method)) {
				this.m_on_complete.AddListener(() => {
					DebugLog.System(
					   "Callback: target<" + target.name + "> method<" + method + ">",
					   DebugLog.Level.INFO);
					target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
				});
			}
			this.setFade(fade_time, Fademode.FadeIn);
		}
		public void FadeIn(UnityAction func = null, float fade_time = 1.0f)
		{
			this.RaiseFadeCallback();

			if (func != null) {
				this.m_on_complete.AddListener(() => {
					DebugLog.System(
					   "Callback: Func<" + func + ">",
					   DebugLog.Level.INFO);
					func();
				});
			}
			this.setFade(fade_time, Fademode.FadeIn);
		}

		public void FadeOut(GameObject target, string method, float fade_time = 1.0f)
		{
			this.RaiseFadeCallback();
			if (null != target && !String.IsNullOrEmpty(method)) {
				this.m_on_complete.AddListener(() => {
					DebugLog.System(
					   "Callback: target<" + target.name + "> method<" + method + ">",
					   DebugLog.Level.INFO);
					target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
				});
			}
			this.setFade(fade_time, Fademode.FadeOut);
		}

		public void FadeOut(UnityAction func = null, float fade_time = 1.0f)
		{
			this.RaiseFadeCallback();
			if (func != null) {
				this.m_on_complete.AddListener(() => {
					DebugLog.System(
					   "Callback: Func<" + func + ">",
					   DebugLog.Level.INFO);
					func();
				});
			}
			this.setFade(fade_time, Fademode.FadeOut);
		}

		public void CaptchaFadeOut(GameObject target, string method, float fade_time = 1.0f)
		{
			this.RaiseFadeCallback();
			if (null != target && !String.IsNullOrEmpty(method)) {
				this.m_on_complete.AddListener(() => {
					DebugLog.System(
					   "Callback: target<" + target.name + "> method<" + method + ">",
					   DebugLog.Level.INFO);
					target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
				});
			}
			this.setFade(fade_time, Fademode.FadeOutWithCaptcha);
		}

		public void CaptchaFadeOut(UnityAction func = null, float fade_time = 1.0f)
		{
			this.RaiseFadeCallback();
			if (func != null) {
				this.m_on_complete.AddListener(() => {
					DebugLog.System(
					   "Callback: Func<" + func + ">",
					   DebugLog.Level.INFO);
					func();
				});
			}
			this.setFade(fade_time, Fademode.FadeOutWithCaptcha);
		}

		/// <summary>
		/// Listeners run only when is_callback is true, and they are dropped either way.
		/// Deactivating the GameObject also stops any running coroutines.
		/// </summary>
		public void FinishForce(bool is_callback = false)
		{
			if (is_callback) {
				this.m_on_complete.Invoke();
			}
			this.m_on_complete.RemoveAllListeners();
			gameObject.SetActive(false);
		}

		public static UnityEngine.GameObject CreateFaderObject(UnityEngine.GameObject parent)
		{
			// Loads the prefab from Resources at Other/FaderObject. If the prefab is active, its
			// Awake runs on Instantiate and leaves the new object hidden until a fade call.
			var fader = UnityEngine.GameObject.Instantiate(Resources.Load("Other/FaderObject")) as UnityEngine.GameObject;
			fader.name = "FaderObject";
			if (parent != null) {
				// Passing false keeps the prefab's local layout instead of preserving its world
				// position under the new parent.
				fader.transform.SetParent(parent.transform, false);
			}
			return fader;
		}


		[SerializeField]
		private RawImage m_raw_image;
		[SerializeField]
		private float m_timer;
		[SerializeField]
		private OnCompleteEvent m_on_complete = new OnCompleteEvent();

		[Range(0.0f, 1.0f)]
		[SerializeField]
		private float	m_target_color_alpha = 1.0f;
		[SerializeField]
		private float	m_fade_time = 0.5f;
		/// <summary>
		/// A value of +1 raises m_timer and -1 lowers it. A value of 0 leaves Update idle while a
		/// coroutine runs the fade.
		/// </summary>
		[SerializeField]
		private float	m_fade_dir = 1.0f;

		[Serializable]
		private class OnCompleteEvent : UnityEvent
		{ }

		public void Awake()
		{
			// Replaces the serialized event, so any listeners set in the inspector are dropped,
			// then hides the object until a fade starts.
			this.m_on_complete = new OnCompleteEvent();
			this.FinishForce();
		}

		public void Update()
		{
			// Example: a fade-in with m_fade_time 0.5 starts m_timer at 0.5. At 60 frames per
			// second it falls by about 0.0167 per frame and reaches 0 after about 30 frames, when
			// the callback fires and the object hides.
			if (enabled && m_fade_dir != 0.0f) {
				m_timer += Time.deltaTime * m_fade_dir;

				applyDisplay();

				if (m_timer <= 0) {
					RaiseFadeCallback();
					gameObject.SetActive(false);
				}else if (m_fade_time <= m_timer) {
					RaiseFadeCallback();
					enabled = false;
				}
			}
		}

		private void setFade(float fade_time, Fademode fademode)
		{
			m_fade_time = fade_time;
			// Stopping coroutines first keeps an earlier capture fade from writing to the image
			// color after the new mode takes over.
			this.StopAllCoroutines();

			enabled = true;
			this.gameObject.SetActive(true);

			// The capture is taken at the end of the frame, so this frame still shows the live
			// screen. Setting m_fade_dir to 0 hands the timing to captchaFadeOut.
			if (fademode == Fademode.FadeOutWithCaptcha) {
				this.StartCoroutine(captchaScreen());
				this.StartCoroutine(captchaFadeOut(fade_time));
				m_fade_dir = 0.0f;
			}else if (fademode == Fademode.FadeOut) {
				// A plain fade-out drops any earlier capture so that the overlay shows only its
				// color.
				releaseCaptcha();
				m_timer		= 0.0f;
				m_fade_dir	= 1.0f;
				applyDisplay();
			}else{
				// A texture still on the image, for example one left by CaptchaFadeOut, is faded
				// away by alpha instead of by m_timer.
				if (null != m_raw_image.texture) {
					this.StartCoroutine(captchaFadeIn(fade_time));
					m_fade_dir = 0.0f;
				}else{
					m_timer		= m_fade_time;
					m_fade_dir	= -1.0f;
					applyDisplay();
				}
			}
		}

		private void RaiseFadeCallback()
		{
			if (m_on_complete != null) {
				m_on_complete.Invoke();
				m_on_complete.RemoveAllListeners();
			}
		}

		private IEnumerator<object> captchaScreen()
		{
			// ReadPixels reads the rendered frame, so this waits until rendering for the frame is
			// done.
			yield return new WaitForEndOfFrame();

			var screen_captcha = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
			screen_captcha.name = "ScreenCaptcha";
			screen_captcha.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
			screen_captcha.Apply();
			// Any previous capture is destroyed before the new one is stored, so at most one
			// capture texture is held.
			releaseCaptcha();
			m_captcha_texture = screen_captcha;
			m_raw_image.texture = screen_captcha;
		}

		/// <summary>
		/// This is the capture texture this Fader created and must destroy. A texture put on the
		/// image from elsewhere is only detached by releaseCaptcha, not destroyed.
		/// </summary>
		private Texture2D m_captcha_texture;

		private void releaseCaptcha()
		{
			m_raw_image.texture = null;
			if (null != m_captcha_texture) {
				Destroy(m_captcha_texture);
				m_captcha_texture = null;
			}
		}

		private IEnumerator<object> captchaFadeOut(float fade_time)
		{
			yield return new WaitForEndOfFrame();

			float timer = 0.0f;

			// White leaves the captured image at its own colors before the darkening starts. The
			// following yield gives captchaScreen time to assign the texture, because the loop
			// ends at once if the texture is null.
			m_raw_image.color = Color.white;

			yield return null;
			while (timer < fade_time && null != m_raw_image.texture) {
				timer += Time.deltaTime;
				// Example: fade_time 1 and timer 0.25 give per_inverse 0.75, so the capture's RGB
				// is scaled to 75% and its alpha is left untouched.
				var per_inverse = Mathf.Clamp01(1.0f - (timer / fade_time));
				m_raw_image.color = new Color(per_inverse, per_inverse, per_inverse, m_raw_image.color.a);
				yield return null;
			}

			RaiseFadeCallback();
			enabled = false;
		}

		private IEnumerator<object> captchaFadeIn(float fade_time)
		{

			float timer = 0.0f;

			// A new fade, e.g. a plain FadeOut, stops this coroutine first.
			while (timer < fade_time && null != m_raw_image.texture) {
				timer += Time.deltaTime;
				// Only alpha changes here. With fade_time 2 and timer 0.5 the alpha is 0.75,
				// whatever TargetAlpha is.
				var per_inverse = Mathf.Clamp01(1.0f - (timer / fade_time));
				var color = m_raw_image.color;
				color.a = per_inverse;
				m_raw_image.color = color;
				yield return null;
			}

			// The capture is destroyed before the callback runs, so callbacks see the image with
			// no texture.
			releaseCaptcha();
			RaiseFadeCallback();
			gameObject.SetActive(false);
		}

		private void applyDisplay()
		{
			// Example: TargetAlpha 0.5, m_timer 0.25 and m_fade_time 1 give 0.5 × 0.25 = 0.125.
			// The clamp holds alpha at TargetAlpha once the timer overshoots.
			float display = Mathf.Clamp01(this.m_timer / this.m_fade_time);
			var fade_color = m_raw_image.color;
			fade_color.a = m_target_color_alpha * display;
			m_raw_image.color = fade_color;
		}
	}
}
