/*
 * Shows a short message at the front of the screen and destroys itself once its display time has
 * passed. Instantiate loads the prefab from Resources, applies the Arg through setArg, and parents
 * the toast under the resident front UI object. From then on, Update counts elapsed time each
 * frame until the toast destroys its own GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Utility.UI
{
	/// <summary>
	/// トースト
	/// 画面の一番前に短いメッセージを出し、表示時間が過ぎたら自動的に消える（操作は受け付けない）
	/// </summary>
	public class Toast : MonoBehaviour
	{
		/// <summary>プレハブのパス</summary>
		const string PREFAB_PATH = "Utility/UI/Toast/Toast";

		/// <summary>表示する情報</summary>
		[SerializeField]
		Toast.Arg m_arg;

		/// <summary>メッセージ表示要素</summary>
		[SerializeField]
		Text m_message_text;

		/// <summary>表示時間（秒）。過ぎると自分で破棄する</summary>
		[SerializeField]
		float m_display_time = 2.0f;

		/// <summary>表示してからの経過時間</summary>
		float m_elapsed_time;

		/// <summary>表示するメッセージ</summary>
		public string Message { get { return m_arg.Message; } }

		/// <summary>表示時間（秒）。呼び出し側はこの時間を待てばトーストが消えている</summary>
		public float DisplayTime { get { return m_display_time; } }

		/// <summary>
		/// インスタンスを作成する。プレハブがなければ null を返す
		/// </summary>
		public static Toast Instantiate(Toast.Arg arg)
		{
			Toast instance = null;

			// Resources.Load returns null when nothing is at the path; then no object is made and
			// the method returns null.
			UnityEngine.Object prefab = Resources.Load(PREFAB_PATH);
			if(prefab != null)
			{
				var go = UnityEngine.Object.Instantiate(prefab) as GameObject;
				instance = go.GetComponent<Toast>();
			}

			if(instance != null)
			{
				instance.setArg(arg);

				// 一番前の親を見つけて親子関係を作る
				var front_gallery = ResidentUI2D.GetFrontGameObject();
				if(front_gallery)
				{
					// Passing false keeps the prefab's local position and scale relative to the
					// new parent. Without a front object, the toast stays at the scene root.
					instance.transform.SetParent(front_gallery.transform, false);
				}
			}
			return instance;
		}

		public void Update()
		{
			// Time.deltaTime is scaled time, so with a time scale of 0 the toast stays up. With
			// the default 2.0 seconds, it is destroyed on the first frame where the running total
			// reaches 2.0.
			m_elapsed_time += Time.deltaTime;
			if(m_display_time <= m_elapsed_time)
			{
				Destroy(gameObject);
			}
		}

		/// <summary>表示情報を設定</summary>
		private void setArg(Toast.Arg arg)
		{
			m_arg = arg;
			// Resetting here restarts the countdown each time an Arg is applied.
			m_elapsed_time = 0.0f;

			// An empty message leaves whatever text the prefab already shows.
			if(m_message_text && !string.IsNullOrEmpty(Message)) { m_message_text.text = Message; }
		}

		/// <summary>引数をクラス化して簡略化</summary>
		[Serializable]
		public class Arg
		{
			/// <summary>表示するメッセージ</summary>
			[SerializeField]
			string m_message;

			public Arg()
			{}

			public Arg(string message)
			{
				Message = message;
			}

			public string Message { get { return m_message; } private set { m_message = value; } }

			/// <summary>
			/// Returns the same Arg, so calls can chain, e.g. new Toast.Arg().SetMessage(text).
			/// </summary>
			public Arg SetMessage(string message) { Message = message; return this; }
		}
	}
}
