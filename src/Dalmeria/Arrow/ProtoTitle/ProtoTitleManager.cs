using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Menu;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.ProtoTitle
{
    public class ProtoTitleManager : MonoBehaviour
    {
        private string[] m_boss_leve_text_tbl = new string[] {
        "BossLevel:Easy",
        "BossLevel:Normal",
        "BossLevel:Hard"
        };


        private string[] m_model_type_text_tbl = new string[] {
        "Model:Reduction",
        "Model:Proto"
    };

        public Text boss_level_text;
        public Text start_wave_text;
        public Text model_type_text;
        
        // Use this for initialization
        void Start()
        {
            // This title skips the resource download: the bundles it keeps in memory (the adventure's
            // resident scenario among them) are set up here, before a battle wakes its adventure manager.
            AssetCacheManager.LoadFileInfoJson(delegate
            {
                AssetCacheManager.SetupCacheAll(AssetCacheManager.SetupCacheFlag.ON_MEMORY);
            });
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>OnClickBattle button listner</summary>
        public void OnClickBattle()
        {
            SceneManager.ChangeScene( "Battle", null, null, false );
        }

        /// <summary>OnClickMenu Menu button listner</summary>
        public void OnClickMenu()
        {
            SceneManager.ChangeScene( "Title", null, null, false );
        }

        /// <summary>OnClickBossLevel Boss Level button listner</summary>
        public void OnClickBossLevel()
        {
        }

        /// <summary>OnClickStartWave StartWave button listner</summary>
        public void OnClickStartWave()
        {
            // Cycles the start wave through 0, 1, 2, 3 and wraps back to 0.
            BattleSystemManager.debug_start_wave_set++;
            if (BattleSystemManager.debug_start_wave_set > 3)
            {
                BattleSystemManager.debug_start_wave_set = 0;
            }

            start_wave_text.text = "StartWave:" + BattleSystemManager.debug_start_wave_set.ToString();
        }

		/// <summary>OnClickModelSelect Model button listner</summary>
		public void OnClickModelSelect()
		{
			// Cycles between 0 and 1, which also index m_model_type_text_tbl.
			BattleSystemManager.debug_model_type++;
			if (BattleSystemManager.debug_model_type > 1)
			{
				BattleSystemManager.debug_model_type = 0;
			}
            
			// The table has two entries, matching the wrap limit above.
			model_type_text.text = m_model_type_text_tbl[BattleSystemManager.debug_model_type];
		}
	}
}
