/*
 * Confirmation window shown before an exchange. Instantiate loads the prefab, writes the jewel
 * cost with an optional multiplier, and moves the window onto the front UI canvas when one exists.
 * The YES and NO buttons each play a sound, report their choice through OnFinished and then close
 * the window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Exchange
{
	[RequireComponent(typeof(BaseWindow))]
	public class MenuExchangeStartWindow : MonoBehaviour
	{
		private const string m_prefab_path = "Menu/Exchange/Prefabs/MenuExchangeStartWindow";

		public enum ResultType
		{
			YES,
			NO,
			/// <summary>
			/// Counts the entries above; no button reports this value.
			/// </summary>
			RESULT_TYPE_NUM,
		}

		[Serializable]
		public class OnFinishedEvent : UnityEvent<ResultType>
		{
		}

		[SerializeField]
        private Text m_jewel_num;

        private OnFinishedEvent m_on_finished = new OnFinishedEvent();
        /// <summary>
        /// Assigning a new event drops listeners added to the previous one, so set it before adding
        /// listeners.
        /// </summary>
        public OnFinishedEvent OnFinished
        {
            set { m_on_finished = value; }
            get { return m_on_finished; }
        }

		public static MenuExchangeStartWindow Instantiate(int jewel_num, int use_num)
		{
			MenuExchangeStartWindow window = ((GameObject)Instantiate(Resources.Load(m_prefab_path))).GetComponent<MenuExchangeStartWindow>();

            // 表記を変更
            window.setup(jewel_num, use_num);

			// UI描画位置を、前面UIキャンバスに移動
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				window.transform.SetParent(parent.transform, false);
			}

			return window;
		}


        public void Awake()
        {
		}


		/// <summary>
		/// YESボタン用
		/// </summary>
		public void OnYes()
		{
			CommonSE.PlayOK();
			// Listeners run before OnClose is called, while the window is still open.
			OnFinished.Invoke(ResultType.YES);
			gameObject.GetComponent<BaseWindow>().OnClose();
		}


		/// <summary>
		/// NOボタン用
		/// </summary>
		public void OnNo()
		{
			CommonSE.PlayCancel();
            OnFinished.Invoke(ResultType.NO);
			gameObject.GetComponent<BaseWindow>().OnClose();
		}


        private void setup(int jewel_num, int use_num)
        {
			if (use_num == 1)
			{
				m_jewel_num.text = jewel_num.ToString("#,0");
			}
            else
            {
				// For example, jewel_num 1500 with use_num 3 gives "1,500 x3".
				m_jewel_num.text = jewel_num.ToString("#,0") + " x" + use_num;
            }
        }
	}
}
