/*
 * A popup where the player picks a coin reward or an exp reward. Instantiate loads and parents it,
 * and SetStatus fills in the two amounts. OnGetCoin and OnGetExp act only after OnOpenEnd; each
 * records its choice and starts the exit animation. Starting the exit also clears the display
 * flag, so only the first press counts. OnCloseEnd reports the choice through OnFinished and
 * destroys the popup.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Dig
{
    public class MenuDigStrikeReward : MonoBehaviour
    {
        [Serializable]
        public class Arg
        {
            [SerializeField]
            RectTransform m_parent;

            public RectTransform Parent
            {
                get { return m_parent; }
                private set { m_parent = value; }
            }

            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();
            public OnFinishedEvent OnFinished
            {
                get { return m_on_finished; }
                set { m_on_finished = value; }
            }
        }

        [Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType>
        {
        }

        /// <summary>
        /// Stays CANCEL if the popup closes without either button being pressed.
        /// </summary>
        ResultType m_result = ResultType.CANCEL;
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();

        [SerializeField]
        Animator m_animator;

        [SerializeField]
        Text m_reward_coin;
        [SerializeField]
        Text m_reward_exp;

        bool m_text_display = false;


        /// <summary>
        /// The amounts keep the prefab's text until SetStatus is called.
        /// </summary>
        public static MenuDigStrikeReward Instantiate(Transform trans)
        {
            string key = "Menu/Dig/Prefabs/" + "DigStealResult";
            GameObject obj = Instantiate(Resources.Load(key)) as GameObject;
            MenuDigStrikeReward script = obj.GetComponent<MenuDigStrikeReward>();
            obj.GetComponent<RectTransform>().SetParent(trans, false);
            return script;
        }

        public ResultType Result
        {
            get { return m_result; }
            private set { m_result = value; }
        }

        public bool IsTextDisplay
        {
            get { return m_text_display; }
            set { m_text_display = value; }
        }

        public OnFinishedEvent OnFinished
        {
            get { return m_on_finished; }
            set { m_on_finished = value; }
        }

        public void SetStatus(int coin, int exp)
        {
            m_reward_coin.text = coin.ToString();
            m_reward_exp.text = exp.ToString();
        }

        public void OnGetCoin()
        {
            if (IsTextDisplay)
            {
                CommonSE.PlayOK();
                Result = ResultType.COIN;
                startFadeout();
            }
        }

        public void OnGetExp()
        {
            if (IsTextDisplay)
            {
                CommonSE.PlayOK();
                Result = ResultType.EXP;
                startFadeout();
            }
        }

        public void OnOpenEnd()
        {
            IsTextDisplay = true;
        }

        public void OnCloseEnd()
        {
            OnFinished.Invoke(Result);
            Destroy(gameObject);
        }

        private void startFadeout()
        {
            m_animator.SetBool("Exit", true);
            // Clearing the flag blocks the other button during the exit, so each popup takes at
            // most one choice.
            IsTextDisplay = false;
        }

        public enum ResultType
        {
            COIN,
            EXP,
            CANCEL,
        }
    }
}
