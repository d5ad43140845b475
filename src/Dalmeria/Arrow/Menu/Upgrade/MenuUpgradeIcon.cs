/*
 * Turns presses and holds on an upgrade inventory icon and on its minus option into add and
 * subtract requests to a MenuUpgradeInventoryList. Pointer events only set flags on one of two
 * PointerRepeatDetector instances. Update polls both detectors each frame and calls OnAddInventory
 * or OnSubInventory with this icon's slot number for each reported repeat. It then refreshes the
 * option and button state from the used and stock counts. setInfo must run before the character
 * icon is shown, because Update and refreshIcon use the manager.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Debug;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Upgrade {

    public class MenuUpgradeIcon : MonoBehaviour {

        /// <summary>
        /// Minus option under the icon; Start hooks its pointer events to the subtract detector,
        /// and refreshIcon hides it while none of this icon is used.
        /// </summary>
        [SerializeField]
        private MenuUpgradeInventoryOption m_option;
        public MenuUpgradeInventoryOption Option{
            get {
                return this.m_option;
            }
            set {
                this.m_option = value;
            }
        }

        /// <summary>
        /// 上を押したときのイベント引数
        /// </summary>
        public class IconUpEvent : UnityEvent<int, bool> { }
        /// <summary>
        /// 上を押したときのイベント
        /// </summary>
        private IconUpEvent m_pointer_up = new IconUpEvent();
        /// <summary>
        /// Raised by onPointerUp when the character icon is released, with the icon id and whether
        /// the release counted as a click; Start routes it into the add detector.
        /// </summary>
        public IconUpEvent PointerUp {
            get {
                return this.m_pointer_up;
            }
            set {
                this.m_pointer_up = value;
            }
        }
        public class IconDownEvent : UnityEvent<int> { }
        private IconDownEvent m_pointer_down = new IconDownEvent();
        public IconDownEvent PointerDown {
            get {
                return this.m_pointer_down;
            }
            set {
                this.m_pointer_down = value;
            }
        }
        /// <summary>
        /// ポインタの状態を検出するための構造体
        /// </summary>

        private class PointerRepeatDetector {
            /// <summary>
            /// 検出結果
            /// </summary>
            public struct DetectResult {
                /// <summary>
                /// 繰り返しタップされたか
                /// </summary>
                public bool Repeated {
                    get;
                    set;
                }
                /// <summary>
                /// ポインタが離されたか
                /// </summary>
                public bool PointerUp {
                    get;
                    set;
                }
                /// <summary>
                /// タップ回数
                /// </summary>
                public int RepeatCount {
                    get;
                    set;
                }
                /// <summary>
                /// 一括代入すためのコンストラクタ
                /// </summary>
                public DetectResult(bool detected, int repeat_count) {
                    Repeated = detected;
                    RepeatCount = repeat_count;
                    PointerUp = true;
                }
            }

            /// <summary>
            /// 現在ポインタが押されている
            /// </summary>
            private bool m_is_current_pressed;
            /// <summary>
            /// 前回の押されている情報
            /// </summary>
            private bool m_is_pressed;
            /// <summary>
            /// ポインタが離されたかどうか
            /// </summary>
            private bool m_is_pointer_up;
            /// <summary>
            /// 経過時間
            /// </summary>
            private float m_elapsed;
            /// <summary>
            /// Click flag from the last release; it is cleared when a new press is detected and at
            /// the end of every other Detect call, so it only affects the Detect that follows the
            /// release.
            /// </summary>
            private bool m_is_clicked;
            /// <summary>
            /// リピート回数
            /// </summary>
            private int RepeatCount { get; set; }
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public PointerRepeatDetector()
            {
                m_is_current_pressed = false;// 現在のチェック結果
                m_is_pressed = false;// 前回のチェック結果
                m_elapsed = 0f;
                RepeatCount = 0;
            }

            /// <summary>
            /// ポインタが離されたときの処理
            /// </summary>
            public void OnPointerUp(bool is_clicked) {
                m_is_current_pressed = false;
                m_is_clicked = is_clicked;
                // Resetting elapsed drops any partial hold time, so the next hold waits a full
                // interval before its first repeat.
                m_elapsed = 0f;
                m_is_pointer_up = true;
            }

            /// <summary>
            /// ポインタが押されたときの処理
            /// </summary>
            public void OnPointerDown() {
                m_is_current_pressed = true;
            }

            /// <summary>
            /// 現在の状態を検出する
            /// </summary>
            public DetectResult Detect() {
                // Expected to run once per frame; it compares the pressed state set by the
                // handlers with the state seen on the last call, so a hold yields timed repeats
                // and a release is reported once. A parameterless struct starts with both flags
                // false and RepeatCount 0.
                DetectResult result = new DetectResult();

                // プレスを検知
                if (!m_is_pressed && m_is_current_pressed) {
                    // First frame of a press: the repeat count restarts and no repeat is reported
                    // yet.
                    m_is_pressed = m_is_current_pressed;
                    result.PointerUp = false;
                    m_is_clicked = false;
                    RepeatCount = 0;

                    return result;
                }
                m_is_pressed = m_is_current_pressed;

                // ホールドを検知
                if (m_is_pressed) {
                    this.m_elapsed += Time.deltaTime;
                }

                // プレス回数
                if (!m_is_pointer_up) {
                    // The gap between repeats shrinks during a hold: with RepeatCount 0 the first
                    // repeat waits over 1 s, then 0.5 s, 0.33 s and so on, reaching the 0.05 s
                    // floor at RepeatCount 19 (1/20).
                    float interval = Math.Max(1.0f / (RepeatCount + 1.0f), 0.05f);
                    if (interval < m_elapsed) {
                        RepeatCount++;
                        result.Repeated = true;
                        m_elapsed = 0f;
                    }
                }
                else {
                    result.PointerUp = true;
                    m_is_pointer_up = false;
                    // リピート回数が0のときだけ、かつタップだったとき
                    if (m_is_clicked && RepeatCount == 0) {
                        result.RepeatCount = 1;
                        result.Repeated = true;
                    }
                }

                // This overwrites the tap count set above with the stored repeat total, which is
                // reset when a new press is detected.
                result.RepeatCount = RepeatCount;
                m_is_clicked = false;

                return result;
            }
        }

        /// <summary>
        /// Separate detectors keep the add side (the character icon) and the subtract side (the
        /// minus option) timed independently.
        /// </summary>
        private PointerRepeatDetector m_add_repeat_detector = new PointerRepeatDetector();
        private PointerRepeatDetector m_sub_repeat_detector = new PointerRepeatDetector();

        private int m_my_no = 0;
        private MenuUpgradeInventoryList m_manager_class;
        // Use this for initialization
        void Awake () {
            
        }

        // Use this for initialization
        void Start () {

            this.m_option.OnPointerDownEvent.AddListener(this.OnMinusButtonDown);
            this.m_option.OnPointerUpEvent.AddListener(this.OnMinusButtonUp);
            this.PointerDown.AddListener(this.OnIconPointerDown);
            this.PointerUp.AddListener(this.OnIconPointerUp);
        }
        
        // Update is called once per frame
        void Update () {
            // アイテムが表示していたら。
            if (m_char_icon.gameObject.active){
                // アイテム追加の判定
                PointerRepeatDetector.DetectResult add_result = this.m_add_repeat_detector.Detect();
                if (add_result.Repeated) {
                    // Called once per reported repeat, so a hold can add several times across
                    // frames but at most once per frame.
                    this.m_manager_class.OnAddInventory(this.m_my_no);
                }
                // アイテム削減の判定
                PointerRepeatDetector.DetectResult sub_result = this.m_sub_repeat_detector.Detect();
                if (sub_result.Repeated) {
                    this.m_manager_class.OnSubInventory(this.m_my_no);
                }

                this.refreshIcon();
            }
            else{ // チップアイコンが非表示になっていたら。

                // While the character icon is hidden, it is shown only once a UI raycast at the
                // centre of this object's Image hits something; nothing happens without a current
                // EventSystem or an Image.
                EventSystem eventSystem = EventSystem.current;
                if (eventSystem != null)
                {
                    PointerEventData pointerEventData = new PointerEventData(eventSystem);
                    pointerEventData.Reset();

                    var graphic = GetComponent<Image>();
                    if (graphic != null)
                    {
                        Vector2 offsetCenter = graphic.GetPixelAdjustedRect().center;
                        Vector3 worldCenter = graphic.rectTransform.TransformPoint(offsetCenter);
                        // The Image's rect centre is taken from local to world space and then to
                        // screen pixels using the canvas camera, giving the point to raycast.
                        Vector2 position = RectTransformUtility.WorldToScreenPoint(graphic.canvas.worldCamera, worldCenter);
                        pointerEventData.position = position;

                        var results = new List<RaycastResult>();
                        eventSystem.RaycastAll(pointerEventData, results);

                        // With no hits, FirstOrDefault returns a default RaycastResult whose
                        // gameObject is null, so the check below also covers an empty list.
                        RaycastResult graphicRaycastResult = results.FirstOrDefault(x => x.gameObject != null);
                        if (graphicRaycastResult.gameObject != null)
                        {
                            // Once active, Update takes the first branch on later frames; moving
                            // the option to the last sibling draws it on top.
                            this.m_char_icon.gameObject.SetActive(true);
                            this.Option.transform.SetAsLastSibling();
                            // The character icon's press and release are forwarded through
                            // onPointerDown and onPointerUp to this icon's own events.
                            this.m_char_icon.GetComponent<MenuInventoryIcon>().PointerDown.AddListener(onPointerDown);
                            this.m_char_icon.GetComponent<MenuInventoryIcon>().PointerUp.AddListener(onPointerUp);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 押したときのアイコン設定
        /// </summary>
        void onPointerDown(int id) {
            this.PointerDown.Invoke(id);
        }
        /// <summary>
        /// 上を押したときのアイコン設定
        /// </summary>
        void onPointerUp(int id, bool is_clicked) {
            this.PointerUp.Invoke(id, is_clicked);
        }
        [SerializeField]
        private CharIcon m_char_icon;
        [SerializeField]
        private MenuInventoryIcon m_icon;

        /// <summary>
        /// アイコンIDを取得もしくは設定する
        /// </summary>
        public int IconId {
            get { return this.m_char_icon.IconId; }
            set {
                this.m_char_icon.IconId = value;
                this.m_char_icon.OwnedCount = MenuInventoryDataUtility.GetStockCount( value );
            }
        }
        /// <summary>
        /// 所持数を取得もしくは設定する
        /// </summary>
        public int OwnedCount
        {
            get { return this.m_char_icon.OwnedCount; }
            set { this.m_char_icon.OwnedCount = value; }
        }
        /// <summary>
        /// アイコンを最新状態にする
        /// </summary>
        public void Refresh() {
            int count = MenuInventoryDataUtility.GetStockCount(this.m_char_icon.IconId);
            this.m_char_icon.OwnedCount = count;
        }
        /// <summary>
        /// 管理されるクラス
        /// </summary>
        public void setInfo(MenuUpgradeInventoryList manager, int myNo) {
            this.m_manager_class = manager;
            this.m_my_no = myNo;

        }

        private void refreshIcon()
        {
            // Example with 3 in stock: used 0 hides the minus option and blocks its raycasts, used
            // 1 or 2 shows it with the button enabled, and used 3 shows it but disables the button
            // and applies the NotEnough effect.
            int num = this.m_manager_class.GetUsedCount( this.IconId );
            bool show = (1 <= num);
            // アルファ と レイキャストを切り替える
            this.m_option.gameObject.GetComponent<CanvasGroup>().alpha = (show ? 1.0f : 0.0f);
            this.m_option.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = (show);

            bool enabled = num < MenuInventoryDataUtility.GetStockCount( this.IconId );
            this.m_char_icon.gameObject.GetComponent<Button>().enabled = enabled;
            this.m_char_icon.Effect = (enabled) ? CharIcon.EffectType.None : CharIcon.EffectType.NotEnough;
        }

        /// <summary>
        /// These handlers only feed the detectors; the actual add or subtract happens in Update.
        /// </summary>
        public void OnIconPointerUp(int icon_id, bool is_clicked)
        {
            // チェックを開始する
            this.m_add_repeat_detector.OnPointerUp( is_clicked );
        }
        public void OnIconPointerDown(int icon_id)
        {
            // チェックを開始する
            this.m_add_repeat_detector.OnPointerDown();
        }
        public void OnMinusButtonUp(bool is_clicked)
        {
            this.m_sub_repeat_detector.OnPointerUp( is_clicked );
        }

        public void OnMinusButtonDown()
        {
            this.m_sub_repeat_detector.OnPointerDown();
        }
    }
}
