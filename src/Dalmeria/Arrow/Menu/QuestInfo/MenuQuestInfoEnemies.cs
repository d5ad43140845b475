/*
 * Builds the enemy icon row for a quest from a list of enemy records, loading the icon prefab from
 * Resources for each record and parenting it under m_icon_container. Boss entries get their BOSS
 * child shown and are flagged on the icon. Every created icon is kept in m_icon_list so that any
 * open info window is closed when this object is destroyed or the application pauses.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
    public class MenuQuestInfoEnemies : MonoBehaviour
    {
        #region InspectorParameters
        //prefabのパスの指定
        const string m_prefab_path = "Menu/QuestInfo/Prefabs/MenuQuestInfoCharIcon";
        //容器となるGameObject
        [SerializeField]
        GameObject m_icon_container = null;
        #endregion

        #region Classes

        #endregion

        #region Instances

        #endregion

        #region NormalFields
        //キャラアイコン
        List<GameObject> m_icon_list = new List<GameObject>();
        #endregion

        #region SharedFields

        #endregion

        #region PrivateFields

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
        }

        public void OnDestroy()
        {
            if (m_icon_list != null)
            {
                foreach (GameObject icon in m_icon_list)
                {
                    // Each icon's info window is parented outside this object when the resident UI
                    // exists, so it is closed explicitly here.
                    icon.GetComponent<MenuQuestInfoEnemyIcon>().CloseInfoWindow();
                }
            }
        }

        void OnApplicationPause()
        {
            if (m_icon_list != null)
            {
                foreach (GameObject icon in m_icon_list)
                {
                    icon.GetComponent<MenuQuestInfoEnemyIcon>().CloseInfoWindow();
                }
            }
        }
		#endregion
		//////////////////////////////////////////////////
		#region PublicMethods
        public void iconGenerate(List<GameConstParameter.EnemyDataType> enemies)
        {
            // Each call adds icons to those from earlier calls; nothing already in the container
            // or the list is removed.
            GameObject[] goEnemy = new GameObject[enemies.Count];
            for (int i = 0; i < enemies.Count; i++)
            {
                //プレハブからインスタンス化
                goEnemy[i] = Instantiate(Resources.Load(m_prefab_path)) as GameObject;

                //スケールの調節
                var trans = goEnemy[i].GetComponent<RectTransform>();
                trans.SetParent(m_icon_container.transform, false);

                //BOSSオブジェクトの取得
                var boss = goEnemy[i].transform.FindChild("BOSS").gameObject;

                //ボスオブジェクトを回転対象に移動
                //bossだけが移動
                if (enemies[i].Boss == 1)
                {
                    boss.SetActive(true);
                    // Moving the boss child last draws it above the icon's other children.
                    boss.transform.SetAsLastSibling();
                    goEnemy[i].GetComponent<MenuQuestInfoEnemyIcon>().IsBoss = true;
                }
                else
                {
                    boss.SetActive(false);
                }
                //誰でもセット
                goEnemy[i].GetComponent<MenuQuestInfoEnemyIcon>().SetParameter(enemies[i]);

                m_icon_list.Add(goEnemy[i].gameObject);
            }
            //BOSSに設定したキャラを見やすいように移動
            if (goEnemy.Length > 0)
            {
                // Moves the first enemy's icon after all the others, so it is drawn on top and
                // placed last by any layout. With an empty list no icon is created.
                goEnemy[0].transform.SetAsLastSibling();
            }
        }
        #endregion
		//////////////////////////////////////////////////
		#region PrivateMethods
        #endregion
    }
}
