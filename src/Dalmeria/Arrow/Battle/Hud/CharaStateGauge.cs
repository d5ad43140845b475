/*
 * Draws a gauge that eases a displayed value toward a target value. Callers set MaxValue and
 * Value. Update moves DisplayValue toward Value each frame, either stepping at a rate tied to
 * MaxValue and GaugeSpeed or jumping straight to it. UpdateView draws DisplayValue either as an
 * Image fill amount or as a width scaled from the width captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle.Hud
{
    public class CharaStateGauge : MonoBehaviour
    {
        protected const float GAUGE_SPEED = 3.3f;

        #region protected fields
        public Image frame_image;

        protected Image m_image;
        protected float m_value;
        protected float m_gauge_width;

        protected bool m_add_act_smooth;

        protected float m_max_value = 100;
        /// <summary>
        /// Starts at -1, below any valid Value, so the first Update brings the display up to the
        /// current value.
        /// </summary>
        protected float m_display_value = -1;

        [SerializeField]
        protected float    m_gauge_speed = GAUGE_SPEED;

        protected bool     m_dec_act_smooth = true;
        #endregion

        #region properties
        public float MaxValue
        {
            set
            {
                m_max_value = value;

                // Kept at 1 or more so UpdateView never divides by zero.
                if (m_max_value < 1f)
                {
                    m_max_value = 1f;
                }

                UpdateView();
            }
            get { return m_max_value; }
        }

        public float Value
        {
            set
            {
                // Clamped against the current MaxValue, so set MaxValue before Value; setting
                // Value does not redraw, and Update does that instead.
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
            get { return m_value; }
        }

        public float DisplayValue
        {
            set
            {
                m_display_value = value;
                
                // Without smooth increase the display may not sit below Value, so rises snap;
                // without smooth decrease it may not sit above Value, so drops snap.
                float min = (AddActSmooth) ? 0 : Value;
                float max = (DecActSmooth) ? MaxValue : Value;
                
                if (m_display_value < min)
                {
                    m_display_value = min;
                }
                else if (m_display_value > max)
                {
                    m_display_value = max;
                }
                
                UpdateView();
            }

            get { return m_display_value; }
        }

        public bool AddActSmooth
        {
            set { m_add_act_smooth = value; }
            get { return m_add_act_smooth; }
        }

        public bool DecActSmooth
        {
            set { m_dec_act_smooth = value; }
            get { return m_dec_act_smooth; }
        }

        public float GaugeSpeed
        {
            set { m_gauge_speed = value; }
            get { return m_gauge_speed; }
        }
        #endregion

        protected void Start()
        {
            m_image = GetComponent<Image>();
            if (m_image != null)
            {
                m_gauge_width = m_image.rectTransform.sizeDelta.x;
            }
            UpdateView();
        }

        protected void Update()
        {
            // ゲージに補間アクション入れるよ
            if (DisplayValue < Value)
            {
                if (m_add_act_smooth)
                {
                    // Steps by MaxValue × GaugeSpeed per second without overshooting. With
                    // MaxValue 100 and the default speed of 3.3 that is 330 per second, so an
                    // empty gauge fills in about 0.3 s.
                    DisplayValue = Mathf.Min(DisplayValue + MaxValue * GaugeSpeed * Time.deltaTime, Value);
                }
                else
                {
                    DisplayValue = Value;
                }
                UpdateView();
            }
            else if (DisplayValue > Value)
            {
                if (m_dec_act_smooth)
                {
                    DisplayValue = Mathf.Max(DisplayValue - MaxValue * GaugeSpeed * Time.deltaTime, Value);
                }
                else
                {
                    DisplayValue = Value;
                }
                UpdateView();
            }
        }

        protected virtual void UpdateView()
        {
            // m_image is found in Start, so calls made before then draw nothing.
            if (m_image == null) return;

            if (m_image.type == Image.Type.Filled)
            {
                m_image.fillAmount = DisplayValue / MaxValue;
            }
            else
            {
                Vector2 cur = m_image.rectTransform.sizeDelta;
                cur.x = m_gauge_width * DisplayValue / MaxValue;
                m_image.rectTransform.sizeDelta = cur;
            }
        }
    }
}
