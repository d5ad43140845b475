/*
 * Progress bar panel for the download screen, built from a prefab in Resources and configured
 * through a fluent Arg. The bar fills by setting the x scale of a RectTransform, and its text
 * shows a localized message. Its lifecycle runs as follows: Start opens the animator, OnOpenEnd
 * marks the opening done, DestructionRequest closes it, and OnCloseEnd destroys the object.
 * OnDestroy then invokes OnFinished so the owner learns that the bar is gone.
 */
using Dalmeria.Arrow.Utility.Miscellaneous;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace Dalmeria.Arrow.Menu.ResourceDownload
{

    public class MenuResourceDownloadProgressBar : MonoBehaviour
    {

        /// <summary>
        /// Holds the parent and the finished event; the component reads both from here, so
        /// listeners added to the Arg before instantiation stay attached.
        /// </summary>
        [Serializable]
        public class Arg
        {
            [SerializeField] private RectTransform m_parent = null;


            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();


            public RectTransform Parent
            {
                get { return m_parent; }
                private set { m_parent = value; }
            }

            public OnFinishedEvent OnFinished
            {
                get { return m_on_finished; }
                set { m_on_finished = value; }
            }


            /// <summary>
            /// Returns the same Arg so calls can chain, as in new Arg().SetParent(p).
            /// </summary>
            public Arg SetParent( RectTransform parent )
            {
                Parent = parent;
                return this;
            }

            public Arg AddOnFinished( UnityAction call )
            {
                OnFinished.AddListener( call );
                return this;
            }
        }

        [Serializable]
        public class OnFinishedEvent : UnityEvent { }


        // --------------------------------------------------


        private const string PREFAB_PATH = "Menu/ResourceDownload/Prefabs/MenuResourceDownloadProgressBar";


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
        private RectTransform m_progress_bar_value = null;
        [SerializeField]
        private Text m_download_size_text = null;


        // --------------------------------------------------


        private MenuResourceDownloadProgressBar()
        {
        }


        // --------------------------------------------------


        public RectTransform Parent
        {
            // Reads through m_arg, so setArg must have run first.
            get { return m_arg.Parent; }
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
        /// The event is stored in the Arg, so this reads and replaces the same event the Arg holds.
        /// </summary>
        public OnFinishedEvent OnFinished
        {
            get { return m_arg.OnFinished; }
            set { m_arg.OnFinished = value; }
        }


        /// <summary>
        /// The value is the bar's x scale: 0 shows an empty bar and 1 a full one at its prefab
        /// size, while 0.25 scales x to a quarter.
        /// </summary>
        public float Progress
        {
            get { return m_progress_bar_value.localScale.x; }
            private set
            {
                m_progress_bar_value.localScale = new Vector3( value, 1, 1 );
            }
        }

        public string InfoText
        {
            get { return m_download_size_text.text; }
            private set { m_download_size_text.text = value; }
        }


        // --------------------------------------------------


        public static MenuResourceDownloadProgressBar Instantiate( Arg arg )
        {
            // Loads the prefab, clones it and takes this component from the clone; setArg then
            // attaches the Arg and parents the bar.
            MenuResourceDownloadProgressBar a = ( ( GameObject ) GameObject.Instantiate( Resources.Load( PREFAB_PATH ) ) ).GetComponent<MenuResourceDownloadProgressBar>();
            a.setArg( arg );

            return a;
        }

        public static void Destroy( MenuResourceDownloadProgressBar arg )
        {
            // Destroys the whole GameObject, which triggers OnDestroy and so OnFinished.
            GameObject.Destroy( arg.gameObject );
        }


        public void SetInfoText( string text )
        {
            this.InfoText = text;
        }

        /// <summary>
        /// Sets the bar and the text together; the manager calls it with 0 to show the updating
        /// message.
        /// </summary>
        public void SetInfoText( string text, float progress )
        {
            this.Progress = progress;
            this.InfoText = text;
        }

        public void SetDownloadCountProgress( string message, long total_count, long download_count, float progress )
        {
            this.Progress = progress;
            // The localized message receives download_count as argument 0 and total_count as
            // argument 1.
            this.InfoText = LocalizeTable.GetText( message, new object[] { download_count, total_count } );
        }

        public void DestructionRequest()
        {
            // Starts closing; OnCloseEnd later destroys the object.
            m_animator.SetBool( "Open", false );
        }


        // --------------------------------------------------


        public void Awake()
        {
            // Resets the bar and the text before the first frame.
            this.IsFrameDisplay = true;
            this.IsTextDisplay = false;

            this.Progress = 0.0f;
            this.InfoText = string.Empty;
        }

        public void OnDestroy()
        {
            this.IsFrameDisplay = false;
            // Fires however the object is destroyed, whether through the close animation or
            // directly.
            this.OnFinished.Invoke();
        }

        public void Start()
        {
            m_animator.SetBool( "Open", true );
        }


        public void OnOpenEnd()
        {
            // Called when opening ends; it only sets the text flag.
            this.IsTextDisplay = true;
        }

        public void OnCloseEnd()
        {
            Destroy( this );
        }


        // --------------------------------------------------


        private void setArg( Arg arg )
        {
            m_arg = arg;
            

            if ( null != this.Parent )
            {
                // worldPositionStays false keeps the prefab's local layout under the new parent;
                // with no parent the bar stays where Instantiate placed it.
                this.transform.SetParent( this.Parent, false );
            }
        }


        // --------------------------------------------------

    }

}
