/*
 * Shows a raid boss's name, face, remaining HP and the damage dealt, and animates its HP gauge
 * down. Setup must come first: it stores the HP values and shows the gauge at before_hp. Play then
 * sets the target to rest_hp, and IsEnd reports when the displayed value has caught up.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultRaidBossGauge : MonoBehaviour
	{
		#region = SERIALIZED =
		
		[SerializeField]
		private MenuResultFillAmountGauge m_boss_hp_gauge;

		[SerializeField]
		private LocalizeText m_text_boss_name;

		[SerializeField]
		private Image m_image_boss_face;

		[SerializeField]
		private Text m_text_rest_hp;

		[SerializeField]
		private Text m_text_damage;

		#endregion
		
		#region = METHOD =
		
		public void Setup( float max_hp , float rest_hp , float before_hp , int unit_id )
		{
			GameParameter.ResultInfoType result_info = GameParameter.GetInstance().ResultInfo;

			m_max_hp = max_hp;
			m_rest_hp = rest_hp;
			m_before_hp = before_hp;
			m_unit_id = unit_id;

			// Smoothing is on only for decreases, so the drop from before_hp to the rest_hp set by
			// Play is animated.
			m_boss_hp_gauge.AddActSmooth = false;
			m_boss_hp_gauge.DecActSmooth = true;
			m_boss_hp_gauge.MaxValue     = max_hp;
			m_boss_hp_gauge.Value        = before_hp;
			m_boss_hp_gauge.DisplayValue = before_hp;

			m_text_boss_name.text = "UNIT_CONSTELLATION_NAME_" + GameParameter.GetUnitDataID( m_unit_id , 1 );

			int icon_id =  GameParameter.GetUnitIconID( unit_id , 1 , 0 );
			// The icon id is zero-padded to eight digits, so 1234 gives the sprite name
			// 00001234_0.
			string icon_name_base = icon_id.ToString( "00000000" );
			string icon_name = icon_name_base + "_0";
			m_image_boss_face.spriteAssetBundle( "Other/Icon/Versatile" , icon_name );

			m_text_rest_hp.text = LocalizeTable.GetText( "GUILD_RAID_ENEMY_HITPOINT" , m_rest_hp.ToString( "n0" ) );
			// Damage is before_hp minus rest_hp; for example, 5000 minus 3200 prints 1800 with the
			// current culture's group separator under n0.
			m_text_damage.text = LocalizeTable.GetText( "GUILD_RAID_BATTLE_DAMAGE" , ( m_before_hp - m_rest_hp ).ToString( "n0" ) );
		}
		
		public void Play()
		{
			m_boss_hp_gauge.Value = m_rest_hp;
		}
		
		/// <summary>
		/// Also true before Play, because Setup sets both values to before_hp.
		/// </summary>
		public bool IsEnd()
		{
			return ( m_boss_hp_gauge.Value == m_boss_hp_gauge.DisplayValue );
		}

		private void Awake()
		{

		}
		
		private void Update()
		{

		}

		#endregion
		
		#region = PARAMETER =
		
		private float m_max_hp;
		private float m_rest_hp;
		private float m_before_hp;
		private int m_unit_id;
		
		#endregion

	}
}
