/*
 * When the Escape key is released, simulates a touch at a configurable fraction of the screen and
 * raycasts the UI at that point. If the first hit sits under this component, it opens a Yes/No
 * message box that quits the application on Yes. Several instances can therefore coexist, and only
 * the one owning the UI at that point reacts.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Utility.UI
{
    /// <summary>
    /// 画面内タッチイベントの疑似的な導出をコード上で行い、
    /// 対応したイベントハンドラにディスパッチする。
    /// ハードウェアの[戻る]ボタンからゲームを終了する実装の責務を持つ想定
    /// </summary>
    public class QuitHardwareBackButton : MonoBehaviour
    {
        /// <summary>タッチ位置の全軸の比率を示すベクター</summary>
        [SerializeField] private Vector2 m_front_test_position = new Vector2(0.5f, 0.5f);

        /// <summary>タッチ位置の全軸の比率を示すベクター</summary>
        public Vector2 FrontTestPosition { get{ return m_front_test_position; } }

        public void Awake()
        {
        }

        public void Update()
        {
            if(Input.GetKeyUp(KeyCode.Escape))
            {
                var event_system = EventSystem.current;
                if(event_system != null)
                {
                    var pointer_data = new PointerEventData(event_system);
                    pointer_data.Reset();

                    // タッチ座標を設定
                    pointer_data.position = Vector2.Scale(m_front_test_position, new Vector2(Screen.width, Screen.height));

                    // 画面上の位置を使用して当たり判定をタッチイベント代わりにとっていく
                    var results = new List<RaycastResult>();
                    // The ray point is the fraction scaled by the screen size. For example, (0.5,
                    // 0.5) on a 1920×1080 screen gives (960, 540).
                    event_system.RaycastAll(pointer_data, results);

                    // 一番ゲームオブジェクトの奥に配置されているヒットしたオブジェクトについて、情報を取ってくる
                    // Androidの戻るボタンハンドリングでは、UnityPlayerActivityに登録したUnitySendMessageキャッチ用ハンドラに戻ってくるので、
                    // こちらからは操作中オブジェクトの重なり順までは検出するのが困難で、
                    // ざまざま状況で調整用のインスペクタ設定が必要になるのも困る（UIが切り替わった時点でコード上で設定が正しくリセットできるかも不明）ので、自力で検出する
                    var hit_result = results.FirstOrDefault(x=> x.gameObject != null);

                    // イベントハンドラを決める
                    if(hit_result.gameObject != null)
                    {
                        // GetComponentInParent also checks the hit object itself, so a hit on this
                        // GameObject or any of its children counts. When other UI covers the
                        // point, nothing happens.
                        var origin = hit_result.gameObject.GetComponentInParent<QuitHardwareBackButton>();

                        // 実際に自分にマッチしたUIに触れたかどうかクエリ
                        if(origin == this)
                        {
                            // イベントハンドリング
                            displayQuitMessage();
                        }
                    }
                }
            }
        }

        public void displayQuitMessage()
        {
            // SetCancelable(false) makes OnCancel ignore input, so the box ends through Yes or No.
            // Any result other than YES just closes it.
            var arg = new MessageBox.Arg(LocalizeTable.GetText("SELECT_MESSAGE_APPLICATION_QUIT"))
                .SetFrameType("BasicYesNo")
                .SetCancelable(false);

            var message_box = MessageBox.Instantiate(arg);

            // The listener is added after creation but still fires, because the box holds this
            // same Arg and its event.
            message_box.OnFinished.AddListener(x=>
            {
                if(x == MessageBox.ResultType.YES)
                {
                    Application.Quit();
                }
            });

            var button_group = message_box.gameObject.AddComponent<TutorialButtonGroup>();
            button_group.Hackable = false;
        }
    }
}
