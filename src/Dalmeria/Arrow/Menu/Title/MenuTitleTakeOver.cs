/*
 * A passcode entry dialog for the title screen. The static Instantiate clones it from a Resources
 * prefab and applies the caller's Arg, which reparents the window and prefills the input field
 * from Arg.Passcode. Start then enables the OK button only when the field holds text. OK copies
 * the field back into the Arg and records OK, and the close handler records CANCEL; both then call
 * the required BaseWindow's OnClose. Whenever the object is destroyed, OnDestroy reports the
 * recorded result through Arg.OnFinished, so the caller learns the outcome, and can read the
 * entered passcode from its own Arg, only at destruction.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Title
{
    [RequireComponent(typeof(Utility.UI.BaseWindow))]
    public class MenuTitleTakeOver : MonoBehaviour
    {
        #region class
        [System.Serializable]
        public class Arg
        {
            #region field
            [SerializeField]
            private RectTransform m_parent = null;
            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();
            [SerializeField]
            private string m_passcode = string.Empty;
            #endregion field


            #region accessor
            public RectTransform Parent
            {
                get { return m_parent; }
                set { m_parent = value; }
            }
            public OnFinishedEvent OnFinished
            {
                get { return m_on_finished; }
                set { m_on_finished = value; }
            }
            public string Passcode
            {
                get { return m_passcode; }
                set { m_passcode = value; }
            }
            #endregion accessor


            #region public
            public Arg SetParent(RectTransform parent)
            {
                Parent = parent;
                return this;
            }
            public Arg AddOnFinished(UnityEngine.Events.UnityAction<ResultType> call)
            {
                OnFinished.AddListener(call);
                return this;
            }
            public Arg SetPasscode(string passcode)
            {
                Passcode = passcode;
                return this;
            }
            #endregion public
        }
        #endregion class


        #region enum
        public enum ResultType
        {
            OK,
            CANCEL,
        }
        #endregion enum


        #region class(UnityEvent)
        [System.Serializable]
        public class OnFinishedEvent : UnityEngine.Events.UnityEvent<ResultType> { }
        #endregion class(UnityEvent)


        #region consts
        private const string PREFAB_PATH = "Menu/Title/Prefabs/MenuTitleTakeOver";
        #endregion consts


        #region field
        [SerializeField]
        private Arg m_arg = null;
        [SerializeField, HideInInspector]
        private Utility.UI.BaseWindow m_base_window = null;
        [SerializeField]
        private UnityEngine.UI.Button m_ok_button = null;
        [SerializeField]
        private UnityEngine.UI.InputField m_passcode_field = null;
        /// <summary>
        /// Starts as CANCEL, unless the prefab stores another value, so destroying the dialog
        /// without pressing OK reports CANCEL.
        /// </summary>
        [SerializeField]
        private ResultType m_result = ResultType.CANCEL;
        #endregion field


        private MenuTitleTakeOver()
        {
        }


        #region accessor
        public RectTransform Parent
        {
            get { return m_arg.Parent; }
        }
        public OnFinishedEvent OnFinished
        {
            get { return m_arg.OnFinished; }
            set { m_arg.OnFinished = value; }
        }
        public ResultType Result
        {
            get { return m_result; }
            private set { m_result = value; }
        }
        public string Passcode
        {
            get { return m_arg.Passcode; }
            // The private setter writes into the caller's Arg object, which is how OnOk hands the
            // typed passcode back.
            private set { m_arg.Passcode = value; }
        }
        #endregion accessor


        #region public
        /// <summary>
        /// Loads and clones the prefab, then applies arg before returning. Start has not run yet at
        /// that point, so the OK button state is computed after the prefill.
        /// </summary>
        public static MenuTitleTakeOver Instantiate(Arg arg)
        {
            var go = (GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH));
            var result = go.GetComponent<MenuTitleTakeOver>();

            result.setArg(arg);
            return result;
        }
        public static void Destroy(MenuTitleTakeOver arg)
        {
            GameObject.Destroy(arg.gameObject);
        }
        #endregion public


        #region UnityMessage
        public void Awake()
        {
            m_base_window = GetComponent<Utility.UI.BaseWindow>();
        }
        public void OnDestroy()
        {
            // Runs on every destruction path. It passes OK only if OnOk was the last handler to
            // run; otherwise it passes CANCEL.
            OnFinished.Invoke(Result);
        }
        public void Start()
        {
            OnInputFieldValidation();
        }
        #endregion UnityMessage


        #region private
        /// <summary>
        /// The OK button is interactable only when the field is not empty. For example, "" gives
        /// false and "1234" gives true.
        /// </summary>
        public void OnInputFieldValidation()
        {
            bool valid = true;
            valid = valid && !string.IsNullOrEmpty(m_passcode_field.text);
            m_ok_button.interactable = valid;
        }
        #endregion private


        #region private
        public void OnOk()
        {
            CommonSE.PlaySelect();

            Passcode = m_passcode_field.text;
            Result = ResultType.OK;
            // Result and Passcode are set before closing, so they are already in place when
            // OnDestroy reports them.
            m_base_window.OnClose();
        }
        public void OnClose()
        {
            CommonSE.PlayCancel();

            Result = ResultType.CANCEL;
            m_base_window.OnClose();
        }
        private void setArg(Arg arg)
        {
            m_arg = arg;

            // 親の指定
            if (null != Parent)
            {
                // Passing false keeps the prefab's local position, rotation and scale, rather than
                // preserving its world placement under the new parent.
                transform.SetParent(Parent, false);
            }

            // An empty or null Arg.Passcode leaves the prefab's text as it is, and an unassigned
            // field reference is skipped.
            if(null != m_passcode_field && !string.IsNullOrEmpty(Passcode) )
            {
                m_passcode_field.text = Passcode;
            }
        }
        #endregion private
    }
}
