using System.Collections.Generic;
using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The characters one attack or skill is aimed at, in order, and how many of them a bullet may still hit.
	/// </summary>
	public class BattleHitTargetParam
	{
		private List<BattleCharacter>	m_target_list	= new List<BattleCharacter>();

		public BattleHitTargetParam()
		{
		}

		public BattleHitTargetParam( BattleCharacter target )
		{
			if( target != null ) {
				m_target_list.Add( target );
			}
		}

		// ターゲットの設定
		public void SetTargets( IEnumerable<BattleCharacter> targets )
		{
			m_target_list.Clear();
			if( targets == null ) {
				return;
			}
			foreach( BattleCharacter chara in targets ) {
				if( chara != null ) {
					m_target_list.Add( chara );
				}
			}
		}

		public void Clear()
		{
			m_target_list.Clear();
		}

		// 指定番号のターゲット（範囲外はnull）
		public BattleCharacter GetTargetChara( int no )
		{
			if( no < 0 || no >= m_target_list.Count ) {
				return null;
			}
			return m_target_list[no];
		}

		public BattleCharacter[] GetTargets()
		{
			return m_target_list.ToArray();
		}

		// まだ倒れていないターゲットの数
		public int RestTargetNum
		{
			get {
				int num = 0;
				foreach( BattleCharacter chara in m_target_list ) {
					if( chara != null && !chara.IsDeath() ) {
						num++;
					}
				}
				return num;
			}
		}

		/// <summary>
		/// The middle of the given area: the mean position of the live characters standing in it on both sides
		/// (FRONT_LINE takes FRONT and MIDDLE, ALL everyone); Vector3.zero when nobody stands there.
		/// </summary>
		public static Vector3 GetAreaCenter( BattleTargetSelectParam.AreaType area, BattleParty party, BattleParty enemy_party )
		{
			Vector3 sum = Vector3.zero;
			int num = 0;
			BattleParty[] parties = new BattleParty[]{ party, enemy_party };
			foreach( BattleParty p in parties ) {
				if( p == null ) {
					continue;
				}
				foreach( BattleCharacter chara in p.GetLiveCharacters() ) {
					if( BattleParty.IsInArea( chara, area ) ) {
						sum += chara.transform.position;
						num++;
					}
				}
			}
			if( num == 0 ) {
				return Vector3.zero;
			}
			return sum / num;
		}
	}
}
