/*
 * Shows a check mark when the current quest's key scenario has already been played once. A
 * temporary adventure manager is created for the check and torn down right after it.
 */
using UnityEngine;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
    public class MenuQuestInfoADVIcon : MonoBehaviour
    {
        #region InspectorParameters
        [SerializeField]
        GameObject m_check_mark;
        #endregion

		#region Classes

		#endregion

		#region Instances

		#endregion

		#region NormalFields

		#endregion

		#region SharedFields

		#endregion

		#region PrivateFields

		#endregion
		//////////////////////////////////////////////////
		#region PublicProperty

		#endregion
		//////////////////////////////////////////////////
		#region PrivateProperty

		#endregion
		//////////////////////////////////////////////////
		#region UNITYMessages

        #endregion
		//////////////////////////////////////////////////
		#region PublicMethods
        public void SetIconState()
        {
            var am = AdventureManager.Instantiate(AdventureManager.Type.WITH_CHARACTER);
            var questInfo = GameParameter.GetInstance().QuestInfo;
            long page = questInfo.QuestId;
            // Hidden first, so a repeated call shows only the current result.
            m_check_mark.SetActive(false);
            // The quest id is passed as its decimal string, e.g. 100305 becomes "100305".
            if (am.IsPlayedKeyScenarioOnce(page.ToString()))
            {
                m_check_mark.SetActive(true);
            }
            // The manager exists only for this query, so its cache is cleared and its object
            // destroyed before the method returns.
            am.ClearCache();
            am.Disappear();
            Destroy(am.gameObject);
            am = null;
        }
        #endregion
		//////////////////////////////////////////////////
		#region PrivateMethods

        #endregion
    }
}
