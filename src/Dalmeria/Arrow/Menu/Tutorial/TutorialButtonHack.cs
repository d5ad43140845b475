/*
 * Wraps a Button for tutorial use. Awake makes sure the object has a CanvasGroup, remembering
 * whether one existed and what its blocksRaycasts value was. It then turns raycasts off, so the
 * button ignores clicks until Interactive is set true. Clicks are forwarded to OnClick with the
 * button component itself as the argument. Every LateUpdate moves the cursor RectTransform onto
 * the position-control RectTransform. On destruction it unhooks the click, destroys both cursor
 * objects, puts the CanvasGroup back as it found it, and tells the manager through DestroyButton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Tutorial
{
    /// <summary>
    ///  チュートリアル専用ボタン。
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class TutorialButtonHack : MonoBehaviour
    {
        #region class
        /// <summary>
        /// クリック時のデリゲート。
        /// </summary>
        [System.Serializable]
        public class OnClickEvent : UnityEvent<TutorialButtonHack> { }
        #endregion class


        #region enum
        /// <summary>
        /// CanvasGroupアタッチ時の状態。
        /// </summary>
        private enum OldBlockRaycasts
        {
            FALSE,  // 元々無効。
            TRUE,   // 元々有効。
            ADD_COMPONENT,  // アタッチしていない
        }
        #endregion enum


        #region field
        // ボタン
        [SerializeField]
        private Button m_button = null;
        // カーソルの位置を正しく制御するためのRectTransform。
        [SerializeField]
        private RectTransform m_cursor_potiosion_rect_transform = null;
        // カーソルを構成するRectTransform。
        [SerializeField]
        private RectTransform m_cursor_rect_transform = null;
        // マネージャ
        [SerializeField]
        private TutorialManager m_manager = null;
        // CanvasGroup
        [SerializeField]
        private CanvasGroup m_canvas_group = null;
        // CanvasGroup付加前の状態
        [SerializeField]
        private OldBlockRaycasts m_old_block_raycasts;
        /// <summary>
        /// Listeners receive the clicked TutorialButtonHack, so one handler can serve several
        /// buttons.
        /// </summary>
        [SerializeField]
        private OnClickEvent m_on_click = new OnClickEvent();
        // ルート上のどこにいるか。
        [SerializeField]
        private int m_route_index = -1;
        #endregion field


        #region accessor
        /// <summary>
        /// 操作を受け付けるかどうか。
        /// </summary>
        public bool Interactive
        {
            // Works on blocksRaycasts, not interactable, so the button keeps its normal look while
            // pointer input simply passes through it.
            get { return m_canvas_group.blocksRaycasts; }
            set { m_canvas_group.blocksRaycasts = value; }
        }
        public OnClickEvent OnClick
        {
            get { return m_on_click; }
            set { m_on_click = value; }
        }
        /// <summary>
        /// Defaults to -1; nothing in this class reads it.
        /// </summary>
        public int RouteIndex
        {
            get { return m_route_index; }
            set { m_route_index = value; }
        }
        public Button Button
        {
            get { return m_button; }
        }
        /// <summary>
        /// カーソルの位置を正しく制御するためのRectTransform。
        /// </summary>
        public RectTransform CursorPositionRectTransform
        {
            get { return m_cursor_potiosion_rect_transform; }
            set { m_cursor_potiosion_rect_transform = value; }
        }
        /// <summary>
        /// カーソルを構成するRectTransform。
        /// </summary>
        public RectTransform CursorRectTransform
        {
            get { return m_cursor_rect_transform; }
            set { m_cursor_rect_transform = value; }
        }
        /// <summary>
        /// マネージャ。
        /// </summary>
        public TutorialManager Manager
        {
            get { return m_manager; }
            set { m_manager = value; }
        }
        #endregion accessor


        #region unitymessage
        public void Awake()
        {
            // CanvasGroupが存在しない時は付加する。
            attachCanvasGroup();

            // CanvasGroupの操作を初期化
            m_canvas_group.blocksRaycasts = false;
            // Takes the required Button from the object, replacing any reference set in the
            // inspector, before hooking up the click forwarder.
            m_button = GetComponent<Button>();
            m_button.onClick.AddListener(OnClickDelegate);
        }
        public void Start()
        {
            // 特定のタイミングでAwakeが実行されないことがあるため、
            // Startでも初期化する。
            if (m_canvas_group == null)
            {
                attachCanvasGroup();

                // CanvasGroupの操作を初期化
                m_canvas_group.blocksRaycasts = false;
            }
        }
        /// <summary>
        /// 最終的なカーソル位置を決定する。
        /// </summary>
        public void LateUpdate()
        {
            // Running in LateUpdate means the copy uses positions after this frame's Update calls.
            // Both references must be set, or nothing moves.
            if (m_cursor_potiosion_rect_transform != null && m_cursor_rect_transform != null)
            {
                m_cursor_rect_transform.position = m_cursor_potiosion_rect_transform.position;
            }
        }
        public void OnDestroy()
        {
            // The listener is removed first because the Button component may outlive this one.
            m_button.onClick.RemoveListener(OnClickDelegate);

            if (m_cursor_potiosion_rect_transform != null)
            {
                // The cursor objects are destroyed together with this component rather than left
                // in the scene.
                Destroy(m_cursor_potiosion_rect_transform.gameObject);
            }
            if (m_cursor_rect_transform != null)
            {
                Destroy(m_cursor_rect_transform.gameObject);
            }

            // CanvasGroupの状態を戻す。
            detachCanvasGroup();

            if(m_manager != null )
            {
                // The manager is notified last, after the CanvasGroup has been restored.
                m_manager.DestroyButton(this);
            }
        }
        #endregion unitymessage


        #region private
        /// <summary>
        /// クリック時のデリゲート。
        /// </summary>
        private void OnClickDelegate()
        {
            OnClick.Invoke(this);
        }
        /// <summary>
        /// CanvasGroupにアタッチする。
        /// </summary>
        private void attachCanvasGroup()
        {
            // For example, an existing group with blocksRaycasts true records TRUE, one with false
            // records FALSE, and with no group a new one is added and ADD_COMPONENT is recorded.
            CanvasGroup group = GetComponent<CanvasGroup>();
            if (group != null)
            {
                m_canvas_group = group;
                m_old_block_raycasts = group.blocksRaycasts ? OldBlockRaycasts.TRUE : OldBlockRaycasts.FALSE;
            }
            else
            {
                m_canvas_group = gameObject.AddComponent<CanvasGroup>();
                m_old_block_raycasts = OldBlockRaycasts.ADD_COMPONENT;
            }
        }
        /// <summary>
        /// CanvasGroupからデタッチする。
        /// </summary>
        private void detachCanvasGroup()
        {
            // Does nothing when no group is held, so a second call has no effect.
            if (m_canvas_group != null)
            {
                switch (m_old_block_raycasts)
                {
                    case OldBlockRaycasts.ADD_COMPONENT:
                        // A group that this component added is removed rather than reset.
                        Destroy(m_canvas_group);
                        break;
                    case OldBlockRaycasts.TRUE:
                        m_canvas_group.blocksRaycasts = true;
                        break;
                    case OldBlockRaycasts.FALSE:
                        m_canvas_group.blocksRaycasts = false;
                        break;
                    default:
                        break;
                }

                // Clearing the reference is what makes a repeated call do nothing.
                m_canvas_group = null;
            }
        }
        #endregion private
    }
}
