/*
 * Lists the characters used in the current quest's key scenario as icons. Awake shows or hides the
 * whole panel according to the play mode. Every OnEnable rebuilds the icon row from
 * AdventureScenarioShelf and destroys the icons from the previous build, which were tracked in
 * m_created_icons. SetIconState forwards to the separate check-mark icon.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
    public class MenuQuestInfoADVInfo : MonoBehaviour
    {
        #region InspectorParameters
        [SerializeField]
        GameObject m_icon_prefab;
        [SerializeField]
        GameObject m_icon_container;
        [SerializeField]
        GameObject m_icon;
        #endregion

        #region Classes

        #endregion

        #region Instances

        #endregion

        #region NormalFields

        #endregion

        #region SharedFields

        #endregion

        #region PrivateFields
        /// <summary>
        /// Icons from the last SetADVInfo call, kept so the next call can remove them.
        /// </summary>
        List<GameObject> m_created_icons = new List<GameObject>();

        #endregion
        //////////////////////////////////////////////////
        #region PublicProperty

        #endregion
        //////////////////////////////////////////////////
        #region PrivateProperty

        #endregion
        //////////////////////////////////////////////////
        #region UNITYMessages
        // Use this for initialization
        public void Awake()
        {
            this.setup();
        }

        public void OnEnable()
        {
            // Runs on every enable and rebuilds the icons, replacing those created before.
            SetADVInfo();
        }
        #endregion
		//////////////////////////////////////////////////
		#region PublicMethods
        public void SetIconState()
        {
            m_icon.GetComponent<MenuQuestInfoADVIcon>().SetIconState();
        }
        public void SetADVInfo()
        {
            foreach (var icon in m_created_icons)
            {
                // Skips entries that Unity reports as null because they were already destroyed.
                if (icon != null)
                {
                    Destroy(icon);
                }
            }
            m_created_icons.Clear();
            var questInfo = GameParameter.GetInstance().QuestInfo;
            // The scenario path is the lower five digits of the quest id, zero-padded: 100305
            // gives "00305".
            string path = (questInfo.QuestId % 100000).ToString("D5");
            // A new shelf is created and initialized on every rebuild.
            var shelf = AdventureScenarioShelf.Instantiate();
            shelf.Init();
            //キー原稿に使われているキャラICON作成
            List<int> KeyCharacter = shelf.GetKeyCharacters(path);
            for (int i = 0; i < KeyCharacter.Count; i++)
            {
                //プレハブからインスタンス化
                GameObject go = Instantiate(m_icon_prefab) as GameObject;
                m_created_icons.Add(go);

                //スケールの調節
                var trans = go.GetComponent<RectTransform>();
                trans.SetParent(m_icon_container.transform, false);
                // Builds a character icon id with the key character in the hundreds and an evolve
                // level of 1: key character 12 gives CHARACTER * 10000000 + 1201.
                var id = ((int)GameConstParameter.UnitKindCode.CHARACTER * 10000000) + (KeyCharacter[i] * 100) + 1;
                // The level, mercenary and rank overlays are turned off for these icons.
                go.GetComponent<CharIcon>().IconId = id;
                go.GetComponent<CharIcon>().IsDisplayLv = false;
                go.GetComponent<CharIcon>().IsDisplayMercenary = false;
                go.GetComponent<CharIcon>().IsDisplayRank = false;
            }
        }
        #endregion
		//////////////////////////////////////////////////
		#region PrivateMethods
        void setup()
        {
            var questInfo = GameParameter.GetInstance().QuestInfo;
            // Only the story-normal mode can show the panel, and only when the current stage has a
            // nonzero scenario. The other listed modes hide it, and an unlisted mode leaves the
            // active state unchanged.
            switch (questInfo.PlayMode)
            {
                case (int)GameParameter.QuestInfoType.PlayModeType.ST_NORMAL:
                    if (questInfo.NowStageData.scenario != 0)
                    {
                        gameObject.SetActive(true);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                    break;

                case (int)GameParameter.QuestInfoType.PlayModeType.EX_NORMAL:
                    gameObject.SetActive(false);

                    break;

                case (int)GameParameter.QuestInfoType.PlayModeType.EX_ELITE:
                    gameObject.SetActive(false);

                    break;

                case (int)GameParameter.QuestInfoType.PlayModeType.CERTAIN_PERIOD_M:
                    gameObject.SetActive(false);

                    break;

                case (int)GameParameter.QuestInfoType.PlayModeType.CERTAIN_PERIOD_H:
                    gameObject.SetActive(false);

                    break;
            }
            
        }
        #endregion
    }
}
