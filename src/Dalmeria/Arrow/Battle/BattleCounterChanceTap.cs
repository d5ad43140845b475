/*
 * Runs a timed tap challenge made of spawned stars, a countdown and a text showing the remaining
 * time. Start spawns one hidden star for each child of m_star_pos_root, at a randomly shifted
 * position. StartTap sets the time and can start the star delay and the countdown; after the 0.5
 * delay, updateStar shows the first m_star_num stars. Callers poll IsTaped, IsTapSuccess and
 * IsEnd. After EndTap, Update freezes the timer and stars and hides the object once every star
 * reports IsDispEnd.
 */
namespace Dalmeria.Arrow.Battle
{
    using Dalmeria.Arrow.Utility.Audio;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class BattleCounterChanceTap : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_star_obj;
        [SerializeField]
        private GameObject m_star_pos_root;
        [SerializeField]
        private GameObject m_timer_obj;
        [SerializeField]
        private GameObject m_title_obj;
        [SerializeField]
        private Text m_text_timer;
        /// <summary>
        /// The countdown runs only while this is true and time remains.
        /// </summary>
        private bool m_timer_enable;
        /// <summary>
        /// Remaining time. IsEnd is true at zero or below, so it is also true before StartTap sets
        /// a time.
        /// </summary>
        private float m_timer;
        private BattleCounterChanceTapStar[] m_tap_stars;
        /// <summary>
        /// How many stars, counted from index 0, setActiveStar shows or hides.
        /// </summary>
        private int m_star_num;
        private float m_star_timer;
        /// <summary>
        /// Becomes true after the first display delay; from then on, SetStarNum and SetStarMax show
        /// a new count at once.
        /// </summary>
        private bool m_star_disp;
        /// <summary>
        /// Set by EndTap and never cleared here.
        /// </summary>
        private bool m_end_tap;
        /// <summary>
        /// Stays NONE until StartStar; IsTaped and IsTapSuccess return false while it is NONE.
        /// </summary>
        private StarState m_star_state = StarState.NONE;
        private const float STAR_DISP_WAIT = 0.5f;

        public void EndTap()
        {
            this.m_end_tap = true;
        }

        public int GetStarMax() => 
            this.m_tap_stars.Length;

        public float GetRestTime() => 
            this.m_timer;

        public bool IsEnd()
        {
            if (this.m_timer <= 0f)
            {
                return true;
            }
            return false;
        }

        public bool IsTaped()
        {
            // Checks every spawned star, not only the first m_star_num.
            if (this.m_star_state != StarState.NONE)
            {
                for (int i = 0; i < this.m_tap_stars.Length; i++)
                {
                    if (this.m_tap_stars[i].IsTapped())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool IsTapSuccess()
        {
            // Requires every spawned star to report tapped, not only the first m_star_num.
            if (this.m_star_state != StarState.NONE)
            {
                for (int i = 0; i < this.m_tap_stars.Length; i++)
                {
                    if (!this.m_tap_stars[i].IsTapped())
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        private void setActiveStar(bool enable)
        {
            // Acts only on the first m_star_num stars; enabling calls StartStar on each and plays
            // the generate sound once.
            if (enable)
            {
                for (int i = 0; i < this.m_star_num; i++)
                {
                    this.m_tap_stars[i].StartStar();
                }
                AudioManager.PlayBank("CMN_SE", "CMN_COUNTER_POINT_GENERATE", 0f);
            }
            else
            {
                for (int j = 0; j < this.m_star_num; j++)
                {
                    this.m_tap_stars[j].gameObject.SetActive(false);
                }
            }
        }

        private void setTimeText()
        {
            // Shown with three decimals, so 1.5 appears as 1.500.
            this.m_text_timer.text = this.m_timer.ToString("0.000");
        }

        public void SetRestTime(float time)
        {
            // The text updates at once even while the countdown is stopped.
            this.m_timer = time;
            this.setTimeText();
        }

        public void SetStarMax()
        {
            this.m_star_num = this.m_tap_stars.Length;
            // If stars are already displayed, the added ones start right away; otherwise they
            // appear when the delay ends.
            if (this.m_star_disp)
            {
                this.setActiveStar(true);
            }
        }

        public void SetStarNum(int star_num)
        {
            // The count is clamped to the star count only once the stars exist; before Start, a
            // larger value is kept until Start clamps it.
            if ((this.m_tap_stars != null) && (star_num > this.m_tap_stars.Length))
            {
                star_num = this.m_tap_stars.Length;
            }
            this.m_star_num = star_num;
            // Once stars are displayed, a changed count is started immediately.
            if (this.m_star_disp)
            {
                this.setActiveStar(true);
            }
        }

        private void Start()
        {
            // Unity calls Start before the first Update after the object becomes active, which
            // first happens in StartTap; m_tap_stars is null until then.
            this.m_tap_stars = new BattleCounterChanceTapStar[this.m_star_pos_root.transform.childCount];
            // Each axis gets GetEffectRandomRange(0, 2 * num + 1) - num added, so with num 10 an
            // axis gets GetEffectRandomRange(0, 21) - 10.
            int num = BattleSystemManager.CounterChanceBossStarPosRand;
            for (int i = 0; i < this.m_star_pos_root.transform.childCount; i++)
            {
                Transform child = this.m_star_pos_root.transform.GetChild(i);
                Vector3 localPosition = child.GetComponent<RectTransform>().localPosition;
                GameObject obj2 = (GameObject) UnityEngine.Object.Instantiate(this.m_star_obj);
                obj2.name = "Star" + (i + 1);
                // The anchor child moves to x and y zero, keeping its z, and its original x and y
                // go to the star through SetPos, shifted by the random amount.
                child.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, localPosition.z);
                obj2.transform.SetParent(child, false);
                this.m_tap_stars[i] = obj2.GetComponent<BattleCounterChanceTapStar>();
                this.m_tap_stars[i].SetPos(new Vector3((localPosition.x + BattleSystemManager.GetEffectRandomRange(0, (num * 2) + 1)) - num, (localPosition.y + BattleSystemManager.GetEffectRandomRange(0, (num * 2) + 1)) - num, localPosition.z));
                obj2.SetActive(false);
            }
            // A count not set before Start, or above the star count, means all stars.
            if ((this.m_star_num <= 0) || (this.m_star_num > this.m_tap_stars.Length))
            {
                this.m_star_num = this.m_tap_stars.Length;
            }
        }

        public void StartStar()
        {
            this.m_star_timer = 0.5f;
            this.m_star_state = StarState.DISP_WAIT;
        }

        public void StartTap(float time, bool timer_enable = true, bool star_enable = true)
        {
            this.m_timer = time;
            // Activating the object lets Start and Update run.
            base.gameObject.SetActive(true);
            if (star_enable)
            {
                this.StartStar();
            }
            if (timer_enable)
            {
                this.StartTimer();
            }
        }

        public void StartTimer()
        {
            // Shows the timer and title objects and writes the current time before the countdown
            // begins.
            this.m_timer_obj.SetActive(true);
            this.m_title_obj.SetActive(true);
            this.m_timer_enable = true;
            this.setTimeText();
        }

        public void StopTimer()
        {
            // Freezes m_timer but leaves the timer display visible, so IsEnd keeps its current
            // answer.
            this.m_timer_enable = false;
        }

        private void Update()
        {
            if (!this.m_end_tap)
            {
                this.updateTimer();
                this.updateStar();
            }
            else
            {
                // After EndTap the timer and stars stop updating, and the object hides only when
                // every star's IsDispEnd is true.
                for (int i = 0; i < this.m_tap_stars.Length; i++)
                {
                    if (!this.m_tap_stars[i].IsDispEnd())
                    {
                        return;
                    }
                }
                base.gameObject.SetActive(false);
            }
        }

        private void updateStar()
        {
            switch (this.m_star_state)
            {
                // Only DISP_WAIT does any work: when the delay ends the stars are shown once and
                // the state becomes DISP.
                case StarState.DISP_WAIT:
                    this.m_star_timer -= BattleObjectManager.DeltaTime;
                    if (this.m_star_timer <= 0f)
                    {
                        this.m_star_disp = true;
                        this.setActiveStar(true);
                        this.m_star_timer = 0f;
                        this.m_star_state = StarState.DISP;
                    }
                    break;
            }
        }

        private void updateTimer()
        {
            if (this.m_timer_enable && (this.m_timer > 0f))
            {
                this.m_timer -= BattleObjectManager.DeltaTime;
                // Clamps to 0, so 0.01 left with a DeltaTime of 0.016 gives 0 and the text never
                // shows a negative value.
                if (this.m_timer < 0f)
                {
                    this.m_timer = 0f;
                }
                this.setTimeText();
            }
        }

        private enum StarState
        {
            DISP_WAIT,
            DISP,
            NONE
        }
    }
}
