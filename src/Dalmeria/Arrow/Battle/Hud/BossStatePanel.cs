/*
 * Displays a boss's HP. Setup chooses a character from the party, loads its icon and name key, and
 * splits max HP across one gauge for ordinary bosses or across all gauge images for raid bosses.
 * After Setup, each frame UpdateGauge moves a displayed HP toward the real HP. The display jumps
 * up at once but drains down at two gauges' worth per second, and the gauges are filled in order
 * from that value.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Battle.Hud
{
	public class BossStatePanel : MonoBehaviour 
	{
		[ SerializeField ]	private Image				m_icon_image = null;
		[ SerializeField ]	private Image[]				m_life_gauge_image = null;
		[ SerializeField ]	private LocalizeText		m_name_text_loc = null;

		private int				m_gauge_num = 0;

		private float			m_max_hp = 0.0f;
		private float			m_disp_hp = 0.0f;
		private	bool			m_is_setup = false;
		private BattleCharacter	m_disp_char = null;

		// 最初に呼ばれます
		public void Setup( bool isRaidBoss  , bool isEnemy , int charNo )
		{
			// 表示キャラ設定
			m_disp_char = BattleSystemManager.GetInstance().GetParty( isEnemy ).GetCharacter( charNo );
			// アイコン画像設定
			int unit_id = GameParameter.GetUnitIconID( m_disp_char.CharacterUnitID, 1, 1 );
			int icon_category = 0;
			// For example, a mini item ID of 123 gives 10000000 + 12300 + 1 = 10012301, formatted
			// to eight digits with the category suffix; the same number forms the name key.
			int icon_id = ( 10000000 + IconIdUtility.GetMiniItemId( unit_id ) * 100 + 1 );
			string icon_name = icon_id.ToString( "00000000" ) + "_" + icon_category.ToString();
			m_icon_image.spriteAssetBundle( "Other/Icon/Versatile", icon_name );
			// 名前セット( バトル側ではなくメニュー側のIDを探してLOCを決めています )
			m_name_text_loc.text = "UNIT_CONSTELLATION_NAME_"+icon_id;

			// ゲージ数
			if( isRaidBoss == false) {
				for( int i=0 ; i<m_life_gauge_image.Length ; i++){
					m_life_gauge_image[i].gameObject.SetActive( false );
				}
				// All images are hidden first, and UpdateGauge reactivates only the first one.
				m_gauge_num = 1;
			} else {
				m_gauge_num = m_life_gauge_image.Length;
			}

			// MaxHP取得
			m_max_hp = m_disp_char.GetMaxHP();

			// 初期化
			m_disp_hp = -1;
			// The -1 written above differs from any real HP, so this first call always draws;
			// because it is below the real HP, the display jumps straight to the current value.
			UpdateGauge();
			m_is_setup = true;

		}

		public void Update()
		{
			if( m_is_setup == false ) return;

			UpdateGauge();
		}

		// HPゲージの更新
		public void UpdateGauge()
		{
			float	unit_hp = m_disp_char.hp;
			if( m_disp_hp == unit_hp ) return;

			float		one_gauge_hp;
			one_gauge_hp = m_max_hp / m_gauge_num;

			if( m_disp_hp < unit_hp ) {
				m_disp_hp =  unit_hp;
			} else {
				// With 30000 max HP over 3 gauges, one gauge is 10000, so the display falls 20000
				// HP per second and is then clamped so it never drops below the real HP.
				m_disp_hp -= one_gauge_hp * Time.deltaTime * 2;
				if( m_disp_hp < unit_hp ) {
					m_disp_hp =  unit_hp;
				}
			}
			if( m_disp_hp > m_max_hp ) {
				m_disp_hp =  m_max_hp;
			}
			if( m_disp_hp < 0 ) {
				m_disp_hp = 0;
			}

			float value_n = m_disp_hp;
			int gauge_n = 0;
			// For example, 25000 of 30000 over 3 gauges fills gauges 0 and 1, puts gauge 2 at 0.5
			// and stops; any gauges after the partial one are hidden below.
			for( ; gauge_n < m_gauge_num ; gauge_n ++ ){
				if( value_n > one_gauge_hp ) {
					m_life_gauge_image[gauge_n].gameObject.SetActive( true );
					setGaugeP( gauge_n , 1.0f );
					value_n -= one_gauge_hp;
				}else {
					m_life_gauge_image[gauge_n].gameObject.SetActive( true );
					setGaugeP( gauge_n , value_n / one_gauge_hp );
					break;
				}
			}
			gauge_n ++;
			for( ; gauge_n < m_gauge_num ; gauge_n ++ ) {
				m_life_gauge_image[gauge_n].gameObject.SetActive( false );
			}
		}

		// N本目のサークルゲージの進捗を変えます
		private void setGaugeP( int n , float p )
		{
			// Any nonzero fill below 0.003 is raised to 0.003 so a tiny remainder still shows; a
			// fill of exactly 0 stays empty.
			if( p < 0.003f && p > 0 ) {
				p = 0.003f;
			}
			m_life_gauge_image[n].fillAmount = p;
		}
	}
}
