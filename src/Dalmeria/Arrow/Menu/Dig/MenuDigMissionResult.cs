/*
 * A reward popup shown after a dig mission. Instantiate loads it, parents it and fills it through
 * SetRewardNum before returning it. It shows the reward and gem counts, adds a campaign multiplier
 * when flag_upevent is set, and turns on one reward icon chosen by etype. OnReward, once the
 * opening has ended, records OK and starts the exit animation, and OnCloseEnd then reports the
 * result and destroys the popup.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Dig
{
    public class MenuDigMissionResult : MonoBehaviour
    {
        public static MenuDigMissionResult Instantiate(Transform trans, int reward, int gem, int etype, bool flag_upevent)
        {
            string key = "Menu/Dig/Prefabs/" + "DigResultReward";
            GameObject obj = Instantiate(Resources.Load(key)) as GameObject;
            MenuDigMissionResult script = obj.GetComponent<MenuDigMissionResult>();
            obj.GetComponent<RectTransform>().SetParent(trans, false);
            // The texts are set before the caller gets the popup back.
            script.SetRewardNum(reward, gem, etype, flag_upevent);
            return script;
        }


        [Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType>
        {
        }
        public OnFinishedEvent OnFinished
        {
            get { return m_on_finished; }
            set { m_on_finished = value; }
        }

        public bool IsTextDisplay
        {
            get { return m_text_display; }
            set { m_text_display = value; }
        }
        public ResultType Result
        {
            get { return m_result; }
            private set { m_result = value; }
        }
        public void OnOpenEnd()
        {
            IsTextDisplay = true;
        }

        public void OnCloseEnd()
        {
            // Result is CANCEL unless OnReward ran first.
            OnFinished.Invoke(Result);
            Destroy(gameObject);
        }

        public void OnReward()
        {
            // Ignored until OnOpenEnd has set the flag.
            if (IsTextDisplay)
            {
                CommonSE.PlayOK();
                Result = ResultType.OK;
                startFadeout();
            }
        }

        private void SetRewardNum(int reward,int gem,int etype, bool flag_upevent)
        {
            GameParameter.UpEventCampaignType ucategory = GameParameter.UpEventCampaignType.MONEY;

            // etype 0 maps to MONEY; every other value maps to ITEM.
            switch(etype)
            {
                case 0:
                    ucategory = GameParameter.UpEventCampaignType.MONEY;
                    break;
                default:
                    ucategory = GameParameter.UpEventCampaignType.ITEM;
                    break;
            }

            m_prize_main.text = reward.ToString();
            m_prize_gem.text = gem.ToString();

            // Campaign rates are looked up only when the flag is true.
            if (flag_upevent == true)
            {
                int campaign_rate = GameParameter.GetInstance().GetCampaignScale(
                                GameParameter.StageIdType.CAVE, ucategory);

                // The suffix is added only above 1; rate 2 with a reward of 500 shows "500 ×2".
                // The number itself is not multiplied.
                if (campaign_rate > 1)
                {
                    m_prize_main.text += " ×" + campaign_rate.ToString();
                }

                // The gem rate is looked up under GEM on its own, whatever etype is.
                campaign_rate = GameParameter.GetInstance().GetCampaignScale(
                                GameParameter.StageIdType.CAVE, GameParameter.UpEventCampaignType.GEM);

                if (campaign_rate > 1)
                {
                    m_prize_gem.text += " ×" + campaign_rate.ToString();
                }
            }

            // etype also indexes m_prize_image, so it must be within the array's range.
            m_prize_image[etype].SetActive(true);

        }


        #region Editorにシリアライズするのでprivateのまま
        [SerializeField]
        ResultType m_result = ResultType.CANCEL;
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();

        [SerializeField]
        Animator m_animator;
        bool m_text_display = false;

        [SerializeField]
        Text m_title_text;
        [SerializeField]
        Text m_result_text;
        [SerializeField]
        Text m_prize_main;
        [SerializeField]
        GameObject[] m_prize_image;
        [SerializeField]
        Text m_prize_gem;


        #endregion


        void startFadeout()
        {
            m_animator.SetBool("Exit", true);
        }

        public enum ResultType
        {
            OK,
            CANCEL,
        }

    }
}
