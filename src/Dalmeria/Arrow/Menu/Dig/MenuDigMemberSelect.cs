/*
 * An invite dialog for picking guild members for a dig. Instantiate loads the prefab, starts
 * Initialize on the new object and places it under the resident UI's "Middle" child. Initialize
 * requests the invite list through the base manager and adds one MenuDigMemberInfo row per
 * returned user. The member list and the row list share the same index order, and the invite step
 * relies on this to turn checked rows into user ids. Update shows the count of checked rows every
 * frame, and OnOk sends a chat invite with the input text and then closes through the same
 * Exit-animation path as the rows.
 */
using Dalmeria.Arrow.Utility.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Chat;

namespace Dalmeria.Arrow.Menu.Dig
{
    public class MenuDigMemberSelect : MonoBehaviour
    {
        public static MenuDigMemberSelect Instantiate(MenuDigBaseManger bmnger)
        {
            string key = "Menu/Dig/Prefabs/" + "DigGuildMember";
            GameObject obj = Instantiate(Resources.Load(key)) as GameObject;
            MenuDigMemberSelect script = obj.GetComponent<MenuDigMemberSelect>();

            // StartCoroutine runs Initialize at once up to its first yield, so the row list
            // already exists, empty, before this method returns.
            script.StartCoroutine(script.Initialize(bmnger));

            // The dialog goes under the "Middle" child of the resident 2D UI root and keeps its
            // local layout.
            script.GetComponent<RectTransform>().SetParent(ResidentUI2D.GetMainGameObject().transform.FindChild("Middle"), false);

            return script;
        }


        [Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType>
        {
        }
        public OnFinishedEvent OnFinished
        {
            get { return m_on_finished; }
            set { m_on_finished = value; }
        }

        public bool IsTextDisplay
        {
            get { return m_text_display; }
            set { m_text_display = value; }
        }
        public ResultType Result
        {
            get { return m_result; }
            private set { m_result = value; }
        }
        public void OnOpenEnd()
        {
            IsTextDisplay = true;
        }

        public void OnCloseEnd()
        {
            // Result is CANCEL unless OnClose set CLOSE first.
            OnFinished.Invoke(Result);
            Destroy(gameObject);
        }
        public void OnOk()
        {
            CommonSE.PlayOK();
            // The invite coroutine calls OnClose itself after the request returns.
            StartCoroutine(GuildMemberSelectInvent());
        }
        public void OnClose()
        {
            if (IsTextDisplay)
            {
                CommonSE.PlayCancel();
                Result = ResultType.CLOSE;
                startFadeout();
            }
        }

        /// <summary>
        /// Sets every row's toggle to the given value; for example, false clears all selections.
        /// </summary>
        public void OnAllSelect(bool select)
        {
            for(int i = 0; i < m_member_container.Count; i++)
            {
                m_member_container[i].ToggleState = select;
            }
        }


        #region Editorにシリアライズするのでprivateのまま
        [SerializeField]
        ResultType m_result = ResultType.CANCEL;
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();

        [SerializeField]
        Animator m_animator;
        bool m_text_display = false;

        /// <summary>
        /// Server user data; entry i matches row m_member_container[i].
        /// </summary>
        private List<Utility.Json.ApiArrowCaveDefenseInviteListReceive.JSONDataGuildUsers>
            m_member_list = new List<Utility.Json.ApiArrowCaveDefenseInviteListReceive.JSONDataGuildUsers>();

        /// <summary>
        /// Index into the base manager's DigInfomations that picks the invite target; nothing in
        /// this class assigns it, so it stays 0.
        /// </summary>
        private int m_cave_order = 0;
        private MenuDigBaseManger m_base_manager = null;

        [SerializeField]
        Transform m_meber_list_obj;
        /// <summary>
        /// Created in Initialize before its first yield, so Update finds an empty list rather than
        /// null.
        /// </summary>
        private List<MenuDigMemberInfo> m_member_container = null;

        [SerializeField]
        Text m_select_count_text;
        /// <summary>
        /// A localization key that LocalizeTable.GetText fills with the number of checked rows.
        /// </summary>
        [SerializeField]
        string m_select_count_text_format;

        [SerializeField]
        InputField m_input_field;
        #endregion 

        private IEnumerator Initialize(MenuDigBaseManger bmnger)
        {
            m_base_manager = bmnger;

            // The field already has an initializer, so this normally goes to the Clear branch.
            if (m_member_list == null)
            {
                m_member_list = new List<ApiArrowCaveDefenseInviteListReceive.JSONDataGuildUsers>();
            }
            else
            {
                m_member_list.Clear();
            }
            if (m_member_container == null)
            {
                m_member_container = new List<MenuDigMemberInfo>();
            }
            else
            {
                m_member_container.Clear();
            }

            yield return m_base_manager.RequestCaveDefenseInviteList
                (
                    m_base_manager.GuildID,
                    (bool success, ApiArrowCaveDefenseInviteListReceive.JSONData received) =>
                                 {
                                     // On failure the cleared list stays empty, so no rows are
                                     // built.
                                     if (success)
                                     {
                                         m_member_list = received.guildUsers;
                                     }
                                     else
                                     {
                                         Arrow.Utility.Debug.DebugLog.Use9528("NetWorkError", Arrow.Utility.Debug.DebugLog.Level.INFO);
                                     }
                                 }
                 );

            // Rows are created in list order, so row i always shows user i.
            for (int i = 0; i < m_member_list.Count; i++)
            {
                m_member_container.Add(MenuDigMemberInfo.Instantiate(m_meber_list_obj));
                m_member_container[i].SetGuildMember(m_member_list[i].name, m_member_list[i].level, m_member_list[i].avatar);
            }

            yield break;
        }

        void startFadeout()
        {
            m_animator.SetBool("Exit", true);
        }

        

        void Update()
        {
            // Counts the checked rows every frame; with 3 of 5 toggled, 3 is passed to the format.
            int counts = m_member_container.Count(x => x.ToggleState);
            m_select_count_text.text = Arrow.Utility.Miscellaneous.LocalizeTable.GetText(m_select_count_text_format, counts);
        }

        private IEnumerator GuildMemberSelectInvent()
        {
            List<long> guild_member_id = new List<long>();
            // Relies on the shared index: a checked row i adds m_member_list[i].id.
            for (int i = 0; i < m_member_container.Count; i++)
            {
                if (m_member_container[i].ToggleState)
                {
                    guild_member_id.Add(m_member_list[i].id);
                }
            }
            long cave_id = m_base_manager.DigInfomations[m_cave_order].DigPos;
            // The dig type is sent shifted by one, so an enum value of 0 goes out as kind 1.
            int kind = (int)m_base_manager.DigInfomations[m_cave_order].DigType + 1;
            string message = m_input_field.text;

            // A failed request is only logged; the dialog still closes afterwards.
            yield return m_base_manager.RequestChatCaveInvite(cave_id, kind, guild_member_id, message,
                                                (bool success, ApiArrowChatCaveReceive.JSONData received) =>
                                                {
                                                    if (!success)
                                                    {
                                                        Arrow.Utility.Debug.DebugLog.Use9528("NetWorkError", Arrow.Utility.Debug.DebugLog.Level.INFO);
                                                    }
                                                });

            // OnClose does nothing while IsTextDisplay is false, so an invite sent before the open
            // animation ends leaves the dialog open.
            OnClose();

            yield break;
        }

        public enum ResultType
        {
            OK,
            CLOSE,
            CANCEL,
        }

    }
}
