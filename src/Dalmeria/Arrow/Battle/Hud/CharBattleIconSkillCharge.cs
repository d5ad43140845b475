/*
 * Shows a charge level as the fill of m_value_image, mapping Now between Min and Max to a fill
 * from 0 to 1 and redrawing on every property set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle.Hud
{
	public class CharBattleIconSkillCharge : MonoBehaviour
	{
        [SerializeField]
        private  Image m_value_image;

        public float Max
        {
            get { return this.m_max; }
            set { this.m_max = value; updateView(); }
        }

        public float Min
        {
            get { return this.m_min; }
            set { this.m_min = value; updateView(); }
        }

        public float Now
        {
            get { return this.m_now; }
            set { this.m_now = value; updateView(); }
        }

        private float m_min;
        private float m_now;
        private float m_max = 1.0f;

        private void updateView()
        {
            // Defaults to full when Max and Min are equal, which avoids division by zero. For
            // example, Min 0, Max 4 and Now 1 give 0.25, while Now 5 gives 1.25, clamped to 1.
            float value = 1.0f;
            float width = this.Max - this.Min;
            float now = this.Now - this.Min;
            if (Mathf.Abs(width) > float.Epsilon)
            {
                value = now / width;
            }

            value = (value < 0) ? 0.0f : value;
            value = (value > 1.0f) ? 1.0f : value;

            this.m_value_image.fillAmount = value;
        }
	}
}
