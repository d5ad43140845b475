/*
 * Opens the quest list window inside the resident UI. The static Instantiate loads the manager
 * prefab from Resources, parents it under the resident root's Middle child and stores the
 * requested mode. Start then runs a coroutine that creates the list through
 * MenuQuestList.Instantiate, keeping the last list it yields, and hooks the list's OnClosed so the
 * manager's own object is destroyed when the list closes. OnClose forwards a close request to the
 * list once the list exists.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Quest
{
    public class MenuQuestManager : MonoBehaviour
    {
		#region InspectorParameters
	    const string PREFAB_PATH = "Menu/Quest/Prefabs/MenuQuestManager";
        #endregion

        #region Classes

        #endregion

        #region Instances

        #endregion

        #region NormalFields

        #endregion

        #region SharedFields

        #endregion
        #region InspectorParameters


        [SerializeField]
        Transform								m_background;

        [SerializeField]
        CanvasGroup							    m_canvas_group;
		#endregion
        #region PrivateFields

        MenuQuestMode                           m_mode;
        MenuQuestList                           m_list;
		#endregion
		//////////////////////////////////////////////////
		#region PublicProperty

		#endregion
		//////////////////////////////////////////////////
		#region PrivateProperty

		#endregion
		//////////////////////////////////////////////////
		#region UNITYMessages

        void Start()
        {
            StartCoroutine( openWindow());
        }

        void Update()
        {
        }
		#endregion
		//////////////////////////////////////////////////
		#region PublicMethods
        public static MenuQuestManager Instantiate(MenuQuestMode mode = MenuQuestMode.NORMAL)
        {
            GameObject go = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
            GameObject residenceRoot = ResidentUI2D.GetMainGameObject();
            if (residenceRoot == null)
            {
                return null;
            }
            var tra = residenceRoot.GetComponent<Transform>();
            // Requires the resident root to have a child named Middle.
            var middle = tra.FindChild("Middle").GetComponent<Transform>();

            var traGo = go.GetComponent<Transform>();
            traGo.SetParent(middle, false);
            var comp = go.GetComponent<MenuQuestManager>();
            comp.m_mode = mode;
            return comp;
        }

        /// <summary>
        /// Does nothing until openWindow has stored a list; after that it clears the
        /// returned-from-battle flag before asking the list to close.
        /// </summary>
        public void OnClose()
        {
            //バグ防止
            if(m_list == null)
            {
                return;
            }
            CommonSE.PlayCancel();
            var questInfo = GameParameter.GetInstance().QuestInfo;
            questInfo.IsReturnedBattle = false;
            m_list.OnClose();
        }
		#endregion
		//////////////////////////////////////////////////
		#region PrivateMethods

        IEnumerator openWindow()
        {
            // Waits one frame for each item that the list's Instantiate yields and keeps the
            // latest one as m_list; the OnClosed hook is added only after the enumeration
            // finishes.
            foreach (MenuQuestList q in MenuQuestList.Instantiate(m_background,m_mode))
            {
                m_list = q;
                yield return null;
            }
            if(m_list != null)
            {
                // Destroying the manager when the list reports closed ties the manager's lifetime
                // to the list.
                m_list.OnClosed.AddListener(() => { Destroy(gameObject);});
            }
            yield break;
        }
		#endregion
    }
}
