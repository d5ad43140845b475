// bodyレシーバ

namespace Dalmeria.Arrow.Battle
{
	// レシーバ
  public class BattleCharaBodyColliderReceptor : BattleColliderReceptor
	{
		/// <summary>
		/// Enemy sort IDs become PlayerNo + 100000, so an enemy with player number 3 gets 100003.
		/// </summary>
		public const int SORT_ID_ENEMY = 100000;					// ソート用のIDを足す値。敵キャラ
		
		private BattleCharacter	m_parent_character;	// 親のキャラ
		
		// キャラごとのセットアップ
		public void Setup (BattleCharacter parent)
		{
			BattleColliderReceptor.Param param = new BattleColliderReceptor.Param();
			
			param.def_param = parent.GetDefenceParam();
			
			this.Setup( parent, param );
			
			m_parent_character = parent;
			
			this.PauseLevel = 256;

			m_sort_id = parent.PlayerNo;
			
			// 味方か、敵かのソートID
			if(parent.IsEnemy() == true)
			{
				m_sort_id += SORT_ID_ENEMY;
			}
		}
		
		// パラメータアップデート
		public void ParamUpdate ()
		{
			// Re-reads the parent's defence values so that changes made after Setup reach this
			// receptor. Setup must run first, or m_parent_character is still null.
			m_param.def_param = m_parent_character.GetDefenceParam();
		}
		
		// あたり判定タイプ
		override public bool IsHit(BattleColliderReceptor o_receptor)
		{
			// Only body-type receptors count as a hit here. Every other receptor type is ignored.
			if (o_receptor.ColTypeBody == true) {
				return true;
			}

			return false;
		}

		override public void HitDecided(BattleColliderReceptor o_receptor)
		{
			// Records the other receptor's owning character as one pushing against this
			// character's body.
			m_parent_character.AddBodyPushCharacter (BattleCharacter.CastObject(o_receptor.ParentBattleObj));
		}
	}
}
