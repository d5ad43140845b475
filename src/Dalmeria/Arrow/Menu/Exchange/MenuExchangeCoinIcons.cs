/*
 * Runs a twelve-icon coin roulette. Awake instantiates the icons from a prefab and places each at
 * its configured position. SetCoinIcons fills in coin amounts and bonus marks from a buy-coin
 * response and records the stop index. StartRoulette then moves a highlight around the ring until
 * it lands on that index. The spin is a chain of coroutines (accelerate, run at v_0, slow to v_1,
 * hold v_1, slow to a stop), and each step goes through stepPos. All phases share
 * m_total_setp_num, which counts down the precomputed steps so the last one plays the stop sound;
 * SetCoinIcons should precede StartRoulette, otherwise the stop index keeps its previous value (0
 * on first use).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Exchange
{
	public class MenuExchangeCoinIcons : MonoBehaviour
	{
		// アイコン数
		private const int ICON_MAX_NUM = 12;
		// ボーナス数
		private const int BONUS_NUM = 4;

		// アイコンプレハブ
		[SerializeField]
		private GameObject m_icon_prefab;
		// アイコン位置半径
		[SerializeField]
		private float m_radius;
		// アイコン位置リスト
		[SerializeField]
		private Vector2[] m_icon_pos;
		// アイコンリスト
		private GameObject[] m_icon_list;

		// 加速時のステップ速度
		[SerializeField]
		private float v_0;
		// ルーレット速度
		[SerializeField]
		private float v_1;
		// 加速時間
		[SerializeField]
		private float t_0;
		// 減速時間(大当たり)
		[SerializeField]
		private float t_1;
		// 減速時間(中間)
		[SerializeField]
		private float t_2;
		// 定速時間
		[SerializeField]
		private float t_3;
		// 減速時間(停止)
		[SerializeField]
		private float t_4;

		// 開始フラグ
		private bool m_is_started;
		// 経過時間
		private float m_timer;
		// 進むステップ数
		private int m_target_index;
		// 現在位置
		private int m_now_pos;
		// 残りステップ数
		private int m_total_setp_num;


		/// <summary>
		/// アウェイク
		/// </summary>
		public void Awake()
		{
			setup();
		}


		/// <summary>
		/// ルーレット開始
		/// </summary>
        /// <param name="complete">終了イベント</param>
        public void StartRoulette(UnityAction complete)
		{
			// すでに開始してる場合はスルー
			if (m_is_started) return;
			// Set before the coroutine starts so that a second call during a spin returns early;
			// startRoulette clears it only after the last phase.
			m_is_started = true;

			StartCoroutine(startRoulette(()=>
                {
                    complete();
                }));
		}


        /// <summary>
        /// Needs the icons built in Awake. Clears every highlight and then highlights icon 0, the
        /// position startRoulette begins stepping from. The stop index is the position of
        /// exchangeRate within rates.
        /// </summary>
        public void SetCoinIcons(ApiArrowSharedBuyCoinReceive.JSONData data)
        {
            // 一度全てのアイコンの強調を解除する
            initIconColor(0);

            // アイコンの停止位置を取得
            m_target_index = getTargetPos(data.exchangeRate, data.rates);

            // デバック用
            gameObject.GetComponent<Text>().text = m_target_index.ToString();

            // ルーレットの各アイコンに通行量を設定
            setCoinsNum(data.baseMoney, data.rates);

            // ルーレットの各アイコンにボーナス付与を設定
            setBonusIcon(data);
        }


        /// <summary>
        /// アイコンの停止位置を取得
        /// </summary>
        /// <returns>The target position.</returns>
        /// <param name="exchange_rate">Exchange rate.</param>
        /// <param name="rates">Rates.</param>
        private int getTargetPos(int exchange_rate, List<int> rates)
        {
            // Returns the index of the first rate equal to exchange_rate, e.g. rates [100, 150,
            // 200] with 150 gives 1; if nothing matches, the loop runs out and the result is
            // rates.Count.
            int pos = 0;
            for (int i=0; i<rates.Count; i++)
            {
                if (rates[i] == exchange_rate)
                {
                    break;
                }
                pos++;
            }
            return pos;
        }


        /// <summary>
        /// ルーレットの各アイコンに通行量を設定
        /// </summary>
        /// <param name="rates">Rates.</param>
        private void setCoinsNum(int base_coin_num, List<int> rates)
        {
            // Amounts are written only when there is exactly one rate per icon; otherwise the
            // icons keep their previous amounts.
            if (m_icon_list.Length != rates.Count) return;

            for (int i = 0; i < m_icon_list.Length; i++)
            {
                // Rates are percentages of the base amount, and the product is widened to long so
                // it cannot overflow int: base 1000 at rate 150 gives 1000 * 150 / 100 = 1500, and
                // integer division drops any fraction.
                long coin_num = ((long)base_coin_num * rates[i]) / 100;
                m_icon_list[i].GetComponent<MenuExchangeCoinIcon>().SetCoinNum(coin_num);
            }
        }


        /// <summary>
        /// ルーレットの各アイコンにボーナス付与を設定
        /// </summary>
        /// <param name="data">Data.</param>
        private void setBonusIcon(ApiArrowSharedBuyCoinReceive.JSONData data)
        {
            // Clears the marks first so that marks from an earlier response do not carry over.
            for (int i = 0; i < data.rates.Count; i++)
            {
                m_icon_list[i].GetComponent<MenuExchangeCoinIcon>().SetBonus(false);
            }

            List<int> target_pos = new List<int>();

            // When the response carries bonus items, the stop icon is always one of the marked
            // icons.
            if (data.items.Count != 0)
            {
                target_pos.Add(m_target_index);
            }

            // Adds random distinct indices in 0..11, never the stop index, until BONUS_NUM are
            // chosen; four icons end up marked, and the stop icon is among them only when items
            // exist.
            while (target_pos.Count < BONUS_NUM)
            {
                int tmp = UnityEngine.Random.Range(0, ICON_MAX_NUM);

                if (tmp == m_target_index) continue;

                if(!target_pos.Contains(tmp)) target_pos.Add(tmp);
            }

            for (int i = 0; i < target_pos.Count; i++)
            {
                m_icon_list[target_pos[i]].GetComponent<MenuExchangeCoinIcon>().SetBonus(true);
            }
        }


        /// <summary>
        /// セットアップ
        /// </summary>
        private void setup()
		{
			// アイコン位置リストの生成
			if (m_icon_list == null)
			{
				// Icons are created only once, while arrangeIcon re-applies positions on every
				// call; m_icon_pos needs at least ICON_MAX_NUM entries.
				generateIcon();
			}

			// アイコン配置の計算
			arrangeIcon();
		}


		/// <summary>
		/// インスタンス生成
		/// </summary>
		private void generateIcon()
		{
			m_icon_list = new GameObject[ICON_MAX_NUM];

			for (int i = 0; i < ICON_MAX_NUM; i++)
			{
				m_icon_list[i] = Instantiate(m_icon_prefab);
				// Passing false keeps the prefab's local layout under this object instead of
				// preserving its world position.
				m_icon_list[i].GetComponent<RectTransform>().SetParent(gameObject.transform, false);
                m_icon_list[i].GetComponent<MenuExchangeCoinIcon>().UpdateFocusIcon(false, false, false);
			}
		}


		/// <summary>
		/// アイコンの配置を計算
		/// </summary>
		private void arrangeIcon()
		{
			for (int i = 0; i < ICON_MAX_NUM; i++)
			{
				m_icon_list[i].GetComponent<RectTransform>().localPosition = m_icon_pos[i];
			}
		}


		/// <summary>
		/// 指定した時間と末速度からステップ数を算出
		/// </summary>
		/// <returns>The step number.</returns>
		/// <param name="time">Time.</param>
		/// <param name="v_max">V max.</param>
		/// <param name="v_min">V min.</param>
		private int getStepNum(float time, float v_max, float v_min=0)
		{
			// Steps covered while speed changes linearly: the trapezoid area (v_max + v_min) / 2 *
			// time, rounded by adding 0.5 before truncating. Example: time 2, v_max 10, v_min 2.5
			// gives 7.5 + 5 + 0.5 = 13 (exactly 12.5).
			return (int)((v_max - v_min) * time * 0.5f + v_min * time + 0.5f);
		}


		/// <summary>
		/// ルーレット開始
		/// </summary>
		/// <returns>The roulette.</returns>
		private IEnumerator startRoulette(UnityAction complete)
		{
			// 現在位置を0番目にセット
			m_now_pos = 0;

			// 加速時のステップ速度
			float v_0_min = v_0 * 0.25f;

			// 加速ステップ数
			int step_0 = getStepNum(t_0, v_0, v_0_min);
			// 減速ステップ数(中間)

			int step_1 = getStepNum(t_2, v_0, v_1);
			// 定速ステップ数
			int step_2 = (int)(t_3 * v_1 + 0.5f);
			// 減速ステップ数(停止)
			int step_3 = getStepNum(t_4, v_1);
			// 総ステップ数
			int step_num = 0;
			// The four eased phases have fixed lengths; only the v_0 run after acceleration is
			// sized so the total lands on the target.
			int sum = step_0 + step_1 + step_2 + step_3;

			// 減速ルーレット開始位置から静止位置を算出
			int sub = m_target_index - sum % ICON_MAX_NUM;

			// 静止位置が現位置より大きい場合
			if (sub > 0)
			{
				step_num = sub;
			}
			// 静止位置が現位置より小さい場合
			else
			{
				// step_num is always 1..12, because a sub of 0 takes a full extra lap rather than
				// none. Example: sum 30 and target 5 give 30 % 12 = 6, sub -1, step_num 11 and a
				// total of 41; 41 % 12 = 5, so starting from position 0 the last step lands on
				// icon 5.
				step_num = ICON_MAX_NUM + sub;
			}

			// 実行ステップ数
			m_total_setp_num = sum + step_num;

			// 加速
			yield return StartCoroutine(acceleration(t_0, v_0, v_0_min, step_0));

			// ルーレット
			yield return StartCoroutine(constant(v_0, step_num));

			// 減速(中間)
			yield return StartCoroutine(deceleration(t_2, v_0, v_1, step_1));

			// 定速
			yield return StartCoroutine(constant(v_1, step_2));

			// 減速
			yield return StartCoroutine(deceleration(t_4, v_1, 0, step_3));

			// 停止
			m_is_started = false;

			// The flag is cleared before complete() runs, so the callback can start another spin.
			complete();
        }


		/// <summary>
		/// 加速
		/// </summary>
		/// <returns>The acceleration.</returns>
		/// <param name="time">Time.</param>
		/// <param name="v_max">V max.</param>
		/// <param name="v_min">V min.</param>
		/// <param name="step_num">Step number.</param>
		private IEnumerator acceleration(float time, float v_max, float v_min, int step_num)
		{
			// ステップがなければ処理終了
			if (step_num <= 0) yield break;

			float total_time = 0;

			// 加速速度
			float v = v_min;

			// Speeds are in steps per second, so each step waits 1 / v seconds (v 4 waits 0.25 s).
			// v rises linearly with elapsed time from v_min toward v_max, and the loop ends by
			// step count, not by time.
			while (true)
			{
				// ステップ移動
				stepPos();

				// 移動時間
				float step_time = 1.0f / v;

                // The highlight moves before the wait, so it jumps at once and then holds for the
                // step's duration.
                yield return new WaitForSeconds(step_time);

				total_time += step_time;

				// 速度を計算
				v = total_time * (v_max - v_min) / time + v_min;

				step_num--;

				if (step_num <= 0)
					break;
			}
		}


		/// <summary>
		/// 定速
		/// </summary>
		/// <returns>The constant.</returns>
		/// <param name="v_max">V max.</param>
		/// <param name="step_num">Step number.</param>
		private IEnumerator constant(float v_max, float step_num)
		{
			// ステップがなければ処理終了
			if (step_num <= 0) yield break;

			// ステップ速度
			float step_time = 1.0f / v_max;

			// Steps until the count runs out; a zero count returns without stepping.
			while (true)
			{
				// ステップ移動
				stepPos();

                yield return new WaitForSeconds(step_time);

				step_num--;

				if (step_num <= 0) break;
			}
		}


		/// <summary>
		/// 減速
		/// </summary>
		/// <returns>The deceleration.</returns>
        /// <param name="time">Time.</param>
        /// <param name="v_max">V max.</param>
        /// <param name="v_min">V min.</param>
        /// <param name="step_num">Step number.</param>
		private IEnumerator deceleration(float time, float v_max, float v_min, int step_num)
		{
			// ステップがなければ処理終了
			if (step_num <= 0) yield break;

			float total_time = 0;

			// 減速速度
			float v = v_max;

			// Mirrors acceleration: v starts at v_max and falls linearly with elapsed time,
			// reaching v_min when total_time equals time.
			while (true)
			{
				// ステップ移動
				stepPos();

				// 移動時間
				float step_time = 1.0f / v;

                yield return new WaitForSeconds(step_time);

				total_time += step_time;

				// 速度を計算
				v = (time - total_time) * (v_max - v_min) / time + v_min;

				step_num--;

				if (step_num <= 0)
					break;
			}
		}


		/// <summary>
		/// ステップ移動
		/// </summary>
		private void stepPos()
		{
			// 全てのアイコンの強調を解除する
			initIconColor();
			m_now_pos++;

			// Advances one icon, wrapping from 11 back to 0.
			if (m_now_pos >= ICON_MAX_NUM)
			{
				m_now_pos = 0;
			}

			m_total_setp_num--;

			// The count reaches 0 on the last step of the final phase. That step plays the stop
			// sound and sets the second focus flag; every earlier step plays the tick sound.
			if (m_total_setp_num == 0)
			{
				AudioManager.PlaySECommon("MENU_MIRACLE_COUNT_STOP");
                m_icon_list[m_now_pos].GetComponent<MenuExchangeCoinIcon>().UpdateFocusIcon(true, true, true);

            }
			else
			{
				// 移動の効果音
				AudioManager.PlaySECommon("MENU_MIRACLE_COUNT_LEEL");

				// 現在の位置を強調にする
                m_icon_list[m_now_pos].GetComponent<MenuExchangeCoinIcon>().UpdateFocusIcon(true, false, true);
			}
		}


        /// <summary>
        /// 全てのアイコンの強調を解除する
        /// </summary>
        private void initIconColor(int pos = -1)
        {
            // Removes the focus from every icon. A pos in 0..11 then refocuses that one icon,
            // while the default -1 leaves all of them unfocused, as stepPos needs before moving
            // the focus.
            for (int i = 0; i < ICON_MAX_NUM; i++)
            {
                m_icon_list[i].GetComponent<MenuExchangeCoinIcon>().UpdateFocusIcon(false, false, true);
            }

            if (pos >= 0 && pos < ICON_MAX_NUM)
            {
				m_icon_list[pos].GetComponent<MenuExchangeCoinIcon>().UpdateFocusIcon(true, false, true);
            }
        }
    }
}
