/*
 * Shows one quest stage as a row in the quest list. Refresh turns the stage id into a localized
 * title, an area label and a character picture taken from campaign data, and passes stage progress
 * to a stage-object widget built from a prefab the first time. Callers set the id, index, star and
 * stage counts and the GetImageName delegate before calling Refresh, because the picture branches
 * read them. A click plays a sound and raises OnSelected with the stage id, and Clear detaches the
 * listeners. The star count decides both the completed icon and whether the picture is drawn
 * plainly or with the silhouette material.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Linq;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Tutorial;

namespace Dalmeria.Arrow.Menu.Quest
{
    public class MenuQuestListRow : MonoBehaviour
    {
		#region InspectorParameters
        [SerializeField]
        GameObject m_new_icon;
		#endregion

		#region Classes
        /// <summary>
        /// Raised by OnPointerClick with the row's full stage id (StageId), not with its
        /// StageIndex.
        /// </summary>
        public class OnSelectedEvevt : UnityEvent<int> { }
        /// <summary>
        /// Maps a unit id to a sprite base name; Refresh appends "_01" to whatever this returns.
        /// </summary>
        public delegate string GetImageNameFunc(int chara_id);
		#endregion

		#region Instances

		#endregion

		#region NormalFields

		#endregion

		#region SharedFields

		#endregion

		#region PrivateFields
        /// <summary>
        /// Number of small stages; Refresh passes this value plus one to the stage-object widget.
        /// </summary>
        int 								m_small_stage_count;
        /// <summary>
        /// Full stage id: the digits above the lower five select the quest type, and the lower five
        /// encode chapter and stage.
        /// </summary>
        int 								m_stage;
        [SerializeField]
        Image                               m_chara_image;
        [SerializeField]
        LocalizeImage                       m_chara_image_localized;
        [SerializeField]
        Text                                m_title;
        [SerializeField]
        GameObject							m_completed_icon;
        [SerializeField]
        Material                            m_gray_scale_material;
        [SerializeField]
        Material                            m_silhouette_material;
        [SerializeField]
        Button                              m_start_button;
        [SerializeField]
        Text                                m_area_text;
        [SerializeField]
        GameObject                          m_stage_object_prefab;
        /// <summary>
        /// Created lazily by the first Refresh and reused on later calls, so each row instantiates
        /// at most one widget.
        /// </summary>
        QuestInfo.MenuQuestInfoStageObjects                  m_stage_object;
        [SerializeField]
        Transform                           m_stage_object_parent;
        //ストーリー用プレートイメージ
        [SerializeField]
        Sprite                              m_story_board_image;
        //エキストラ用プレートイメージ
        [SerializeField]
        Sprite                              m_extra_board_image;

        /// <summary>
        /// Clear empties this event's listeners; assigning a new one through OnSelected leaves the
        /// old event's listeners behind with the old object.
        /// </summary>
        OnSelectedEvevt                     m_on_selected_event = new OnSelectedEvevt();
        int                                 m_cleared_stage_count;
        int                                 m_clear_star_count;
        int                                 m_stage_index;
        GetImageNameFunc                    m_get_image_name_func;
		#endregion
		//////////////////////////////////////////////////
		#region PublicProperty
        public OnSelectedEvevt OnSelected { get { return m_on_selected_event; } set { m_on_selected_event = value; } }

        public int SmallStageCount { get { return m_small_stage_count; } set { m_small_stage_count = value; } }

        public int ClearedStageCount { get { return m_cleared_stage_count; } set { m_cleared_stage_count = value; } }

        public int StageId { get { return m_stage; } set { m_stage = value; } }

        public int StageIndex { get { return m_stage_index; } set { m_stage_index = value; } }

        public int ClearStarCount { get { return m_clear_star_count; } set { m_clear_star_count = value; } }

        /// <summary>
        /// Completed means exactly three stars, while cleared means at least one, so a two-star row
        /// is cleared but not completed.
        /// </summary>
        public bool IsCompleted { get { return (3 == m_clear_star_count); } }

        public bool IsCleared { get { return (0 < m_clear_star_count); } }
        /// <summary>
        /// Refresh calls this delegate directly in the campaign and event branches, so it has to be
        /// assigned before Refresh reaches them.
        /// </summary>
        public GetImageNameFunc GetImageName { get { return m_get_image_name_func; } set { m_get_image_name_func = value; } }
		#endregion
		//////////////////////////////////////////////////
		#region PrivateProperty

		#endregion
		//////////////////////////////////////////////////
		#region UNITYMessages

        public void Awake()
        {
            // The new-badge starts hidden and is only turned on through SetNewIcon.
            m_new_icon.SetActive(false);
        }
        //プレートイメージの差し替え
        public void SetPlateImage(int mode)
        {
            // Only the story and extra modes swap the plate; any other mode leaves the current
            // sprite in place.
            if (mode == (int)GameParameter.QuestInfoType.PlayModeType.ST_NORMAL)
            {
            gameObject.GetComponent<Image>().sprite = m_story_board_image;
            }
            else if (mode == (int)GameParameter.QuestInfoType.PlayModeType.EX_NORMAL)
            {
            gameObject.GetComponent<Image>().sprite = m_extra_board_image;
            }
        }
        public void SetNewIcon(bool is_active)
        {
            m_new_icon.SetActive(is_active);
        }

        public void OnPointerClick()
        {
            CommonSE.PlaySceneChange();
            // The sound starts before any listener runs, and listeners receive the full stage id.
            OnSelected.Invoke(m_stage);
        }

        /// <summary>
        /// Rebuilds every visible part from the current fields, so it can be called again after
        /// they change.
        /// </summary>
        public void Refresh()
        {
            //下5桁のうち上3桁が章、下2桁がステージ
            int ChapterNumber = (m_stage % 100000);
            int StageNumber = 0;
            // Example: m_stage 100305 leaves 305 after the modulo, then Chapter 3 and StageNumber
            // 5, so the title key is QUEST_AREA_003_STAGE_05_TITLE and, with StageIndex 2, the
            // area label reads 3-2.
            int Chapter = Math.DivRem(ChapterNumber, 100, out StageNumber);
            if (m_stage_object == null)
            {
                GameObject stage_object = Instantiate(m_stage_object_prefab) as GameObject;
                RectTransform trans = stage_object.GetComponent<RectTransform>();
                trans.SetParent(m_stage_object_parent, false);
                trans.localPosition = new Vector3(0, 0, 0);
                m_stage_object = stage_object.GetComponent<QuestInfo.MenuQuestInfoStageObjects>();
            }
            m_title.text = LocalizeTable.GetText("QUEST_AREA_" + Chapter.ToString("D3") + "_STAGE_" + StageNumber.ToString("D2") + "_TITLE");
            // The label uses StageIndex as set by the caller, not the stage number decoded from
            // the id.
            m_area_text.text = Chapter.ToString() + "-" + StageIndex.ToString();
            m_completed_icon.SetActive(this.IsCompleted);
            bool is_boss = false;
            //ストーリー
            if (m_stage / 100000 == (int)SupplyTable.QuestType.CAMPAIGN1)
            {
                // A campaign stage is looked up directly by its full id in CampaignData.
                var stageData = (GameConstParameter.GetInstance().CampaignData[m_stage]);
                if (stageData.StageType == (int)SupplyTable.StageType.BATTLE)
                {
                    // Picks the last wave whose first enemy slot holds a positive id; that wave
                    // sets both the boss flag and the picture.
                    var wave = stageData.Waves
                        .LastOrDefault(x => 0 < x.Enemies[0]);
                    is_boss = (1 == wave.Boss);

                    var enemy_data = GameConstParameter.GetInstance().EnemyData[wave.Enemies[0]];
                    m_chara_image.enabled = true;
                    // A unit that is not of the plain enemy kind and has a positive unit id gets
                    // its own sprite through GetImageName; every other unit gets one fixed sprite
                    // name.
                    if (enemy_data.UnitKind != (int)GameConstParameter.UnitKindCode.ENEMY && enemy_data.UnitId > 0)
                    {
                        m_chara_image_localized.SpriteName = GetImageName(enemy_data.UnitId) + "_01";
                    }
                    else
                    {
                        m_chara_image_localized.SpriteName = "za0_01";
                    }
                    // An uncleared stage shows the character as a silhouette; once the stage is
                    // cleared the material is removed and the normal image is drawn.
                    m_chara_image.material =
                        (this.IsCleared) ? null : m_silhouette_material;
                }
                else
                {
                    // Walks forward to the next battle stage or the end of the data. The picture
                    // below comes from the battle stage it finds, or from this stage's waves when
                    // none is found.
                    var waveData = stageData;
                    // The loop has no end condition of its own: it stops at the first id missing
                    // from CampaignData or at the first battle stage. Example: from 100305, if
                    // 100306 is not a battle and 100307 is, the picture comes from 100307.
                    for(int stage_id = m_stage + 1;;++stage_id)
                    {
                        if(!GameConstParameter.GetInstance().CampaignData.ContainsKey(stage_id))
                        {
                            break;
                        }
                        if(GameConstParameter.GetInstance().CampaignData[stage_id].StageType
                                != (int)SupplyTable.StageType.BATTLE)
                        {
                            continue;
                        }
                        waveData = GameConstParameter.GetInstance().CampaignData[stage_id];
                        break;
                    }
                    // Follows the same picture rules as the battle branch, but is_boss stays false
                    // here.
                    var waveW = waveData.Waves
                        .LastOrDefault(x => 0 < x.Enemies[0]);

                    var enemy_dataW = GameConstParameter.GetInstance().EnemyData[waveW.Enemies[0]];
                    m_chara_image.enabled = true;
                    if (enemy_dataW.UnitKind != (int)GameConstParameter.UnitKindCode.ENEMY && enemy_dataW.UnitId > 0)
                    {
                        m_chara_image_localized.SpriteName = GetImageName(enemy_dataW.UnitId) + "_01";
                    }
                    else
                    {
                        m_chara_image_localized.SpriteName = "za0_01";
                    }
                    m_chara_image.material = (this.IsCleared) ? null : m_silhouette_material;
                }
            }
            //イベント
            else if (m_stage / 100000 == (int)SupplyTable.QuestType.EVENT)
            {
                var stage_data = GameConstParameter.GetInstance().CampaignData[m_stage];
                var bonusitem_data = stage_data.BonusItem;
                // Takes the first bonus item whose fifth digit from the right is 3. Example: Id
                // 30012 passes (30012 / 10000 = 3, 3 % 10 = 3), and its last two digits, 12, go to
                // GetImageName.
                var bonusitem_chara = bonusitem_data.FirstOrDefault(x => x.Id / 10000 % 10 == 3);
                // If the Id is zero or less, the character image is disabled instead.
                if (0 < bonusitem_chara.Id)
                {
                    m_chara_image.enabled = true;
                    m_chara_image_localized.SpriteName = GetImageName(bonusitem_chara.Id % 100) + "_01";
                    m_chara_image.material =
                        (this.IsCleared) ? null : m_silhouette_material;
                }
                else
                {
                    m_chara_image.enabled = false;
                }
            }
            // Passes the cleared count, the small stage count plus one and the boss flag. Rows of
            // other quest types arrive here with is_boss false and the picture left as it was.
            m_stage_object.SetStageObject(m_cleared_stage_count, m_small_stage_count + 1, is_boss);
        }


        /// <summary>
        /// Starts a tutorial step that disables all buttons except this row's start button and sets
        /// the ignore-mask flag.
        /// </summary>
        public void SetTutorialTargetButton()
        {
            TutorialManager.Arg arg = new TutorialManager.Arg();
            arg.SetDiableAllButton(true);
            arg.SetTargetButton(m_start_button);
            arg.SetIgnoreMask(true);

            TutorialManager.Instantiate(arg);
        }

        public void Clear()
        {
            // Detaches every OnSelected listener, so later clicks reach no handler.
            m_on_selected_event.RemoveAllListeners();
        }

        void Start () {
	    }
	
	    void Update () {
	    }
		#endregion
		//////////////////////////////////////////////////
		#region PublicMethods

		#endregion
		//////////////////////////////////////////////////
		#region PrivateMethods

		#endregion
    }
}
