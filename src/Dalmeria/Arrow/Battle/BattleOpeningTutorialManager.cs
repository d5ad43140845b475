using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The opening tutorial battle's guide (scene BattleFirstTutorial): it starts the battle's opening
	/// tutorial once the battle has loaded.
	/// </summary>
	public class BattleOpeningTutorialManager : MonoBehaviour
	{
		private bool m_started = false;

		private void Update()
		{
			BattleSystemManager manager = BattleSystemManager.GetInstance();
			if( m_started || manager == null || !manager.IsSetupLoadFinished() ) {
				return;
			}
			m_started = true;
			manager.StartOpeningTutorialBattle();
		}
	}
}
