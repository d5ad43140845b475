/*
 * The title screen's tap-to-start layer. Instantiate clones the Resources prefab, and setArg
 * reparents it and copies the Arg's user ID and server name into the bound Text labels. Start sets
 * the Animator's Open flag. Until OnOpenEnd sets IsTextDisplay to true, every tap handler ignores
 * input. After that, taps play a sound and raise the Arg's events for starting, restoring,
 * changing server or the debug login. OnCloseEnd destroys the object, and OnDestroy then clears
 * IsFrameDisplay and raises OnFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Title
{
    public class MenuTitleTouchScreen : MonoBehaviour
    {
        #region class
        /// <summary>
        /// Callers build this with the chained Set and Add methods. The component stores the same
        /// instance, so listeners added to it after Instantiate still fire.
        /// </summary>
        [System.Serializable]
        public class Arg
        {
            #region field
            [SerializeField]
            private RectTransform m_parent = null;
            [SerializeField]
            private string m_user_id = string.Empty;
            [SerializeField]
            private string m_server_name = string.Empty;
            [SerializeField]
            private OnTouchScreenEvent m_on_touch_screen = new OnTouchScreenEvent();
            [SerializeField]
            private OnRestoreEvent m_on_restore = new OnRestoreEvent();
            [SerializeField]
            private OnServerChangeEvent m_on_server_change = new OnServerChangeEvent();
            [SerializeField]
            private OnDirectLoginEvent m_on_direct_login = new OnDirectLoginEvent();
            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();
            #endregion field


            #region accessor
            public RectTransform Parent
            {
                get { return m_parent; }
                private set { m_parent = value; }
            }
            public string UserId
            {
                get { return m_user_id; }
                set { m_user_id = value; }
            }
            public string ServerName
            {
                get { return m_server_name; }
                set { m_server_name = value; }
            }
            public OnTouchScreenEvent OnTouchScreenButton
            {
                get { return m_on_touch_screen; }
                set { m_on_touch_screen = value; }
            }
            public OnRestoreEvent OnRestoreButton
            {
                get { return m_on_restore; }
                set { m_on_restore = value; }
            }
            public OnServerChangeEvent OnServerChangeButton
            {
                get { return m_on_server_change; }
                set { m_on_server_change = value; }
            }
            public OnDirectLoginEvent OnDirectLoginButton
            {
                get { return m_on_direct_login; }
                set { m_on_direct_login = value; }
            }
            public OnFinishedEvent OnFinished
            {
                get { return m_on_finished; }
                set { m_on_finished = value; }
            }
            #endregion accessor


            #region public
            /// <summary>
            /// Parent's setter is private, so this chained call is the only way to set it from
            /// outside.
            /// </summary>
            public Arg SetParent(RectTransform parent)
            {
                Parent = parent;
                return this;
            }
            public Arg SetUserId(string user_id)
            {
                UserId = user_id;
                return this;
            }
            public Arg SetServerName(string server_name)
            {
                ServerName = server_name;
                return this;
            }
            public Arg AddOnTouchScreenButton(UnityEngine.Events.UnityAction call)
            {
                OnTouchScreenButton.AddListener(call);
                return this;
            }
            public Arg AddOnRestoreButton(UnityEngine.Events.UnityAction call)
            {
                OnRestoreButton.AddListener(call);
                return this;
            }
            public Arg AddOnServerChangeButton(UnityEngine.Events.UnityAction call)
            {
                OnServerChangeButton.AddListener(call);
                return this;
            }
            public Arg AddOnDirectLoginButton(UnityEngine.Events.UnityAction call)
            {
                OnDirectLoginButton.AddListener(call);
                return this;
            }
            public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
            {
                OnFinished.AddListener(call);
                return this;
            }
            #endregion public
        }
        #endregion class


        #region class(UnityEvent)
        [System.Serializable]
        public class OnTouchScreenEvent : UnityEngine.Events.UnityEvent { }
        [System.Serializable]
        public class OnRestoreEvent : UnityEngine.Events.UnityEvent { }
        [System.Serializable]
        public class OnServerChangeEvent : UnityEngine.Events.UnityEvent { }
        [System.Serializable]
        public class OnDirectLoginEvent : UnityEngine.Events.UnityEvent { }
        [System.Serializable]
        public class OnFinishedEvent : UnityEngine.Events.UnityEvent { }
        #endregion class(UnityEvent)


        #region consts
        private const string PREFAB_PATH = "Menu/Title/Prefabs/MenuTitleTouchScreen";
        #endregion consts


        #region field
        [SerializeField]
        private Arg m_arg = null;
        /// <summary>
        /// Awake resets both flags (frame shown, text hidden), so values stored in the prefab do
        /// not survive instantiation.
        /// </summary>
        [SerializeField]
        private bool m_is_frame_display = false;
        [SerializeField]
        private bool m_is_text_display = false;
        [SerializeField]
        private Animator m_animator = null;
        [SerializeField]
        private CanvasGroup m_group = null;
        [SerializeField]
        private Text m_user_id_text = null;
        [SerializeField]
        private Text m_server_name_text = null;
        [SerializeField]
        private RectTransform m_restore_transform = null;
        [SerializeField]
        private RectTransform m_server_change_transform = null;
        #endregion field


        private MenuTitleTouchScreen()
        {
        }


        #region accessor
        public RectTransform Parent
        {
            get { return m_arg.Parent; }
        }
        /// <summary>
        /// Setting this updates both the Arg and the on-screen label, when a label is bound.
        /// </summary>
        public string UserId
        {
            get { return m_arg.UserId; }
            set
            {
                m_arg.UserId = value;
                
                if ( m_user_id_text != null )
                {
                    m_user_id_text.text = value;
                }
            }
        }
        public string ServerName
        {
            get { return m_arg.ServerName; }
            set
            {
                m_arg.ServerName = value;

                if(m_server_name_text != null )
                {
                    m_server_name_text.text = value;
                }
            }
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
        /// <summary>
        /// Maps directly to the CanvasGroup's interactable flag, which gates the selectable
        /// elements under it. It needs m_group to be assigned in the prefab.
        /// </summary>
        public bool Interactive
        {
            get { return m_group.interactable; }
            set { m_group.interactable = value; }
        }
        public OnTouchScreenEvent OnTouchScreenButton
        {
            get { return m_arg.OnTouchScreenButton; }
            set { m_arg.OnTouchScreenButton = value; }
        }
        public OnRestoreEvent OnRestoreButton
        {
            get { return m_arg.OnRestoreButton; }
            set { m_arg.OnRestoreButton = value; }
        }
        public OnServerChangeEvent OnServerChangeButton
        {
            get { return m_arg.OnServerChangeButton; }
            set { m_arg.OnServerChangeButton = value; }
        }
        public OnFinishedEvent OnFinished
        {
            get { return m_arg.OnFinished; }
            set { m_arg.OnFinished = value; }
        }
        #endregion accessor


        #region public
        /// <summary>
        /// Runs setArg immediately, so the labels already show the Arg's values when Start begins
        /// the open animation.
        /// </summary>
        public static MenuTitleTouchScreen Instantiate(Arg arg)
        {
            var go = (GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH));
            var result = go.GetComponent<MenuTitleTouchScreen>();

            result.setArg(arg);
            return result;
        }
        public static void Destroy(MenuTitleTouchScreen arg)
        {
            GameObject.Destroy(arg.gameObject);
        }
        #endregion public


        #region UnityMessage
        public void Awake()
        {
            // These defaults are set before setArg runs. The text stays hidden, and taps stay
            // ignored, until OnOpenEnd.
            IsFrameDisplay = true;
            IsTextDisplay = false;
        }
        public void OnDestroy()
        {
            // Cleared before OnFinished fires, so listeners see the frame as no longer displayed.
            IsFrameDisplay = false;
            OnFinished.Invoke();
        }
        public void Start()
        {
            // The tap handlers stay locked while this opening plays, because IsTextDisplay changes
            // only in OnOpenEnd.
            m_animator.SetBool("Open", true);
        }
        #endregion UnityMessage


        #region private
        public void OnOpenEnd()
        {
            // Unlocks every tap handler below.
            IsTextDisplay = true;
        }
        public void OnCloseEnd()
        {
            // Resolves to this class's static Destroy, which destroys the whole GameObject. That
            // runs OnDestroy and so raises OnFinished.
            Destroy(this);
        }
        public void OnTouchScreen()
        {
            // A tap that arrives before OnOpenEnd is dropped, with no sound and no event.
            if (IsTextDisplay)
            {
                // Stops the background music with a zero fade time, plays the start sound, then
                // notifies the caller. Nothing here resets IsTextDisplay, so each later tap raises
                // the event again.
                AudioManager.StopBGM(0f);
                CommonSE.PlayGameStart();

                OnTouchScreenButton.Invoke();
            }
        }
        public void OnRestore()
        {
            if (IsTextDisplay)
            {
                CommonSE.PlayOK();

                OnRestoreButton.Invoke();
            }
        }
        public void OnServerChange()
        {
            if (IsTextDisplay)
            {
                CommonSE.PlayOK();

                OnServerChangeButton.Invoke();
            }
        }
        /// <summary>
        /// The debug login button. The Conditional attribute removes calls to this method from builds
        /// unless UNITY_DEBUG is defined (the prefab's button still calls it).
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_DEBUG")]
        public void OnDirectLogin()
        {
            // Like the other handlers, this one is ignored until OnOpenEnd has run.
            if (IsTextDisplay)
            {
                CommonSE.PlayOK();

                m_arg.OnDirectLoginButton.Invoke();
            }
        }
        private void setArg(Arg arg)
        {
            m_arg = arg;

            // 親の指定
            if( null != Parent )
            {
                transform.SetParent(Parent, false);
            }

            // Assigning through the properties pushes the values into the Text labels. m_arg
            // already points at arg, so the stored strings stay the same.
            UserId = arg.UserId;
            ServerName = arg.ServerName;
        }
        #endregion private
    }
}
