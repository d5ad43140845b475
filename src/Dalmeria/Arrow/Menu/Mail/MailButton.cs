/*
 * Builds one row of the mail list from a prefab, fills its title, sender, date, lock icon and
 * sender-type icons from a mailbox record, and passes row actions back to the MailBox that owns
 * the list. Instantiate loads the prefab under Menu/Mail/ named by Arg.FrameType and then calls
 * setArg, which stores the Arg and fills the UI. MailData reads through that Arg, so it is usable
 * only after setArg. Opening a mail creates a MailWindow that is given both the record and this
 * row. Read, delete and protection changes either update the shared record or ask the parent box
 * to refresh or delete. Once OnOpenEnd is called the text flag turns on, and OnCloseEnd destroys
 * the row's GameObject.
 */
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Mail
{
    /// <summary>
    /// メール　一覧　ボタン
    /// </summary>
    public class MailButton : MonoBehaviour
    {
        /// <summary>
        /// Construction data for one row: the mail record and the box that owns the list. FrameType
        /// keeps its serialized default here and chooses which prefab Instantiate loads.
        /// </summary>
        [System.Serializable]
        public class Arg
        {
            [SerializeField]
            private ApiArrowMailboxGetMailReceive.JSONDataMailboxs m_maildata = null;
            [SerializeField]
            private MailBox m_parent_box = null;
            [SerializeField]
            private string m_frame_type = "MailButton";

            public Arg( ApiArrowMailboxGetMailReceive.JSONDataMailboxs maildata,MailBox parent )
            {
                this.MailData = maildata;
                this.ParentBox = parent;
            }

            public string FrameType
            {
                get { return m_frame_type;}
                private set { m_frame_type =value;}
            }

            public ApiArrowMailboxGetMailReceive.JSONDataMailboxs MailData
            {
                get { return m_maildata; }
                private set { m_maildata = value; }
            }

            public MailBox ParentBox
            {
                get { return m_parent_box; }
                private set { m_parent_box = value; }
            }
        }

        [System.Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType> { }

        public enum ResultType
        {
            OK,
            CLOSE,
            CANCEL,
        }
        
        /// <summary>
        /// Resources folder prefix. With the default FrameType, the load path becomes
        /// Menu/Mail/MailButton.
        /// </summary>
        private const string m_prefab_dir = "Menu/Mail/";

        [SerializeField]
        private Arg m_arg = null;

        [SerializeField]
        private bool m_is_frame_display = false;
        [SerializeField]
        private bool m_is_text_display = false;

        [SerializeField]
        private int m_mail_num = 0;

        [SerializeField]
        private Text m_title_text;
        [SerializeField]
        private Text m_from_text;
        [SerializeField]
        private Text m_date_text;
        [SerializeField]
        private GameObject m_lock_icon;

        [SerializeField]
        private Image m_icon_user_message;
        [SerializeField]
        private Image m_icon_system_message;

        public ApiArrowMailboxGetMailReceive.JSONDataMailboxs MailData
        {
            get { return m_arg.MailData; }
        }

        public bool IsFrameDisplay
        {
            get { return m_is_frame_display; }
            set { m_is_frame_display = value; }
        }

        public bool IsTextDisplay
        {
            get { return m_is_text_display; }
            set { m_is_text_display = value; }
        }

        public int MailNum
        {
            get { return m_mail_num; }
            set { m_mail_num = value; }
        }

        private MailButton()
        {

        }

        /// <summary>
        /// Loads the prefab by path, clones it and takes its MailButton component. setArg runs
        /// before the row is returned, so callers get a row whose MailData is already set.
        /// </summary>
        public static MailButton Instantiate( Arg arg )
        {
            string path = m_prefab_dir + arg.FrameType;
            MailButton obj = ((GameObject)GameObject.Instantiate(Resources.Load(path))).GetComponent<MailButton>();
            obj.setArg(arg);
            return obj;
        }

        public static void Destroy( MailButton arg )
        {
            Object.Destroy(arg.gameObject);
        }

        /// <summary>
        /// A new row starts with its frame shown and its text hidden. OnOpenEnd later turns the
        /// text flag on.
        /// </summary>
        public void Awake()
        {
            IsFrameDisplay = true;
            IsTextDisplay = false;
        }

        public void OnDestroy()
        {
            IsFrameDisplay = false;
        }

        private void Update()
        {
            if (IsFrameDisplay && IsTextDisplay)
            {
            }
        }

        public void OnOpenEnd()
        {
            IsTextDisplay = true;
        }

        /// <summary>
        /// Removes the whole GameObject, not just this component, through the static Destroy.
        /// </summary>
        public void OnCloseEnd()
        {
            Destroy(this);
        }

        /// <summary>
        /// メール開く。
        /// </summary>
        public void OnMailOpen()
        {
            CommonSE.PlaySelect();
            // The window receives this row as well as the record, so it can call back into the
            // row.
            MailWindow.Instantiate(new MailWindow.Arg(MailData, this));
        }

        /// <summary>
        /// 既読に変更
        /// </summary>
        public void OnRead()
        {
            // Changes the read flag on the record object held in Arg, which is the same object the
            // caller passed in. It then asks the parent box to rebuild its list so the change
            // shows.
            MailData.read = (int)MAIL_READ_FLAG.READ;
            m_arg.ParentBox.RefreshList();
        }

        public void OnMailDelete()
        {
            // Deletion is handed to the parent box by mail id. The row does not destroy itself
            // here.
            m_arg.ParentBox.MailDelete(MailData.id);
        }

        /// <summary>
        /// Sets the record's protection flag and the lock icon together, so the icon matches the
        /// flag without a list refresh.
        /// </summary>
        public void OnMailProtection( bool protect_on )
        {
            if (protect_on)
            {
                MailData.protection = (int)PROTECT_FLAG.PROTECTED;
            }
            else
            {
                MailData.protection = (int)PROTECT_FLAG.NOT_PROTECTED;
            }
            m_lock_icon.SetActive(protect_on);
        }

        /// <summary>
        /// Stores the Arg first because every MailData read below goes through it. Each text field
        /// is filled only when its reference is assigned in the prefab.
        /// </summary>
        private void setArg( Arg arg )
        {
            m_arg = arg;

            if (m_title_text)
            {
                // Mails whose fixed kind is NONE show their raw title. All other mails build the
                // title from a localized template.
                if (MailData.fixedKind == (int)FIXED_KIND.NONE)
                {
                    m_title_text.text = MailData.title;
                }
                else
                {
                    // The id is zero-padded to two digits: titleId 3 gives MAIL_NAME_03, and
                    // titleId 12 gives MAIL_NAME_12.
                    string localizeParameter = string.Format("MAIL_NAME_{0:00}", MailData.fixedDetail.titleId);
                    // The values of the titleJson object become format arguments in enumeration
                    // order, so the first value fills {0}. If parsing yields null, the template is
                    // formatted with no arguments.
                    JSONObject title_inserts_param = JSONObject.Parse(MailData.fixedDetail.titleJson);
                    string[] params_values = title_inserts_param != null
                                            ? title_inserts_param.Select(x => x.Value.Str).ToArray()
                                            : new string[0];
                    string localize_text = string.Format(LocalizeTable.GetText(localizeParameter), params_values);

                    m_title_text.text = localize_text;
                }
            }
            if (m_from_text)
            {
                // A non-empty sender name is shown as it is. Otherwise the sender text comes from
                // the key MAIL_FROM_ plus fromId, padded to two digits the same way, so fromId 5
                // gives MAIL_FROM_05.
                if (!string.IsNullOrEmpty(MailData.from))
                {
                    m_from_text.text = MailData.from;
                }
                else
                {
                    m_from_text.text =  LocalizeTable.GetText(string.Format("MAIL_FROM_{0:00}", MailData.fromId));
                }
            }
            if (m_date_text)
            {
                // Normal-tab mails show the receive time. Bonus-tab mails show the delete time in
                // red, wrapped in rich-text color tags. Any other tab value leaves the date text
                // as the prefab had it.
                if (MailData.tab == (int)TAB_FLAG.NORMAL)
                {
                    m_date_text.text = string.Format(LocalizeTable.GetText("MAIL_SEND_DATE_TIME"), TimeHelper.CreateCalenderString(MailData.receiveTime, TimeHelper.CalenderType.MDHM), string.Empty);
                }
                else if (MailData.tab == (int)TAB_FLAG.BONUS)
                {
                    m_date_text.text = "<color=red>" + string.Format(LocalizeTable.GetText("MAIL_BONUS_GET_LIMIT_TIME"), TimeHelper.CreateCalenderString(MailData.deleteTime, TimeHelper.CalenderType.MDHM), string.Empty) + "</color>";
                }
            }
            // Any protection value other than NOT_PROTECTED shows the lock.
            if (MailData.protection == (int)PROTECT_FLAG.NOT_PROTECTED)
            {
                m_lock_icon.SetActive(false);
            }
            else
            {
                m_lock_icon.SetActive(true);
            }

            // When both icons are assigned, exactly one of them is enabled: the user icon when
            // from is non-empty, and the system icon otherwise.
            if(m_icon_user_message)
            {
                m_icon_user_message.enabled = !string.IsNullOrEmpty(MailData.from);
            }
            if (m_icon_system_message)
            {
                m_icon_system_message.enabled = string.IsNullOrEmpty(MailData.from);
            }
        }
    }
}
