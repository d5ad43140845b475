/*
 * Drives the skip-ticket panel: it works out how many runs can be skipped at once, shows that
 * count and the tickets held, and carries out a skip. The available count starts from the shared
 * ticket total. In elite mode it is limited by the remaining chances, then capped by MaxTicketNum
 * and cut to one below MeetPremiumRank. A skip is checked for chances, stamina and tickets in that
 * order and opens the raid result window; only when that window finishes are the tickets deducted
 * and OnFinished raised with SKIP. UpdateParam records the stamina baseline that Update watches,
 * so a rise in stamina recomputes the panel.
 */
using UnityEngine;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Stamina;
using Dalmeria.Arrow.Menu.Result;
using Dalmeria.Arrow.Menu.Home;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
    public class MenuQuestInfoSkipTicket : MonoBehaviour
    {
        /// <summary>
        /// Inspector values; the defaults are an upper limit of 10 skips per action and the premium
        /// rank below which only single skips are allowed.
        /// </summary>
        [SerializeField] private int MaxTicketNum = 10;
        [SerializeField] private int MeetPremiumRank = 4;

        [SerializeField] private UnityEngine.UI.Text m_ticket_title_text = null;
        [SerializeField] private UnityEngine.UI.Text m_max_skip_text = null;

        [SerializeField] private GameObject m_one_skip_button = null;
        [SerializeField] private GameObject m_max_skip_button = null;

        [SerializeField] private UnityEngine.UI.Text m_ticket_num_text = null;

        /// <summary>
        /// Computed by updateAvailableTicketNum and used both as the max-skip count and as the
        /// count for the parameterless OnSkipButton.
        /// </summary>
        private int m_available_ticket_num = 0;
        private int m_used_ticket_num = 0;
        /// <summary>
        /// Stamina seen at the last UpdateParam; Update recomputes whenever the current stamina is
        /// above it.
        /// </summary>
        private int m_before_user_stamina = 0;

        private int m_stage_stamina = 0;

        [System.Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType> { }
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();

        public OnFinishedEvent OnFinished
        {
            get{ return m_on_finished; }
            set{ m_on_finished = value; }
        }

        public enum ResultType
        {
            SKIP,
            NUM,
        }

        /// <summary>
        /// Set just before the result window opens, so OnFinished listeners can read how many
        /// tickets the skip used.
        /// </summary>
        public int UsedTicketNum
        {
            get { return m_used_ticket_num; }
            private set { m_used_ticket_num = value; }
        }

        public int NowChanceNum
        {
            get
            {
                GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
                return qi.NowStageData.chance.num;
            }
            set
            {
                GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
                qi.NowStageData.chance.num = value;
            }
        }

        private int UserStamina
        {
            get
            {
                return GameParameter.GetInstance().UserInfo.Stamina;
            }
        }
        /// <summary>
        /// Stamina cost of one run, set from outside; validateStaminaNum multiplies it by the skip
        /// count.
        /// </summary>
        public int StageStamina
        {
            private get { return m_stage_stamina; }
            set { m_stage_stamina = value; }
        }

        /// <summary>
        /// Reads and writes the shared ticket total in QuestInfo, so the deduction after a skip is
        /// visible to every reader of that state.
        /// </summary>
        private int SkipTicketNum
        {
            get
            {
                GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
                return qi.SkipTicketNum;
            }
            set
            {
                GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
                qi.SkipTicketNum = value;
            }
        }


        /// <summary>
        /// The baseline is not moved here, so once stamina exceeds it the panel is recomputed every
        /// frame until UpdateParam runs again.
        /// </summary>
        public void Update()
        {
            GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;

            if( qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_NORMAL || qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_ELITE )
            {
                if (this.UserStamina > this.m_before_user_stamina)
                {
                    this.m_available_ticket_num = this.SkipTicketNum;
                    updateAvailableTicketNum();
                    updateSkipButton();
                }
            } 

        }

        /// <summary>
        /// Must be called before relying on Update, because it sets the stamina baseline.
        /// </summary>
        public void UpdateParam()
        {
            this.initParam();
            this.updateAvailableTicketNum();
            this.updateSkipButton();
        }

        /// <summary>
        /// The checks run in order, and the first failure stops the skip. Tickets are deducted and
        /// OnFinished is raised only from the result window's own OnFinished callback.
        /// </summary>
        public void OnSkipButton(int skip_num)
        {
            if (!validateChanceNum())
            {
                return;
            }  
            if (!validateStaminaNum(skip_num))
            {
                return;
            }
            if (!validateTicketNum())
            {
                return;
            }

            this.UsedTicketNum = skip_num;
            Dalmeria.Arrow.Utility.Audio.AudioManager.PlaySECommon("MENU_QUEST_SKIP");

            var result = MenuResultRaidWindow.Instantiate(skip_num);
            result.OnFinished.AddListener(() =>
            {
                this.SkipTicketNum -= skip_num;
                this.OnFinished.Invoke(MenuQuestInfoSkipTicket.ResultType.SKIP);
            });
        }

        /// <summary>
        /// Skips with the full available count, as the max-skip button does.
        /// </summary>
        public void OnSkipButton()
        {
            if (!validateStaminaNum(this.m_available_ticket_num))
            {
                return;
            }
            OnSkipButton(this.m_available_ticket_num);
        }

        /// <summary>
        /// Shows the panel with both skip buttons disabled; MenuQuestInfoObjects uses this for
        /// stages not cleared with three stars.
        /// </summary>
        public void SetUnclearState()
        {
            base.gameObject.SetActive(true);
            this.m_one_skip_button.GetComponent<UnityEngine.UI.Button>().interactable = false;
            this.m_max_skip_button.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }

        /// <summary>
        /// Example: 25 tickets in elite mode with 3 chances gives 3; 25 tickets in normal mode are
        /// capped to 10. Any positive result becomes 1 when VipLevel is below MeetPremiumRank. Zero
        /// tickets stay zero, since the rank rule applies only to positive counts.
        /// </summary>
        private void updateAvailableTicketNum()
        {
            GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;

            this.m_available_ticket_num = qi.SkipTicketNum;

            if (qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_ELITE)
            {
                if (this.NowChanceNum < qi.SkipTicketNum)
                {
                    this.m_available_ticket_num = this.NowChanceNum;
                }
            }

            if (m_available_ticket_num > MaxTicketNum)
            {
                this.m_available_ticket_num = MaxTicketNum;
            }

            if (m_available_ticket_num > 0)
            {
                int premium_rank = GameParameter.GetInstance().UserInfo.VipLevel;

                if (premium_rank < this.MeetPremiumRank)
                {
                    this.m_available_ticket_num = 1;
                }
            }
        }

        private void updateSkipButton()
        {
            this.m_ticket_title_text.text = LocalizeTable.GetText("MAP_TICKET");
            this.m_max_skip_text.text = m_available_ticket_num.ToString();

            this.m_ticket_num_text.text = SkipTicketNum.ToString();

            this.m_max_skip_button.gameObject.SetActive(true);
            this.m_one_skip_button.gameObject.SetActive(true);

            // With one or no skip available only the max button remains, and it is disabled when
            // the count is zero.
            if (m_available_ticket_num <= 1)
            {
                this.m_one_skip_button.gameObject.SetActive(false);
            }

            this.m_max_skip_button.GetComponent<UnityEngine.UI.Button>().interactable = (m_available_ticket_num > 0);
        }

        private void initParam()
        {
            this.m_before_user_stamina = this.UserStamina;
        }

        private bool validateStaminaNum(int skip_num = 1)
        {
            // Example: a stage cost of 10 and 3 skips need 30 stamina. When stamina is short, a
            // Yes/No box is shown and false is returned at once; choosing Yes opens the stamina
            // window, but the skip itself is not retried.
            if (UserStamina < StageStamina * skip_num)
            {
                var message_box = MessageBox.Instantiate(
                    new MessageBox.Arg(LocalizeTable.GetText("QUEST_INFO_NO_STAMINA_NOTICE"))
                    .SetFrameType("BasicYesNo")
                    .SetCancelable(false)
                );
                message_box.OnFinished.AddListener((MessageBox.ResultType x) =>
                {
                    if (x == MessageBox.ResultType.YES)
                    {
                        MenuStaminaWindow.Instantiate(() => { });
                    }

                });

                return false;
            }

            return true;
        }

        /// <summary>
        /// Only elite mode limits skips by chances; with none left, a toast is shown.
        /// </summary>
        private bool validateChanceNum()
        {
            if (GameParameter.GetInstance().QuestInfo.PlayMode != (int)GameConstParameter.GameModeType.QUEST_ELITE)
            {
                return true;
            }

            if (this.NowChanceNum <= 0)
            {
                var message = LocalizeTable.GetText("QUEST_INFO_NO_CHANCE_NOTICE");
                Dalmeria.Arrow.Utility.UI.Toast.Instantiate(new Dalmeria.Arrow.Utility.UI.Toast.Arg(message));           

                return false;
            }
            return true;
        }

        private bool validateTicketNum()
        {
            // Returns false without a notice when the available count is zero; this is checked
            // before the ticket total, which shows an OK message box when it is zero.
            if (this.m_available_ticket_num == 0)
            {              
                return false;
            }

            if (this.SkipTicketNum == 0)
            {
                var message_box = MessageBox.Instantiate(
                    new MessageBox.Arg(LocalizeTable.GetText("QUEST_INFO_NO_TICKET_NOTICE")).SetFrameType("BasicOk").SetCancelable(false)
                );

                return false;
            }

            return true;
        }
    }
}
