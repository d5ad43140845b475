/*
 * Shows the details of one challenge stage in a window and moves on to team setup or back. The
 * static Instantiate loads the prefab, attaches it under the resident UI's "Middle" area, stores
 * the stage id and fills the boss name, boss icon, description and bonus item icons from the
 * stage's portal data. OnNext checks the player's stamina against the stage cost. If it is too
 * low, a yes/no box offers the stamina window; otherwise the quest id is recorded and the
 * challenge teaming menu opens. OnReturn signals RETURN to the OnFinished listeners.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.UI;

using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Menu.Common;

using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.ChallengeQuest
{
    /// <summary>
    /// OnNext closes this window through its BaseWindow, so the component must be on the same
    /// object.
    /// </summary>
    [RequireComponent( typeof( BaseWindow ) )]
    public class MenuChallengeQuestInfo : MonoBehaviour
    {
        public enum ResultType
        {
            RETURN,
            NEXT,
            
            NUM,
        };

        [System.Serializable]
        public class OnFinishedEvent : UnityEngine.Events.UnityEvent< ResultType >{};
        public OnFinishedEvent OnFinished { get { return m_on_finished; } set { m_on_finished = value; } }
        /// <summary>
        /// Created up front so that OnReturn can invoke it even if no listener was ever assigned.
        /// </summary>
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();

        private const string m_prefab_path = "Menu/ChallengeQuest/Prefabs/MenuChallengeQuestInfo";

        [SerializeField]
        private GameObject m_objects;

        [SerializeField]
        private Text m_abstract_text;

        [SerializeField]
        private GameObject m_item_icon_root;

        [SerializeField]
        private CharIcon m_boss_icon;

        [SerializeField]
        private Text m_boss_name_text;

        [SerializeField]
        private GameObject m_item_icon_prefab;

        /// <summary>
        /// Key into PortalData and part of the localization keys. It is only valid after
        /// Instantiate has set it.
        /// </summary>
        int m_stage_id;

        public static MenuChallengeQuestInfo Instantiate(int stage_id)
        {
            MenuChallengeQuestInfo ret = ((GameObject)GameObject.Instantiate(Resources.Load(m_prefab_path))).GetComponent<MenuChallengeQuestInfo>();
            GameObject common_main = ResidentUI2D.GetMainGameObject();

            // Without the resident main UI the window is still built, but it is left unparented.
            if(common_main)
            {

                RectTransform common_rectTransform = common_main.GetComponent<RectTransform>();
                
                RectTransform common_rectTransform_center = common_rectTransform.FindChild("Middle").GetComponent<RectTransform>();
                // Passing false keeps the prefab's local layout inside the "Middle" container
                // instead of preserving its world position.
                ret.GetComponent<RectTransform>().SetParent(common_rectTransform_center, false);
                
            }

            // The id must be stored before initQuestInfo, which indexes PortalData with it.
            ret.m_stage_id = stage_id;
            ret.initQuestInfo();

            return ret;
        }

        public void OnNext()
        {
            GameObject common_main = ResidentUI2D.GetMainGameObject();
            // Both guards return before any sound plays, so nothing happens when the resident UI
            // or its "Middle" child is missing.
            if(common_main == null)
            {
                DebugLog.Print("createQuestInfoDialog() MenuQuestInfoManager cannot call" , DebugLog.Level.INFO );
                return;
            }

            RectTransform common_rectTransform = common_main.GetComponent<RectTransform>();

            if( common_rectTransform.FindChild("Middle") == null )
            {
                DebugLog.Print("createQuestInfoDialog() MenuQuestInfoManager cannot call !", DebugLog.Level.INFO );
                return;
            }

            CommonSE.PlaySceneChange();

            // For example, stamina 8 against a stage cost of 10 shows the notice and returns
            // without setting QuestId or opening teaming.
            if( GameParameter.GetInstance().UserInfo.Stamina < GameConstParameter.GetInstance().PortalData[m_stage_id].Stamina)
            {
                MessageBox messageBox = MessageBox.Instantiate(
                    new MessageBox.Arg( LocalizeTable.GetText("QUEST_INFO_NO_STAMINA_NOTICE"))
                    .SetFrameType( "BasicYesNo" )
                    .SetCancelable( false )
                    );
                
                // Only YES opens the stamina window. In either case this info window stays open.
                messageBox.OnFinished.AddListener(
                    ( MessageBox.ResultType x ) => 
                    {
                        if( x == MessageBox.ResultType.YES )
                        {
                            Dalmeria.Arrow.Menu.Stamina.MenuStaminaWindow.Instantiate( () => { /* finish */} );
                        }
                    }
                );
                return;
            }

            // 編成へ進む (portal/start の戦闘ID)
            GameParameter.GetInstance().QuestInfo.QuestId = m_stage_id;
            Teaming.MenuTeamingManager t_menu =Teaming.MenuTeamingManager.InstantiateChallengeQuest();
            // The info window closes only when teaming finishes with NEXT. Any other result leaves
            // it open behind the teaming menu.
            t_menu.OnFinished.AddListener ( ( Teaming.MenuTeamingManager.ResultType x ) =>
            {
                if( x == Teaming.MenuTeamingManager.ResultType.NEXT )
                {
                    this.gameObject.GetComponent<BaseWindow>().OnClose();
                }
            });
        
        }

        public void OnReturn()
        {
            CommonSE.PlayCancel();

            OnFinished.Invoke( ResultType.RETURN );
        }

        // チャンス購入
        public void OnBuyChance ()
        {
            CommonSE.PlayOK();

            // A yes/no box with cancel disabled, so the player must answer it.
            MessageBox messageBox = MessageBox.Instantiate(
                new MessageBox.Arg( LocalizeTable.GetText("QUEST_INFO_BUY_CHANCE_QUELY", 20, 0) )
                .SetFrameType( "BasicYesNo" )
                .SetCancelable( false )
                );
            
            messageBox.OnFinished.AddListener(
                ( MessageBox.ResultType result ) => 
                {
                    if( result == MessageBox.ResultType.YES )
                    {
                    }
                }
            );
        }

        private void initQuestInfo()
        {
            GameConstParameter.PortalDataType portal_data = GameConstParameter.GetInstance().PortalData[m_stage_id];

            // The boss shown is the one from the first wave only.
            int boss_id = portal_data.Waves[0].Boss;
            GameConstParameter.EnemyDataType enemy_data = GameConstParameter.GetInstance().EnemyData[boss_id];

            // Line breaks are removed so the localized boss name shows as one line.
            m_boss_name_text.text = LocalizeTable.GetText(string.Format("CHALLENGE_BOSSNAME_{0}", m_stage_id)).Replace("\r", string.Empty).Replace("\n", string.Empty);

            // The unit number is kind times ID_DIGIT_SECTION plus unit id. For example, if
            // ID_DIGIT_SECTION were 1000, kind 2 and unit 15 would give 2015.
            m_boss_icon.IconId = GameParameter.GetUnitIconID(enemy_data.UnitKind * GameParameter.ID_DIGIT_SECTION + enemy_data.UnitId,
                                                             enemy_data.EvolveLv,
                                                             enemy_data.PromoteLv);

            m_abstract_text.text = LocalizeTable.GetText("CHALLENGE_" + m_stage_id);

            // アイテム登録
            for( int i = 0; i < portal_data.BonusItem.Length; i++)
            {
                // One icon is created per bonus item. An empty BonusItem array leaves the root
                // empty.
                GameObject item_icon = (GameObject)GameObject.Instantiate(m_item_icon_prefab);
                CharIcon charIcon = item_icon.GetComponent<CharIcon>();
                QuestInfo.MenuQuestInfoItemIcon item_icon_script = item_icon.GetComponent<QuestInfo.MenuQuestInfoItemIcon>();
                // SetParent without a second argument keeps world position, so the scale is set
                // afterward to give the final size under the root.
                item_icon.transform.SetParent(m_item_icon_root.transform);

                item_icon.transform.localScale = new Vector3( 0.75f , 0.75f , 1f);

                // The same item id goes to both the icon image and the item script.
                charIcon.IconId = portal_data.BonusItem[i].Id;
                item_icon_script.ItemId = portal_data.BonusItem[i].Id;
            }

            if (! TutorialManager.IsComplete(TutorialManager.Id.LIMITED_QUEST))
            {
                TutorialManager.Arg TutorialId = new TutorialManager.Arg();
                // During the limited quest tutorial, all buttons except "NextButton" are disabled.
                TutorialId.SetTargetButtonName("NextButton").SetDiableAllButton( true );
                TutorialManager.Instantiate(TutorialId);
            }
        }
    }
}
