using UnityEngine;
using Dalmeria.Arrow.Menu.Tutorial;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The opening tutorial battle's guide (scene BattleFirstTutorial): it shows the opening (TutorialOpening)
	/// once its sound has loaded, and starts the battle when the opening has ended.
	/// </summary>
	public class BattleOpeningTutorialManager : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/Tutorial/Prefabs/TutorialOpening";

		private TutorialOpening m_opening = null;
		private bool m_started = false;

		private void Start()
		{
			GameObject obj = (GameObject)Instantiate( Resources.Load( PREFAB_PATH ) );
			obj.name = obj.name.Replace( "(Clone)", string.Empty );
			obj.transform.SetParent( BattleHud.GetInstance().HudRootCanvas.transform, false );
			m_opening = obj.GetComponent<TutorialOpening>();
		}

		private void Update()
		{
			BattleSystemManager manager = BattleSystemManager.GetInstance();
			if( m_opening == null || manager == null ) {
				return;
			}
			if( !m_started ) {
				if( m_opening.IsLoaded ) {
					m_started = true;
					m_opening.StartTutorialOpening();
				}
				return;
			}
			if( m_opening.IsEnd ) {
				manager.StartOpeningTutorialBattle();
				Destroy( m_opening.gameObject );
				m_opening = null;
			}
		}
	}
}
