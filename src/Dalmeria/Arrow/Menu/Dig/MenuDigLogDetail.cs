/*
 * Opens a popup that shows the detail log of one dig-cave battle series. A caller creates it
 * through Instansiate, which places it under the resident UI and starts Initialize. Initialize
 * fetches the log through the base manager, fills the header and adds one MenuDigLogDetailItem row
 * per battle. Closing only works after the open animation has signalled OnOpenEnd. OnClose then
 * starts the exit animation, and OnCloseEnd reports Result to OnFinished listeners and destroys
 * the popup.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Battle;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine.UI;



/// <summary>
/// メニューダイグのログ管理クラスの説明
/// </summary>
namespace Dalmeria.Arrow.Menu.Dig
{
    public class MenuDigLogDetail : MonoBehaviour
	{

        /// <summary>結果通知イベント</summary>
        [System.Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType> { }

        /// <summary>選択結果通知用OnFinishedイベント</summary>
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();
        /// <summary>選択結果通知用OnFinishedイベント</summary>
        public OnFinishedEvent OnFinished
        {
            get
            {
                return m_on_finished;
            }
            set
            {
                m_on_finished = value;
            }
        }

        public enum ResultType
        {
            OK,
            CLOSE,
            CANCEL
        }
        //結果表示用obj
        [SerializeField]
        private GameObject[] m_result_image;

        //アバターアイコン
        [SerializeField]
        private AvatarIcon m_avatar_icon;
        //名前テキスト
        [SerializeField]
        private Text m_name_text;
        //情報テキスト
        [SerializeField]
        private Text m_info_text;

        [SerializeField]
        private Animator m_animator;

        //生成オブジェクトをスポーンさせる親オブジェクト
        [SerializeField]
        private Transform m_parent_obj;

        //テキスト表示管理用
        private bool m_text_display = false;
        /// <summary>
        /// Stays false until OnOpenEnd sets it, and OnClose ignores input while it is false, so the
        /// popup can't be closed during its open animation.
        /// </summary>
        public bool IsTextDisplay
        {
            get
            {
                return m_text_display;
            }
            set
            {
                m_text_display = value;
            }
        }

        //結果
        [SerializeField]
        private ResultType m_result = ResultType.CANCEL;
        public ResultType Result
        {
            get
            {
                return m_result;
            }
            private set
            {
                m_result = value;
            }
        }

        private MenuDigBaseManger m_base_manager = null;
        private Dalmeria.Arrow.Utility.Json.ApiArrowCaveLogDetailReceive.JSONData m_log_detail = new Dalmeria.Arrow.Utility.Json.ApiArrowCaveLogDetailReceive.JSONData();
        //MenuDigLogDetailインスタンス化関数
        public static MenuDigLogDetail Instansiate(MenuDigBaseManger bmanager, long log_id, int avatar_id, string user_name, int user_level, int result_typee)
        {
            string path = "Menu/Dig/Prefabs/DigLogDetail";
            // StartCoroutine runs Initialize at once up to its first yield, which sends the log
            // request. The method returns right away, so the caller can subscribe to OnFinished
            // before the popup closes.
            GameObject obj = Instantiate(Resources.Load(path)) as GameObject;
            MenuDigLogDetail script = obj.GetComponent<MenuDigLogDetail>();
            script.StartCoroutine(script.Initialize(bmanager, log_id, avatar_id, user_name, user_level, result_typee));
            // Passing false as the second argument keeps the prefab's local layout values under
            // the "Middle" container.
            script.GetComponent<RectTransform>().SetParent(ResidentUI2D.GetMainGameObject().transform.FindChild("Middle"), false);
            return script;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private IEnumerator Initialize(
            MenuDigBaseManger bmnger,
            long log_id,
            int avatar_id,
            string user_name,
            int user_level,
            int result_typee)
        {
            m_base_manager = bmnger;
            // The caller waits for the request to finish. On failure only a log line is written,
            // and m_log_detail keeps its earlier value, so the rows below are built from that
            // value.
            yield return m_base_manager.RequestCaveLogDetail(log_id, (bool success, Dalmeria.Arrow.Utility.Json.ApiArrowCaveLogDetailReceive.JSONData received) =>
            {
                if (success)
                {
                    m_log_detail = received;
                }
                else
                    DebugLog.Use9528("NetWorkError", DebugLog.Level.INFO);
                return;
            });

            setLogStatus(avatar_id, user_name, user_level, result_typee);
            //ログ詳細作成
            for (int i = 0; i < m_log_detail.logDetails.Count; i++)
            {
                var detail = MenuDigLogDetailItem.Instantiate(m_parent_obj);
                // A win value of 0 marks the challenger as the winner, and 1 marks the defender.
                // The index i is the round number passed to each row.
                detail.SetChallengerData(m_log_detail.logDetails[i].attack, m_log_detail.logDetails[i].win == 0);
                detail.SetDeffenceData(m_log_detail.logDetails[i].defense, i, m_log_detail.logDetails[i].win == 1);

            }
            yield break;
        }/// <summary>
         /// ログステータスの設定
         /// </summary>
        private void setLogStatus(int avatar_id, string user_name, int user_level, int result_type)
        {
            // result_type must be a valid index into m_result_image. Only that one image is
            // switched on, and the others keep their prefab state.
            m_result_image[result_type].SetActive(true);
            m_name_text.text = user_name;
            m_name_text.gameObject.SetActive(true);
            m_avatar_icon.IconId = avatar_id;
            m_avatar_icon.Level = user_level;
        }

        public void OnOpenEnd()
        {
            IsTextDisplay = true;
        }

        /// <summary>
        /// Plays the cancel sound, records CLOSE and starts the exit animation. OnCloseEnd finishes
        /// the close when that animation ends.
        /// </summary>
        public void OnClose()
        {
            if (IsTextDisplay)
            {
                CommonSE.PlayCancel();
                Result = ResultType.CLOSE;
                startFadeout();
            }
        }
        //フェードアウト開始
        private void startFadeout()
        {
            m_animator.SetBool("Exit", true);


        }

        public void OnCloseEnd()
        {
            // Listeners get Result before Destroy is requested on this object.
            OnFinished.Invoke(Result);
            Destroy(this.gameObject);
        }
    }
}
