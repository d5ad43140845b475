/*
 * Shows exactly one of two symbols, cleared or not cleared. Init hides both, and each setter calls
 * Init before turning its own symbol on, so the setters can be called in any order.
 */
using UnityEngine;
using UnityEngine.Events;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
    public class MenuQuestInfoClearRank : MonoBehaviour
    {
        #region InspectorParameters
        [SerializeField]
        GameObject m_clear_symbol;
        [SerializeField]
        GameObject m_unclear_symbol;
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
        public void Init()
        {
            // Init can also be called on its own to show neither symbol.
            m_clear_symbol.SetActive(false);
            m_unclear_symbol.SetActive(false);
        }
		#endregion
		//////////////////////////////////////////////////
		#region PublicMethods
        public void SetClearRank()
        {
            Init();
            m_clear_symbol.SetActive(true);
        }
        public void SetUnclearState()
        {
            Init();
            m_unclear_symbol.SetActive(true);
        }
        #endregion
		//////////////////////////////////////////////////
		#region PrivateMethods

        #endregion
    }
}
