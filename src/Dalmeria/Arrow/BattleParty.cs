using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Battle;

namespace Dalmeria.Arrow
{
	/// <summary>
	/// One side of a battle: its characters in party order (PlayerNo), which side of the field it stands on,
	/// and the questions the battle asks of the side as a whole (wiped out, loaded, SP full ...).
	/// </summary>
	public class BattleParty
	{
		private BattleCharacter[]	m_characters		= new BattleCharacter[0];
		private bool				m_battle_area_enemy	= false;
		private BattleParty			m_vs_party			= null;

		/// <summary>
		/// battle_area_enemy: the party stands on the enemy's side of the field (faces back).
		/// </summary>
		public BattleParty( BattleCharacter[] characters, bool battle_area_enemy )
		{
			m_characters = ( characters != null ) ? characters : new BattleCharacter[0];
			m_battle_area_enemy = battle_area_enemy;
		}

		// 相手パーティー
		public BattleParty VSParty
		{
			get { return m_vs_party; }
			set { m_vs_party = value; }
		}

		public BattleCharacter[] GetCharacters()
		{
			return m_characters;
		}

		// 指定番号のキャラクター（範囲外はnull）
		public BattleCharacter GetCharacter( int no )
		{
			if( no < 0 || no >= m_characters.Length ) {
				return null;
			}
			return m_characters[no];
		}

		public BattleCharacter[] GetLiveCharacters()
		{
			List<BattleCharacter> list = new List<BattleCharacter>();
			foreach( BattleCharacter chara in m_characters ) {
				if( chara != null && !chara.IsDeath() ) {
					list.Add( chara );
				}
			}
			return list.ToArray();
		}

		public int LiveCharaNum
		{
			get { return GetLiveCharacters().Length; }
		}

		public bool IsBattleAreaEnemy()
		{
			return m_battle_area_enemy;
		}

		// 全滅したか
		public bool IsWipeOut()
		{
			return LiveCharaNum <= 0;
		}

		// 全員のロードが済んだか
		public bool IsLoaded()
		{
			foreach( BattleCharacter chara in m_characters ) {
				if( chara != null && !chara.IsLoaded() ) {
					return false;
				}
			}
			return true;
		}

		// SPが最大の者がいるか
		public bool IsHaveSpMax()
		{
			foreach( BattleCharacter chara in GetLiveCharacters() ) {
				if( chara.GetSP() >= BattleCharaParam.SP_MAX ) {
					return true;
				}
			}
			return false;
		}

		// カウンターチャンスの必殺技を持つ者がいるか
		public bool IsAvailableCounterChanceActiveSkill()
		{
			foreach( BattleCharacter chara in GetLiveCharacters() ) {
				if( chara.IsAvailableCounterChanceActiveSkill() ) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The live character standing furthest forward (nearest the other side); null when none.
		/// </summary>
		public BattleCharacter GetForeFrontOrderNoCharacter()
		{
			BattleCharacter fore = null;
			foreach( BattleCharacter chara in GetLiveCharacters() ) {
				if( fore == null ) {
					fore = chara;
					continue;
				}
				float z = chara.transform.position.z;
				float fore_z = fore.transform.position.z;
				if( m_battle_area_enemy ? ( z < fore_z ) : ( z > fore_z ) ) {
					fore = chara;
				}
			}
			return fore;
		}

		/// <summary>
		/// A character of the other side moved: everyone here picks their attack target again.
		/// </summary>
		public void UpdateVSForeFrontNearTarget( BattleCharacter moved )
		{
			foreach( BattleCharacter chara in GetLiveCharacters() ) {
				chara.UpdateAttackTarget();
			}
		}

		public void SetLightSetting( Vector3 vec )
		{
			foreach( BattleCharacter chara in m_characters ) {
				if( chara != null ) {
					chara.SetLightSetting( new Vector4( vec.x, vec.y, vec.z, 0.0f ) );
				}
			}
		}

		public void SetAutoMode( bool on )
		{
			foreach( BattleCharacter chara in m_characters ) {
				if( chara != null ) {
					chara.AutoMode = on;
				}
			}
		}

		/// <summary>
		/// Whether the character stands in the given target area (FRONT_LINE: front or middle; ALL: anywhere).
		/// </summary>
		public static bool IsInArea( BattleCharacter chara, BattleTargetSelectParam.AreaType area )
		{
			switch( area ) {
			case BattleTargetSelectParam.AreaType.ALL:
				return true;
			case BattleTargetSelectParam.AreaType.FRONT:
				return chara.AreaType == GameParameter.CharacterParam.AreaType.FRONT;
			case BattleTargetSelectParam.AreaType.MIDDLE:
				return chara.AreaType == GameParameter.CharacterParam.AreaType.MIDDLE;
			case BattleTargetSelectParam.AreaType.BACK:
				return chara.AreaType == GameParameter.CharacterParam.AreaType.BACK;
			case BattleTargetSelectParam.AreaType.FRONT_LINE:
				return chara.AreaType == GameParameter.CharacterParam.AreaType.FRONT || chara.AreaType == GameParameter.CharacterParam.AreaType.MIDDLE;
			default:
				return false;
			}
		}
	}
}
