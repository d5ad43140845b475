/*
 * A single guild-member row for a selection list. It is loaded from a prefab under a parent and
 * filled with a name, a level and an avatar icon, and its toggle is read and written through
 * ToggleState. Closing runs through an animation: OnClose acts only after OnOpenEnd has set the
 * text-display flag, records CLOSE and raises the animator's "Exit" flag. OnCloseEnd then reports
 * the result through OnFinished and destroys the row.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.Dig
{
    public class MenuDigMemberInfo : MonoBehaviour
    {
        /// <summary>
        /// Parenting with worldPositionStays false makes the row take the parent's layout instead
        /// of keeping its world position.
        /// </summary>
        public static MenuDigMemberInfo Instantiate(Transform parent)
        {
            string key = "Menu/Dig/Prefabs/" + "CharaContainer";
            GameObject obj = Instantiate(Resources.Load(key)) as GameObject;
            MenuDigMemberInfo script = obj.GetComponent<MenuDigMemberInfo>();
            script.GetComponent<RectTransform>().SetParent(parent, false);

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
            // Listeners get CANCEL, the field's start value, unless OnClose set CLOSE before this
            // ran.
            OnFinished.Invoke(Result);
            Destroy(gameObject);
        }

        public void OnClose()
        {
            // Presses before OnOpenEnd are dropped, so nothing happens while the opening animation
            // plays.
            if (IsTextDisplay)
            {
                CommonSE.PlayCancel();
                Result = ResultType.CLOSE;
                startFadeout();
            }
        }

        public bool ToggleState
        {
            get { return m_member_invent.isOn; }
            // Reads and writes the Toggle's isOn directly, so the row's checked state lives only
            // in the UI component.
            set { m_member_invent.isOn = value; }

        }
        /// <summary>
        /// unit_id becomes the avatar's IconId, so the icon shown is chosen by that id.
        /// </summary>
        public void SetGuildMember(string name, int level, int unit_id)
        {
            m_member_name.text = name;
            m_member_avatour.IconId = unit_id;
            m_member_avatour.Level = level;
        }

        #region Editoerにシリアライズするのでprivateのまま


        [SerializeField]
        ResultType m_result = ResultType.CANCEL;
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();

        [SerializeField]
        Animator m_animator;
        bool m_text_display = false;


        [SerializeField]
        Text m_member_name;
        [SerializeField]
        AvatarIcon m_member_avatour;
        [SerializeField]
        Toggle m_member_invent;
        #endregion


        void startFadeout()
        {
            // Only sets the animator flag; OnCloseEnd and the OnFinished callback run later, not
            // from here.
            m_animator.SetBool("Exit", true);
        }

        public enum ResultType
        {
            OK,
            CLOSE,
            CANCEL,
        }

    }
}
