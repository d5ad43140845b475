/*
 * Shows the result window after a coin exchange. Instantiate loads the prefab, plays the purchase
 * sound, writes the coin amount, the multiplier and the bonus character icon, and moves the window
 * onto the front UI canvas when one exists. The OK handler only plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Residence;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Menu.Exchange
{
	[RequireComponent(typeof(BaseWindow))]
	public class MenuExchangeResultWindow : MonoBehaviour
	{
		private const string m_prefab_path = "Menu/Exchange/Prefabs/MenuExchangeResultWindow";

		[SerializeField]
        private Text	m_coin_num;
		[SerializeField]
        private Text	m_use_num;

        [SerializeField]
        private GameObject  m_bonus_icon;
        [SerializeField]
        private Text    m_bonus_num;

        public static MenuExchangeResultWindow Instantiate(List<ApiArrowSharedBuyCoinReceive.JSONDataItems> items, int coin_num, int use_num=1)
		{
			// For an active prefab, Awake runs inside this Instantiate, so the bonus icon is
			// hidden before plotResult may show it.
			var window = ((GameObject)Instantiate(Resources.Load(m_prefab_path))).GetComponent<MenuExchangeResultWindow>();

            CommonSE.PlayBuy();

            // 表記を変更
            window.plotResult(items, coin_num, use_num);

			// UI描画位置を、前面UIキャンバスに移動
			GameObject parent = ResidentUI2D.GetFrontGameObject();
			if (parent)
			{
				// Passing false keeps the prefab's local layout; without a front canvas the window
				// stays at the scene root.
				window.transform.SetParent(parent.transform, false);
			}

			return window;
		}


        public void Awake()
        {
            m_bonus_icon.SetActive(false);
		}


        /// <summary>
        /// OKボタン用
        /// </summary>
        public void OnOk()
		{
            CommonSE.PlayOK();
		}


		/// <summary>
		/// 結果表示
		/// </summary>
		/// <param name="items">Items.</param>
		/// <param name="coin_num">Coin number.</param>
		/// <param name="use_num">Use number.</param>
		private void plotResult(List<ApiArrowSharedBuyCoinReceive.JSONDataItems> items, int coin_num, int use_num)
		{
            // For example, 12345 is shown as 12,345.
            m_coin_num.text = coin_num.ToString("#,0");
            m_use_num.gameObject.SetActive(false);
            m_bonus_num.gameObject.SetActive(false);

            // Multipliers appear only when use_num is not 1, e.g. 3 shows " x3"; the bonus
            // multiplier also needs at least one item.
            if (use_num != 1)
            {
				m_use_num.gameObject.SetActive(true);
				m_use_num.text = " x" + use_num;

                if (items.Count != 0)
                {
					m_bonus_num.gameObject.SetActive(true);
					m_bonus_num.text = " x" + use_num;
                }
            }

			// One icon serves every item, so the last item's id is the one shown; an empty list
			// leaves the icon hidden.
			for (int i = 0; i < items.Count; i++)
            {
                m_bonus_icon.GetComponent<CharIcon>().IconId = items[i].id;
                m_bonus_icon.SetActive(true);
            }
		}
	}
}
