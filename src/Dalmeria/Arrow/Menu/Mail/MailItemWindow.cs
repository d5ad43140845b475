/*
 * Shows the attachments of a list of mails in one window. Instantiate loads the prefab and fills
 * the title and message. It then clones a template MailItem under the attached panel once for each
 * positive currency amount, soul stone and item entry across all the mails. Any other
 * MailItemWindow already under the front resident UI object is destroyed, and the new window is
 * moved under that object. OK calls the parent box's OnAllMailDelete and starts the exit
 * animation; Cancel only starts the exit animation, and only when cancelable. OnDestroy raises
 * OnFinished with the stored Result.
 */
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using Dalmeria.Arrow.Utility.Residence;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Mail
{
    /// <summary>
    /// メール　添付アイテム
    /// </summary>
    public class MailItemWindow : MonoBehaviour
    {
        /// <summary>
        /// Window data that can be built in a chain: after a constructor, SetTitle and
        /// AddOnFinished each return the same Arg, so the calls can be chained.
        /// </summary>
        [System.Serializable]
        public class Arg
        {
            [SerializeField]
            private string m_message;
            [SerializeField]
            private string m_title;
            [SerializeField]
            private List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs> m_mailboxs = new List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs>();
            [SerializeField]
            private MailBox m_parent_box = null;
            [SerializeField]
            private string m_frame_type = "MailItemWindow";

            [SerializeField]
            private bool m_is_cancelable = true;
            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();

            /// <summary>
            /// The message-only form leaves MailBoxs empty and ParentBox null. Instantiate then
            /// clones no items, and OK has no box to notify.
            /// </summary>
            public Arg( string message )
            {
                this.Message = message;
            }

            /// <summary>
            /// Copies the given entries into this Arg's own list, so later changes to the caller's
            /// list do not reach the window; the entry objects themselves are shared. A null list
            /// throws on Count.
            /// </summary>
            public Arg(List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs> mailboxs,MailBox parent_box)
            {
                this.ParentBox = parent_box;
                this.MailBoxs.Clear();
                for (int i = 0; i < mailboxs.Count; ++i)
                {
                    this.MailBoxs.Add(mailboxs[i]);
                }
            }

            public Arg SetTitle(string title)
            {
                this.Title = title;
                return this;
            }

            public Arg AddOnFinished( UnityAction<ResultType> call )
            {
                this.OnFinished.AddListener(call);
                return this;
            }

            public string Message
            {
                get { return m_message; }
                private set { m_message = value; }
            }

            public string Title
            {
                get { return m_title;}
                private set {m_title =value;}
            }
            public string FrameType
            {
                get { return m_frame_type; }
                private set { m_frame_type = value; }
            }

            public List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs> MailBoxs
            {
                get { return m_mailboxs; }
                private set { m_mailboxs = value; }
            }

            public MailBox ParentBox
            {
                get { return m_parent_box;}
                private set{ m_parent_box = value;}
            }

            public bool IsCancelable
            {
                get { return m_is_cancelable; }
                set { m_is_cancelable = value; }
            }

            public OnFinishedEvent OnFinished
            {
                get { return m_on_finished; }
                set { m_on_finished = value; }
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


        private const string m_prefab_dir = "Menu/Mail/";

        [SerializeField]
        private Arg m_arg = null;

        [SerializeField]
        private bool m_is_frame_display = false;
        [SerializeField]
        private bool m_is_text_display = false;

        [SerializeField]
        private Animator m_animator = null;

        [SerializeField]
        private Text m_message_text = null;

        [SerializeField]
        private Text m_title_text = null;

        [SerializeField]
        private MailItem m_item;
        [SerializeField]
        private GameObject m_attached_panel;

        /// <summary>
        /// Starts as CANCEL, so if the window is destroyed before OnOk or OnCancel changes it,
        /// listeners receive CANCEL.
        /// </summary>
        [SerializeField]
        private ResultType m_result = ResultType.CANCEL;

        public string Message
        {
            get { return m_arg.Message; }
        }

        public string Title
        {
            get { return m_arg.Title; }
        }
        public List<ApiArrowMailboxGetMailReceive.JSONDataMailboxs> MailBoxs
        {
            get { return m_arg.MailBoxs; }
        }

        public bool IsCancelable
        {
            get { return m_arg.IsCancelable; }
            set { m_arg.IsCancelable = value; }
        }

        public OnFinishedEvent OnFinished
        {
            get { return m_arg.OnFinished; }
            set { m_arg.OnFinished = value; }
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

        public ResultType Result
        {
            get { return m_result;}
            private set { m_result = value;}
        }

        private MailItemWindow()
        {

        }

        public static MailItemWindow Instantiate( Arg arg )
        {
            string path = m_prefab_dir + arg.FrameType;
            MailItemWindow obj = ((GameObject)GameObject.Instantiate(Resources.Load(path))).GetComponent<MailItemWindow>();
            obj.setArg(arg);

            // The panel and template are made active before cloning so each clone starts active.
            // The template is hidden again after the loop.
            obj.m_attached_panel.SetActive(true);
            obj.m_item.gameObject.SetActive(true);

            // For each mail, the amounts are checked in a fixed order: money, arena, guild, gem,
            // soul stone, then the items list. Within one mail, entries appear in that order.
            // Clone names carry the mail index, so money from mail 0 gives Money0.
            for(int i = 0;i < obj.MailBoxs.Count;i++)
            {
                // Only amounts above zero create an entry; zero or negative amounts are skipped.
                if (0 < obj.MailBoxs[i].receipt.money)
                {
                    MailItem itemObj = ((GameObject)GameObject.Instantiate(obj.m_item.gameObject)).GetComponent<MailItem>();
                    itemObj.gameObject.name = "Money" + i;
                    itemObj.transform.SetParent(obj.m_attached_panel.transform, false);
                    int count = obj.MailBoxs[i].receipt.money;
                    itemObj.SetMoney(count);
                }

                if (0 < obj.MailBoxs[i].receipt.moneyArena)
                {
                    MailItem itemObj = ((GameObject)GameObject.Instantiate(obj.m_item.gameObject)).GetComponent<MailItem>();
                    itemObj.gameObject.name = "MoneyArena" + i;
                    itemObj.transform.SetParent(obj.m_attached_panel.transform, false);
                    int count = obj.MailBoxs[i].receipt.moneyArena;
                    itemObj.SetMoneyArena(count);
                }

                if (0 < obj.MailBoxs[i].receipt.moneyGuild)
                {
                    MailItem itemObj = ((GameObject)GameObject.Instantiate(obj.m_item.gameObject)).GetComponent<MailItem>();
                    itemObj.gameObject.name = "MoneyGuild" + i;
                    itemObj.transform.SetParent(obj.m_attached_panel.transform, false);
                    int count = obj.MailBoxs[i].receipt.moneyGuild;
                    itemObj.SetMoneyGuild(count);
                }

                if (0 < obj.MailBoxs[i].receipt.gem)
                {
                    MailItem itemObj = ((GameObject)GameObject.Instantiate(obj.m_item.gameObject)).GetComponent<MailItem>();
                    itemObj.gameObject.name = "Gem" + i;
                    itemObj.transform.SetParent(obj.m_attached_panel.transform, false);
                    int count = obj.MailBoxs[i].receipt.gem;
                    itemObj.SetGem(count);
                }

                // soulStone may be null, and the null test runs before num is read. Its clone gets
                // a fixed name with no index, so several mails give several objects named
                // SoulStone.
                if (obj.MailBoxs[i].receipt.soulStone != null && 0 < obj.MailBoxs[i].receipt.soulStone.num )
                {
                    MailItem itemObj = ((GameObject)GameObject.Instantiate(obj.m_item.gameObject)).GetComponent<MailItem>();
                    itemObj.gameObject.name = "SoulStone";
                    itemObj.transform.SetParent(obj.m_attached_panel.transform, false);

                    int item_id = obj.MailBoxs[i].receipt.soulStone.id;
                    int num = obj.MailBoxs[i].receipt.soulStone.num;
                    itemObj.SetItem(item_id, num);
                }

                // items is read without a null check, so each receipt needs a list, which may be
                // empty.
                for (int j = 0; j < obj.MailBoxs[i].receipt.items.Count; j++)
                {
                    MailItem itemObj = ((GameObject)GameObject.Instantiate(obj.m_item.gameObject)).GetComponent<MailItem>();
                    itemObj.transform.SetParent(obj.m_attached_panel.transform, false);
                    int item_id = obj.MailBoxs[i].receipt.items[j].id;
                    int num = obj.MailBoxs[i].receipt.items[j].num;

                    // Two item ids are sent to the premium point and gem layouts instead of the
                    // generic item layout. Every other id shows the item icon and name. Names
                    // include both indexes, so the first item of mail 1 is named Item1_0.
                    switch (item_id)
                    {
                        case 20499998:
                            itemObj.gameObject.name = "Premium" + i + "_" + j;
                            itemObj.SetPremiumPoint(num);
                            break;
                        case 20499999:
                            itemObj.gameObject.name = "Gem" + i + "_" + j;
                            itemObj.SetGem(num);
                            break;
                        default:
                            itemObj.gameObject.name = "Item" + i + "_" + j;
                            itemObj.SetItem(item_id, num);
                            break;
                    }
                }
            }

            obj.m_item.gameObject.SetActive(false);

            {
                // Destroys every existing MailItemWindow under the front resident object before
                // attaching this one. The new window is not yet a child during that search, so it
                // is not caught. If no resident object exists, the window stays at the scene root
                // and earlier windows remain.
                GameObject resident = ResidentUI2D.GetFrontGameObject();
                if (resident)
                {
                    resident.GetComponentsInChildren<MailItemWindow>().ForEach(x => MailItemWindow.Destroy(x));
                    obj.transform.SetParent(resident.transform, false);
                }
            }

            return obj;
        }

        /// <summary>
        /// Calls OnAllMailDelete on the parent box if one is set, then ends. Because StartCoroutine
        /// runs a coroutine up to its first yield at once, the call happens inside OnOk.
        /// </summary>
        private IEnumerator<object> procSyncMailDelete()
        {
            if (m_arg.ParentBox)
            {
                m_arg.ParentBox.OnAllMailDelete();
            }
            yield break;
        }

        public static void Destroy( MailItemWindow arg )
        {
            Object.Destroy(arg.gameObject);
        }

        public void Awake()
        {
            IsFrameDisplay = true;
            IsTextDisplay = false;
        }

        /// <summary>
        /// Listeners receive Result when the window is destroyed, including when a newer window's
        /// Instantiate removes this one.
        /// </summary>
        public void OnDestroy()
        {
            OnFinished.Invoke(this.Result);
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

        public void OnCloseEnd()
        {
            Destroy(this);
        }

        /// <summary>
        /// The delete request is made on every OK press, even before the text is shown. Only the
        /// CLOSE result and the fadeout wait for IsTextDisplay.
        /// </summary>
        public void OnOk()
        {
            StartCoroutine(this.procSyncMailDelete());

            if (IsTextDisplay)
            {
                m_result = ResultType.CLOSE;
                startFadeout();
            }
        }

        /// <summary>
        /// Cancel needs both the text shown and IsCancelable true. Otherwise the press does
        /// nothing.
        /// </summary>
        public void OnCancel()
        {
            if (IsTextDisplay && IsCancelable)
            {
                m_result = ResultType.CANCEL;
                startFadeout();
            }
        }

        /// <summary>
        /// A null or empty title or message leaves the prefab's existing text in place.
        /// </summary>
        private void setArg( Arg arg )
        {
            m_arg = arg;

            if (m_message_text && !(string.IsNullOrEmpty(Message)))
            {
                m_message_text.text = Message;
            }

            if (m_title_text && !(string.IsNullOrEmpty(Title)))
            {
                m_title_text.text = Title;
            }
        }

        /// <summary>
        /// Sets the animator's Exit flag and clears the text flag at once. After that, further
        /// Cancel presses do nothing, and further OK presses do not restart the fadeout. OnCloseEnd
        /// then destroys the window.
        /// </summary>
        private void startFadeout()
        {
            m_animator.SetBool("Exit", true);
            m_is_text_display = false;
        }
    }
}
