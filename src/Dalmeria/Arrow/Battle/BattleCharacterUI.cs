using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// A battle character shown in the menus (unit info, team views): made in menu mode from the unit's data
	/// under a model root, with no battle around it; it plays its demo acts on request.
	/// </summary>
	public class BattleCharacterUI : BattleCharacter
	{
		public static BattleCharacterUI CreateMenuCharacter( int unit_id, GameObject parent )
		{
			GameObject obj = new GameObject( "MenuCharacter" + unit_id );
			obj.SetActive( false );
			if( parent != null ) {
				obj.transform.SetParent( parent.transform, false );
			}
			BattleCharacterUI chara = obj.AddComponent<BattleCharacterUI>();
			chara.setup( InitMode.MENU, unit_id, 1, 1, 1, null, 0, 0, 0, false, null );
			obj.SetActive( true );
			return chara;
		}

		/// <summary>
		/// The character's data is made at creation; it counts as loaded from its first frame.
		/// </summary>
		public void StartPreload()
		{
		}

		// デモ演出1
		public void ChangeSequenceDemoAct001()
		{
			ChangeAnimatorState( SeqState.DEMO_ACT001 );
		}

		// デモ演出2
		public void ChangeSequenceDemoAct002()
		{
			ChangeAnimatorState( SeqState.DEMO_ACT002 );
		}
	}
}
