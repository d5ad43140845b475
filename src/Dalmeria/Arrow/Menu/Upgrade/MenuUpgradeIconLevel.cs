/*
 * Shows one level badge for an upgrade icon: SetIconLevel hides every entry in m_icon_level_list,
 * then enables at most one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Upgrade {
    public class MenuUpgradeIconLevel : MonoBehaviour {

        [SerializeField]
        private List<GameObject> m_icon_level_list;
        public void SetIconLevel(int level, bool level_max = false)
        {
            //　一度全て非表示にして
            for (int i=0; i < this.m_icon_level_list.Count; i++)
            {
                this.m_icon_level_list[i].SetActive(false);
            }

            // レベルが2以上でなければ、何も表示しない
            if (level <= 1)
            {
                return;
            }

            if (level_max)
            {
                // MAXの設定
                this.m_icon_level_list[4].SetActive(true);
            }
            else
            {
                // Level 2 maps to entry 0 and level 5 to entry 3; a max level above 1 uses entry
                // 4, so the list needs at least five entries.
                this.m_icon_level_list[level-2].SetActive(true);
            }
        }

        // Use this for initialization
        void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    }
}
