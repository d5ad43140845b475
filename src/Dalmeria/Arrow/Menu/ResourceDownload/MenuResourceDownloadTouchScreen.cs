/*
 * Touch screen shown after downloading, built from a prefab in Resources and configured through a
 * fluent Arg that also owns its four events. It shows a user id and a server name, and its touch,
 * restore and server change handlers invoke the matching event only after OnOpenEnd has set
 * IsTextDisplay, so taps during the open animation do nothing. Closing follows the same path as
 * the progress bar: OnCloseEnd destroys the object and OnDestroy invokes OnFinished. Interactive
 * switches input for the whole panel through a CanvasGroup.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.ResourceDownload
{

    public class MenuResourceDownloadTouchScreen : MonoBehaviour
    {


        /// <summary>
        /// Every setting and event lives here, and the component's properties read and write
        /// through m_arg, so listeners added before Instantiate remain attached.
        /// </summary>
        [Serializable]
        public class Arg
        {
            [SerializeField] private RectTransform m_parent = null;


            /// <summary>
            /// Both values are copied to their text fields by setArg when the screen is created.
            /// </summary>
            [SerializeField] private string m_user_id = string.Empty;
            [SerializeField] private string m_server_name = string.Empty;


            [SerializeField]
            private OnTouchScreenEvent m_on_touch_screen = new OnTouchScreenEvent();

            [SerializeField]
            private OnRestoreEvent m_on_restore = new OnRestoreEvent();

            [SerializeField]
            private OnServerChangeEvent m_on_server_change = new OnServerChangeEvent();

            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();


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

            public OnFinishedEvent OnFinished
            {
                get { return m_on_finished; }
                set { m_on_finished = value; }
            }


            /// <summary>
            /// Each setter returns the same Arg so calls can chain.
            /// </summary>
            public Arg SetParent( RectTransform parent )
            {
                Parent = parent;
                return this;
            }

            public Arg SetUserId( string user_id )
            {
                UserId = user_id;
                return this;
            }

            public Arg SetServerName( string server_name )
            {
                ServerName = server_name;
                return this;
            }

            /// <summary>
            /// Adds to the event rather than replacing it, so several listeners can be registered.
            /// </summary>
            public Arg AddOnTouchScreenButton( UnityAction call )
            {
                OnTouchScreenButton.AddListener( call );
                return this;
            }

            public Arg AddOnRestoreButton( UnityAction call )
            {
                OnRestoreButton.AddListener( call );
                return this;
            }

            public Arg AddOnServerChangeButton( UnityAction call )
            {
                OnServerChangeButton.AddListener( call );
                return this;
            }

            public Arg AddOnFinished( UnityAction call )
            {
                OnFinished.AddListener( call );
                return this;
            }
        }

        [Serializable]
        public class OnTouchScreenEvent : UnityEvent { }

        [Serializable]
        public class OnRestoreEvent : UnityEvent { }

        [Serializable]
        public class OnServerChangeEvent : UnityEvent { }

        [Serializable]
        public class OnFinishedEvent : UnityEvent { }


        // --------------------------------------------------


        private const string PREFAB_PATH = "Menu/ResourceDownload/Prefabs/MenuResourceDownloadTouchScreen";


        // --------------------------------------------------


        [SerializeField]
        private Arg m_arg = null;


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


        // --------------------------------------------------


        private MenuResourceDownloadTouchScreen()
        {
        }


        // --------------------------------------------------


        public RectTransform Parent
        {
            // Needs setArg to have assigned m_arg first.
            get { return m_arg.Parent; }
        }


        public string UserId
        {
            get { return m_arg.UserId; }
            // Writes the Arg value and also shows it on screen when a text field is bound.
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

                if ( m_server_name_text != null )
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
        /// Backed by the CanvasGroup, so false blocks input to every control under it.
        /// </summary>
        public bool Interactive
        {
            get { return m_group.interactable; }
            set { m_group.interactable = value; }
        }



        /// <summary>
        /// Delegates to the Arg, so replacing the event here replaces it in the Arg as well.
        /// </summary>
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


        // --------------------------------------------------


        public static MenuResourceDownloadTouchScreen Instantiate( Arg arg )
        {
            // Loads the prefab, clones it and takes this component from the clone; setArg runs
            // right after.
            MenuResourceDownloadTouchScreen a = ( ( GameObject ) GameObject.Instantiate( Resources.Load( PREFAB_PATH ) ) ).GetComponent<MenuResourceDownloadTouchScreen>();
            a.setArg( arg );

            return a;
        }

        public static void Destroy( MenuResourceDownloadTouchScreen arg )
        {
            GameObject.Destroy( arg.gameObject );
        }

        private void setArg( Arg arg )
        {
            // Must be assigned before the property writes below, since the UserId and ServerName
            // setters go through m_arg.
            m_arg = arg;

            if ( null != this.Parent )
            {
                // Keeps the prefab's local layout under the parent.
                this.transform.SetParent( this.Parent, false );
            }

            // Feeds the Arg's own values back through the setters to push them into the text
            // fields.
            this.UserId = arg.UserId;
            this.ServerName = arg.ServerName;
        }


        // --------------------------------------------------


        public void Awake()
        {
            // The input handlers stay closed until OnOpenEnd sets the text flag.
            this.IsFrameDisplay = true;
            this.IsTextDisplay = false;
        }

        public void OnDestroy()
        {
            this.IsFrameDisplay = false;
            // Fires whenever the object is destroyed, including through OnCloseEnd.
            this.OnFinished.Invoke();
        }

        public void Start()
        {
            // Starts the open animation; OnOpenEnd marks it done.
            m_animator.SetBool( "Open", true );
        }


        public void OnOpenEnd()
        {
            this.IsTextDisplay = true;
        }

        public void OnCloseEnd()
        {
            Destroy( this );
        }


        public void OnTouchScreen()
        {
            // Ignores taps until opening has finished.
            if ( this.IsTextDisplay == false )
            {
                return;
            }


            // Stops the BGM with 0 and plays the game start sound before invoking the listeners.
            AudioManager.StopBGM( 0 );
            CommonSE.PlayGameStart();
            this.OnTouchScreenButton.Invoke();
        }


        public void OnRestore()
        {
            if ( this.IsTextDisplay == false )
            {
                return;
            }


            // Plays the OK sound and invokes the restore listeners; server change below works the
            // same way.
            CommonSE.PlayOK();
            this.OnRestoreButton.Invoke();
        }


        public void OnServerChange()
        {
            if ( this.IsTextDisplay == false )
            {
                return;
            }


            CommonSE.PlayOK();
            this.OnServerChangeButton.Invoke();
        }


        // --------------------------------------------------

    }

}
