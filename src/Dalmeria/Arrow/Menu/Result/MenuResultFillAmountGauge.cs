/*
 * Drives a UI Image's fillAmount from two values. Value is the target, clamped to 0 through
 * MaxValue. DisplayValue is what is drawn, and Update moves it toward Value each frame, either
 * smoothly or at once depending on the add and decrease flags.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Result
{
	//	ゲージクラス
	public class MenuResultFillAmountGauge : MonoBehaviour
	{
		/// <summary>
		/// At 3.3, a smooth change across the whole gauge takes about 1/3.3, or roughly 0.3
		/// seconds.
		/// </summary>
		protected const float GAUGE_SPEED = 3.3f;
		
		public UnityEngine.UI.Image gauge_image;
		
		protected float m_value;
		protected bool m_add_act_smooth    = false;
		protected float m_max_value        = 100;
		/// <summary>
		/// -1 until first set, so the display starts below any valid Value.
		/// </summary>
		protected float m_display_value    = -1;
		[SerializeField] protected float m_gauge_speed = GAUGE_SPEED;
		protected bool m_dec_act_smooth    = true;
		
		
		public float MaxValue
		{
			get
			{
				return m_max_value;
			}

			set
			{
				m_max_value = value;

				// MaxValue is kept at 1 or more, so the division in UpdateView never divides by
				// zero.
				if (m_max_value < 1)
				{
					m_max_value = 1;
				}

				UpdateView();
			}
		}

		public float Value
		{
			get
			{
				return m_value;
			}

			set
			{
				// Setting Value does not redraw. The change shows once Update moves DisplayValue.
				m_value = value;

				if (m_value > MaxValue)
				{
					m_value = MaxValue;
				}
				else if (m_value < 0)
				{
					m_value = 0;
				}
			}
		}

		// 加算・減算の反映が遅延している時の表示として使用する値。
		//	下限は加算演出ありなら0、なしならValue。上限は減算演出ありならMaxValue、なしならValueとなる。
		public float DisplayValue
		{
			get
			{
				return m_display_value;
			}

			set
			{
				m_display_value = value;
				
				float limit_min;

				if( m_add_act_smooth )
				{
					limit_min = 0;
				}
				else
				{
					limit_min = Value;
				}
				
				float limit_max;
				if( m_dec_act_smooth )
				{
					limit_max = MaxValue;
				}
				else
				{
					limit_max = Value;
				}
				
				if (m_display_value < limit_min)
				{
					m_display_value = limit_min;
				}
				else if (m_display_value > limit_max)
				{
					m_display_value = limit_max;
				}
				
				UpdateView();
			}
		}

		// ゲージ用増加・減少演出を滑らかにするかどうか
		public bool AddActSmooth
		{
			get
			{
				return m_add_act_smooth;
			}
			
			set
			{
				m_add_act_smooth = value;
			}
		}
		
		public bool DecActSmooth
		{
			get
			{
				return m_dec_act_smooth;
			}
			
			set
			{
				m_dec_act_smooth = value;
			}
		}
		
		public float GaugeSpeed
		{
			get
			{
				return m_gauge_speed;
			}
			set
			{
				m_gauge_speed = value;
			}
		}
		
		
		protected void Start ()
		{
			if(gauge_image == null){
				gauge_image = this.GetComponent<UnityEngine.UI.Image>();
			}
			if (gauge_image == null)
			{
				return;
			}
			
			UpdateView();
		}
		
		protected void Update ()
		{
			if (DisplayValue < Value )
			{
				if( m_add_act_smooth )
				{
					// For example, with MaxValue 100, speed 3.3 and a 0.02 s frame, the display
					// climbs 6.6 per frame, never past Value.
					DisplayValue = Mathf.Min(
						DisplayValue + MaxValue * GaugeSpeed * Time.deltaTime,
						Value
						);
				}
				else
				{
					// 徐々に増やす必要がないので、即時数値を反映する
					DisplayValue = Value;
				}
				UpdateView();
			}
			else if (DisplayValue > Value)
			{
				if( m_dec_act_smooth )
				{
					DisplayValue = Mathf.Max(
						DisplayValue - MaxValue * GaugeSpeed * Time.deltaTime,
						Value
						);
				}
				else
				{
					// 徐々に減らす必要がないので、即時数値を反映する
					DisplayValue = Value;
				}
				UpdateView();
			}
		}
		
		// スクリーンを更新
		protected virtual void UpdateView ()
		{
			if (gauge_image == null){
				return;
			}
			// With MaxValue 200 and DisplayValue 50, the fill is 0.25.
			gauge_image.fillAmount = Mathf.Clamp( DisplayValue/MaxValue , 0.0f , 1.0f );
		}
	}
}
