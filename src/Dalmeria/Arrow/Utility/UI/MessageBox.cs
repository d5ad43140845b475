/*
 * Builds a dialog from an Arg description, runs its open and close lifecycle, and reports the
 * pressed button through a UnityEvent. Instantiate creates the frame, either from a Resources
 * prefab named by the frame type or from a prefab given directly. It then fills the texts through
 * setArg and parents the box under the front UI object. Button handlers act only after OnOpenEnd
 * has set IsTextDisplay. With auto fade-out, they start the Exit animation, OnCloseEnd destroys
 * the GameObject and OnDestroy reports Result to OnFinished. Without auto fade-out, they report at
 * once and leave the box in place.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Utility.UI
{
    /// <summary>
    /// メッセージボックス
    /// ゲーム進行時に当たり前のようにこれを利用したウィンドウを表示する
    /// </summary>
    public class MessageBox : MonoBehaviour
    {
        /// <summary>プレハブがあるリソースフォルダを示す継続フォルダパス</summary>
        const string PREFAB_DIR = "Utility/UI/MessageBox/";

        /// <summary>表示する情報</summary>
        [SerializeField]
        MessageBox.Arg m_arg;

        /// <summary>呼び出し側から表示を消して、シーンが破棄される時には表示できないのでこのフラグは消して設定する</summary>
        [SerializeField]
        bool m_is_frame_display; // IsFrameDisplay

        /// <summary>呼び出し側からは挙動を見て知るしかないのでこのフラグが要る</summary>
        [SerializeField]
        bool m_is_text_display;	// IsTextDisplay

        /// <summary>アニメータ参照。本体のオブジェクトは中身入れ替え中だったりで参照まわりが迷子になることがあるので別のオブジェクトに持たせておく</summary>
        [SerializeField]
        Animator m_animator;

        /// <summary>メッセージ表示要素</summary>
        [SerializeField]
        Text m_message_text;

        /// <summary>タイトル表示要素</summary>
        [SerializeField]
        Text m_title_text;

        /// <summary>OKボタンテキスト</summary>
        [SerializeField]
        Text m_ok_text;

        /// <summary>YESボタンテキスト</summary>
        [SerializeField]
        Text m_yes_text;

        /// <summary>NOボタンテキスト</summary>
        [SerializeField]
        Text m_no_text;

        /// <summary>効果音を鳴らすかどうか</summary>
        [SerializeField]
        bool m_is_play_SE = true;

        /// <summary>結果</summary>
        [SerializeField]
        ResultType m_result = ResultType.CANCEL; // Result

        /// <summary>
        /// Unity creates MonoBehaviours through Instantiate or AddComponent, and the private
        /// constructor keeps outside code from calling new on this type.
        /// </summary>
        private MessageBox()
        {
        }

        /// <summary>表示するメッセージ</summary>
        public String Message{ get{ return m_arg.Message; } }
        /// <summary>表示するタイトル</summary>
        public String Title { get{ return m_arg.Title; } }
        /// <summary>OKボタンに表示するテキスト</summary>
        public String OkButtonLabel { get{ return m_arg.OkButtonLabel; } }
        /// <summary>YESボタンに表示するテキスト</summary>
        public String YesButtonLabel { get{ return m_arg.YesButtonLabel; } }
        /// <summary>NOボタンに表示するテキスト</summary>
        public String NoButtonLabel { get{ return m_arg.NoButtonLabel; } }
        /// <summary>背景テクスチャを指定するフォルダ名（パスの一部としてプレハブ読み込みに利用されるので、/はつけないで＆制約に怒られてインスペクタで修正不可になるので、変数として設定して参照する）</summary>
        public String FrameType { get{ return m_arg.FrameType; } }
        /// <summary>キャンセルを可能かどうか（Androidのハードウェア「決定」キー相当のメッセージを利用する場合は無条件で受け付けるのでこれを利用して防ぐ）</summary>
        public bool IsCancelable{ get{ return m_arg.IsCancelable; } set{ m_arg.IsCancelable = value; } }
        /// <summary>操作の結果が返ってくるデリゲートを設定する</summary>
        public OnFinishedEvent OnFinished{ get{ return m_arg.OnFinished; } set{ m_arg.OnFinished = value; } }
        /// <summary>結果を受け取ったら、結果を出して、フェードアウトも差して、自動的にその後完全に消滅させる</summary>
        public bool AutoFadeoutStart{ get{ return m_arg.AutoFadeoutStart; } set{ m_arg.AutoFadeoutStart = value; } }

        /// <summary>呼び出し側から表示を消して、シーンが破棄される時には表示できないのでこのフラグは消して設定する</summary>
        public bool IsFrameDisplay{ get{ return m_is_frame_display; } set{ m_is_frame_display = value; } }

        /// <summary>呼び出し側から挙動を見て知る材料</summary>
        public bool IsTextDisplay{ get{ return m_is_text_display; } set{ m_is_text_display = value; } }

        /// <summary>効果音を再生するかどうか</summary>
        public bool IsPlaySE{ get{ return m_is_play_SE; } set{ m_is_play_SE = value; } }

        /// <summary>結果</summary>
        public ResultType Result{ get{ return m_result; } private set{ m_result = value; } }

        /// <summary>
        /// インスタンスを作成する
        /// </summary>
        /// <param name="arg"></param>
        public static MessageBox Instantiate(MessageBox.Arg arg)
        {
            // Stays null when the frame type names no Resources asset, when the loaded object has
            // no MessageBox, or when neither frame source is set. The caller receives that null. A
            // non-empty frame type wins over FramePrefab, and because Arg starts with the frame
            // type "BasicOk", FramePrefab is reached only after SetFramePrefab has cleared the
            // type.
            MessageBox instance = null;

            // fetch frame prefab
            if(!string.IsNullOrEmpty(arg.FrameType))
            {
                // 継続パスを完成させる
                string res_path = MessageBox.PREFAB_DIR + arg.FrameType;

                // インスタンス生成
                UnityEngine.Object prefab = Resources.Load(res_path); // 利用するバイナリへの参照つきで取ってくる
                // Resources.Load returns null for a missing path. For example, the frame type
                // "BasicYesNo" looks up "Utility/UI/MessageBox/BasicYesNo".
                if(prefab != null)
                {
                    var go = UnityEngine.Object.Instantiate(prefab) as GameObject; // シーンに反映されるようにインスタンスを作っておく
                    instance = go.GetComponent<MessageBox>();
                }
            }
            else if(arg.FramePrefab != null)
            {
                // インスタンス生成
                var go = UnityEngine.Object.Instantiate(arg.FramePrefab) as GameObject; // シーンに反映されるようにインスタンスを作っておく
                // FramePrefab is instantiated the same way. Arg's setters empty it whenever a
                // frame type is set.
                instance = go.GetComponent<MessageBox>();
            }

            if(instance != null)
            {
                // The Arg is stored by reference, so later changes to it, such as listeners added
                // through OnFinished, reach this box.
                instance.setArg(arg);

                // 一番前の親ギャラを見つけて親子関係を作る
                var front_gallery = ResidentUI2D.GetFrontGameObject();
                // If ResidentUI2D returns no front object, the box keeps the placement Instantiate
                // gave it.
                if(front_gallery)
                {
                    // Passing worldPositionStays as false keeps the prefab's local layout values
                    // relative to the new parent instead of preserving its world placement.
                    instance.transform.SetParent(front_gallery.transform, false);
                }
            }
            return instance;
        }

        public static void Destroy(MessageBox arg)
        {
            // Destroys the whole GameObject, not only this component, and that in turn runs
            // OnDestroy below.
            GameObject.Destroy(arg.gameObject);
        }

        /// <summary>フレームへ伝えてフェードアウトを開始させる</summary>
        public void StartFadeout()
        {
            m_animator.SetBool("Exit", true);

            // Clearing IsTextDisplay at once makes every button handler ignore further presses
            // while the box fades out.
            IsTextDisplay = false;
        }

        /// <summary>初期化用。スクリプトが有効化された直後に呼ばれる。
        /// 生成時に画面にメッセージを出す必要が生じたかもしれないので、
        /// 画面に表示するモノも決める</summary>
        public void Awake()
        {
            // The box starts with its buttons inert. IsTextDisplay stays false until OnOpenEnd is
            // called, so presses during the opening are ignored.
            IsFrameDisplay = true;
            IsTextDisplay  = false;
        }

        /// <summary>終了用。無効化されるとき直前に呼ばれる。
        /// 生成には時間がかかるが、なんかの物理演算や描画に利用するでもないメッセージボックスに置き換わるほど頻繁に更新していないので１度の生成で足りるのを利用して、
        /// 再度更新で出すときは無視するように仕上げておく</summary>
        public void OnDestroy()
        {
            IsFrameDisplay = false;

            // With auto fade-out, the result is delivered only here, as the box is destroyed. If
            // the box is destroyed before any button press, listeners receive the initial CANCEL
            // result.
            if(AutoFadeoutStart)
            {
                OnFinished.Invoke(this.Result);
            }
        }

        /// <summary>オープンエンド時に呼ばれる</summary>
        public void OnOpenEnd()
        {
            IsTextDisplay = true;
        }

        /// <summary>クローズエンド時に呼ばれる</summary>
        public void OnCloseEnd()
        {
            // This resolves to the static MessageBox.Destroy above, so the entire GameObject goes
            // and OnDestroy then reports the result.
            Destroy(this);
        }

        /// <summary>ボタンのコールバック</summary>
        public void OnOk()
        {
            // Presses are ignored until OnOpenEnd has run, and again once fade-out has begun.
            if(IsTextDisplay)
            {
                if(m_is_play_SE)
                {
                    Miscellaneous.CommonSE.PlayOK();
                }
                Result = ResultType.OK;
                // With auto fade-out, the result goes out later from OnDestroy. Otherwise it goes
                // out now and the box stays open with IsTextDisplay still true, so another press
                // reports again.
                if(AutoFadeoutStart)
                {
                    StartFadeout();
                }
                else
                {
                    OnFinished.Invoke(this.Result);
                }
            }

        }
        /// <summary>ボタンのコールバック</summary>
        public void OnCancel()
        {
            // Cancel also requires IsCancelable, and a non-cancelable box ignores it entirely,
            // without sound or result.
            if(IsTextDisplay && IsCancelable)
            {
                if(m_is_play_SE)
                {
                    Miscellaneous.CommonSE.PlayCancel();
                }
                Result = ResultType.CANCEL;
                if(AutoFadeoutStart)
                {
                    StartFadeout();
                }
                else
                {
                    OnFinished.Invoke(this.Result);
                }
            }
        }

        /// <summary>ボタンのコールバック</summary>
        public void OnYes()
        {
            // Same flow as OnOk, with result YES and the OK sound.
            if(IsTextDisplay)
            {
                if(m_is_play_SE)
                {
                    Miscellaneous.CommonSE.PlayOK();
                }
                Result = ResultType.YES;
                if(AutoFadeoutStart)
                {
                    StartFadeout();
                }
                else
                {
                    OnFinished.Invoke(Result);
                }
            }
        }

        /// <summary>ボタンのコールバック</summary>
        public void OnNo()
        {
            // Same flow as OnOk, with result NO and the cancel sound.
            if(IsTextDisplay)
            {
                if(m_is_play_SE)
                {
                    Miscellaneous.CommonSE.PlayCancel();
                }
                Result = ResultType.NO;
                if(AutoFadeoutStart)
                {
                    StartFadeout();
                }
                else
                {
                    OnFinished.Invoke(Result);
                }
            }
        }

        /// <summary>ボタンのコールバック</summary>
        public void OnClose()
        {
            // Same flow as OnOk, with result CLOSE and the cancel sound.
            if(IsTextDisplay)
            {
                if(m_is_play_SE)
                {
                    Miscellaneous.CommonSE.PlayCancel();
                }
                Result = ResultType.CLOSE;
                if(AutoFadeoutStart)
                {
                    StartFadeout();
                }
                else
                {
                    OnFinished.Invoke(Result);
                }
            }
        }

        /// <summary>表示情報を入れ替えて再設定</summary>
        private void setArg(MessageBox.Arg arg)
        {
            // Only Instantiate calls setArg, so the texts are written once at creation.
            m_arg = arg;

            // Each text is overwritten only when the target Text exists and the Arg value is
            // non-empty, so labels built into the prefab remain as defaults.
            if(m_message_text && !string.IsNullOrEmpty(Message)) { m_message_text.text = Message; }
            if(m_title_text   && !string.IsNullOrEmpty(Title))   { m_title_text.text = Title; }
            if(m_ok_text      && !string.IsNullOrEmpty(OkButtonLabel)) { m_ok_text.text = OkButtonLabel; }
            if(m_yes_text     && !string.IsNullOrEmpty(YesButtonLabel)) { m_yes_text.text = YesButtonLabel; }
            if(m_no_text      && !string.IsNullOrEmpty(NoButtonLabel)) { m_no_text.text = NoButtonLabel; }
        }

        /// <summary>引数をクラス化して簡略化</summary>
        [Serializable]
        public class Arg
        {
            /// <summary>表示情報</summary>
            [SerializeField]
            string m_message;
            [SerializeField]
            string m_title;
            [SerializeField]
            string m_ok_button_label;
            [SerializeField]
            string m_yes_button_label;
            [SerializeField]
            string m_no_button_label;

            /// <summary>背景フレームの指定</summary>
            [SerializeField]
            GameObject  m_frame_prefab;
            /// <summary>プレハブ指定がない場合は、ベースのフレーム画像を指定し、なんの画像も表示しない透明フレームを利用して、カスタムフレームを作る</summary>
            [SerializeField]
            string  m_frame_type = "BasicOk"; // データとしてちゃんと初期化されないので、継続指定もできなくなっている

            /// <summary>操作・それ以外
            /// キャンセルを可能かどうか（Androidのハードウェア「決定」キー相当のメッセージを利用する場合は無条件で受け付けるのでこれを利用して防ぐ）</summary>
            [SerializeField]
            bool  m_is_cancelable = true;

            /// <summary>結果が返ってくるデリゲートを設定する</summary>
            [SerializeField]
            OnFinishedEvent m_on_finished = new OnFinishedEvent();
            /// <summary>結果を受け取ったら、結果を出して、フェードアウトも差して、自動的にその後完全に消滅させる</summary>
            [SerializeField]
            bool  m_auto_fadeout_start = true;


            public Arg()
            {}

            /// <summary>
            /// Message and Title have private setters, so outside code fills them only through
            /// these constructors or the Set methods.
            /// </summary>
            public Arg(String message)
            {
                Message = message;
            }
            public Arg(String message, String title)
            {
                Message = message;
                Title = title;
            }


            public String Message { get{ return m_message; } private set{ m_message = value; } }
            public String Title { get{ return m_title; } private set{ m_title = value; } }
            public String OkButtonLabel { get{ return m_ok_button_label; } private set{ m_ok_button_label = value; } }
            public String YesButtonLabel { get{ return m_yes_button_label; } private set{ m_yes_button_label = value; } }
            public String NoButtonLabel { get{ return m_no_button_label; } private set{ m_no_button_label = value; } }
            /// <summary>背景テクスチャを指定するフォルダ名（パスの一部としてプレハブ読み込みに利用されるので、/はつけないで＆制約に怒られてインスペクタで修正不可になるので、変数として設定して参照する）</summary>
            public String FrameType { get{ return m_frame_type; } private set{ m_frame_type = value; m_frame_prefab = null; } }
            /// <summary>
            /// Setting a prefab clears the frame type, and setting a frame type clears the prefab.
            /// Through these setters, Instantiate sees at most one source.
            /// </summary>
            public GameObject  FramePrefab{ get{ return m_frame_prefab; } private set{ m_frame_prefab = value; m_frame_type = string.Empty; } }
            /// <summary>キャンセルを可能かどうか（Androidのハードウェア「決定」キー相当のメッセージを利用する場合は無条件で受け付けるのでこれを利用して防ぐ）</summary>
            public bool IsCancelable{ get{ return m_is_cancelable; } set{ m_is_cancelable = value; } }
            /// <summary>操作の結果が返ってくるデリゲートを設定する</summary>
            public OnFinishedEvent OnFinished{ get{ return m_on_finished; } set{ m_on_finished = value; } }
            /// <summary>結果を受け取ったら、結果を出して、フェードアウトも差して、自動的にその後完全に消滅させる</summary>
            public bool AutoFadeoutStart{ get{ return m_auto_fadeout_start; } set{ m_auto_fadeout_start = value; } }


            /// <summary>
            /// Each Set method returns this so calls can be chained, as QuitHardwareBackButton
            /// does.
            /// </summary>
            public Arg SetMessage(string message) { Message = message; return this; }

            public Arg SetTitle(string title) { Title = title; return this; }

            public Arg SetOkButtonLabel(string label) { OkButtonLabel = label; return this; }

            public Arg SetYesButtonLabel(string label) { YesButtonLabel = label; return this; }

            public Arg SetNoButtonLabel(string label) { NoButtonLabel = label; return this; }

            public Arg SetFrameType(string frame_type) { FrameType = frame_type; return this; }

            public Arg SetFramePrefab(GameObject frame_prefab) { FramePrefab = frame_prefab; return this; }

            public Arg SetCancelable(bool is_cancelable) { IsCancelable = is_cancelable; return this; }

            /// <summary>
            /// Listeners accumulate on this one event object, and nothing in this class removes
            /// them.
            /// </summary>
            public Arg AddOnFinished(UnityAction<ResultType> call) { OnFinished.AddListener(call); return this; }

            public Arg SetAutoFadeoutStart(bool auto_fadeout_start) { AutoFadeoutStart = auto_fadeout_start; return this; }
        }

        /// <summary>
        /// これがないとプロパティでイベントを登録できない
        /// </summary>
        [Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType>
        {    
        }

        /// <summary>
        /// ユーザーのボタン操作の結果
        /// </summary>
        public enum ResultType
        {
            /// <summary>
            /// Result starts as CANCEL, and OnDestroy reports that value when no button was
            /// pressed.
            /// </summary>
            OK,
            CLOSE,
            YES,
            NO,
            CANCEL,
        }
    }
}
