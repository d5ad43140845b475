/*
 * A title-screen window with four exits: code input, Facebook, platformer, or close. Instantiate
 * clones the Resources prefab and, when Arg.Parent is set, reparents it without keeping its world
 * placement. Each button handler plays a sound, stores one ResultType and calls the required
 * BaseWindow's OnClose. The choice reaches Arg.OnFinished only from OnDestroy, so listeners
 * receive it once the object is destroyed, not when the button is pressed.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Title
{
    [RequireComponent(typeof(Utility.UI.BaseWindow))]
    public class MenuTitleTakeOverPlanSelect : MonoBehaviour
    {
        #region class
        /// <summary>
        /// Parent has a private setter, so outside code can set it only through the chained
        /// SetParent. OnFinished listeners receive the chosen ResultType.
        /// </summary>
        [System.Serializable]
        public class Arg
        {
            #region field
            [SerializeField]
            private RectTransform m_parent = null;
            [SerializeField]
            private OnFinishedEvent m_on_finished = new OnFinishedEvent();
            #endregion field


            #region accessor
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
            #endregion public
        }
        #endregion class


        #region enum
        public enum ResultType
        {
            CLOSE,
            CODE_INPUT,
            FACEBOOK,
            PLATFORMER,
        }
        #endregion enum


        #region class(UnityEvent)
        [System.Serializable]
        public class OnFinishedEvent : UnityEngine.Events.UnityEvent<ResultType> { }
        #endregion class(UnityEvent)


        #region consts
        private const string PREFAB_PATH = "Menu/Title/Prefabs/MenuTitleTakeOverPlanSelect";
        #endregion consts


        #region field
        [SerializeField]
        private Arg m_arg = null;
        [SerializeField, HideInInspector]
        private Utility.UI.BaseWindow m_base_window = null;
        // 結果
        [SerializeField]
        private ResultType m_result;
        [SerializeField]
        private UnityEngine.UI.InputField m_account_id;
        [SerializeField]
        private UnityEngine.UI.InputField m_passcode;
        #endregion field


        private MenuTitleTakeOverPlanSelect()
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
        #endregion accessor


        #region public
        /// <summary>
        /// The returned window has already been reparented, and no result has been chosen yet.
        /// </summary>
        public static MenuTitleTakeOverPlanSelect Instantiate(Arg arg)
        {
            var go = (GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH));
            var result = go.GetComponent<MenuTitleTakeOverPlanSelect>();

            result.setArg(arg);
            return result;
        }
        public static void Destroy(MenuTitleTakeOverPlanSelect arg)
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
            // Reports the ResultType stored by the last button handler. If no handler ran, this is
            // CLOSE, the enum's first value, unless the prefab serializes another value.
            OnFinished.Invoke(Result);
        }
        #endregion UnityMessage


        #region private
        public void OnCodeInput()
        {
            CommonSE.PlaySelect();

            // Set before OnClose, so the value is already in place whenever destruction triggers
            // OnDestroy.
            Result = ResultType.CODE_INPUT;
            m_base_window.OnClose();
        }
        public void OnFacebook()
        {
            CommonSE.PlaySelect();

            Result = ResultType.FACEBOOK;
            m_base_window.OnClose();
        }
        public void OnPlatformer()
        {
            CommonSE.PlaySelect();

            Result = ResultType.PLATFORMER;
            m_base_window.OnClose();
        }
        public void OnClose()
        {
            // Closing plays the cancel sound, while the other three choices play the select sound.
            CommonSE.PlayCancel();

            Result = ResultType.CLOSE;
            m_base_window.OnClose();
        }
        private void setArg(Arg arg)
        {
            m_arg = arg;

            // 親の指定
            if (null != Parent)
            {
                transform.SetParent(Parent, false);
            }
        }
        #endregion private
    }
}
