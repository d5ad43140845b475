/*
 * Shows the player's block list. When the window finishes opening it fetches "user/getBlockUser"
 * and fills the child rows of m_list. It reuses existing children, clones the row template when
 * there are too few and hides any left over. Each row's delete request locks the whole list
 * through the CanvasGroup until it ends. A successful delete shows a toast and records the row,
 * which LateUpdate then destroys.
 */
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using System.Collections;
using UnityEngine;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Sdk;
using System.Collections.Generic;

/// <summary>
/// ブロックリストのウィンドウ.
/// <seealso cref="MenuUserInfoOptionBlackListRow"/>
/// </summary>
[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionBlackListWindow : MonoBehaviour
{
    //! ウィンドウプレハブのパス
    private const string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionBlackListWindow";

    [SerializeField]
    GameObject m_row_top = null;

    [SerializeField]
    RectTransform m_list = null;

    [SerializeField]
    CanvasGroup m_direction_base_group = null;

    /// <summary>
    /// Holds at most one row waiting to be destroyed; input stays locked during each request, so
    /// one delete ends before the next can start.
    /// </summary>
    GameObject m_delete_row = null ;

    //! シーンからアタッチしない場合の生成方法
    public static MenuUserInfoOptionBlackListWindow Instantiate()
    {
        GameObject resource = Resources.Load(WINDOW_PREFAB_PATH) as GameObject;
        MenuUserInfoOptionBlackListWindow window = GameObject.Instantiate(resource).GetComponent<MenuUserInfoOptionBlackListWindow>();

        GameObject front_obj = ResidentUI2D.GetFrontGameObject();
        if (front_obj)
        {
            window.transform.SetParent(front_obj.transform, false);
        }

        return window;
    }

    /// <summary>
    /// 閉じる.
    /// </summary>
    public void OnClose()
    {
        CommonSE.PlayCancel();
        this.GetComponent<BaseWindow>().OnClose();
    }

    /// <summary>
    /// 表示イベント.
    /// </summary>
    public void OnOpenEnd()
    {
        StartCoroutine(refresh());
    }

    /// <summary>
    /// 非表示イベント.
    /// </summary>
    public void OnCloseEnd()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Replaces the serialized template with an inactive clone; new rows are cloned from this
        // copy, so they start inactive until refresh turns them on.
        m_row_top = GameObject.Instantiate(m_row_top) as GameObject;
        m_row_top.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    // 毎フレーム、Update() の後に呼ばれる処理.
    void LateUpdate()
    {
        // 最後にサーバーに要求した行を削除する.
        // 他の行と操作タイミングのかぶらないタイミングで削除するため LateUpdate() で削除する.
        if( m_delete_row != null ) {
            // Once destroyed, the row leaves m_list, so the next refresh counts one child fewer.
            GameObject.Destroy( m_delete_row ) ;
            m_delete_row = null ;
        }
    }

    /// <summary>
    /// データー削除開始時のコールバックイベント.
    /// </summary>
    private void onDeleteStart()
    {
        // Blocks every row's delete button while a request is running.
        m_direction_base_group.interactable = false;
    }

    /// <summary>
    /// データー削除終了時のコールバックイベント.
    /// </summary>
    private void onDeleteEnd(GameObject row, MenuUserInfoOptionBlackListRow.DeleteResult result)
    {
        m_direction_base_group.interactable = true;
        // On failure only input is unlocked and the row stays.
        if ( result == MenuUserInfoOptionBlackListRow.DeleteResult.Succeeded )
        {
            m_delete_row = row ;
            Toast.Instantiate(new Toast.Arg(LocalizeTable.GetText("USERINFO_OPTION_BLACKLIST_DELETE_DONE")));
        }
    }

    /// <summary>
    /// 一覧更新処理
    /// </summary>
    /// <returns>コルーチン</returns>
    private IEnumerator refresh ()
    {
        // json準備
        ApiArrowUserGetBlockUseSend.JSONData json_send = new ApiArrowUserGetBlockUseSend.JSONData();

        // リクエストの設定
        ApiArrowUserGetBlockUseReceive.JSONData json_recv = new ApiArrowUserGetBlockUseReceive.JSONData();

        // httpヘッダ準備
        HTTPConnection http_send_recv = HTTPConnection.Run(
            "user/getBlockUser",
            json_send,
            json_recv
        );

        // 通信完了待ち
        while (false == http_send_recv.IsComplete)
        {
            yield return null;
        }

        // 通信成功
        if (http_send_recv.IsSuccess) {
            // レスポンス情報取得
            Debug.Log("data:" + json_recv);
            ApiArrowUserGetBlockUseReceive.JSONData res = http_send_recv.Responce as ApiArrowUserGetBlockUseReceive.JSONData;
            // With 2 existing children and 4 blocked users, two rows are cloned; with 5 children
            // and 3 users, rows 3 and 4 are hidden.
            int block_count = res.blockUsers.Count;

            int child_count = m_list.GetChildCount();
            for (int i = 0; i < block_count; i++) {
                // 足りない分は増やす.
                if (child_count <= i) {
                    // New rows are added at the end, so when i equals the old child count,
                    // GetChild(i) below returns the row just added.
                    GameObject new_obj = GameObject.Instantiate(m_row_top) as GameObject;
                    new_obj.GetComponent<RectTransform>().SetParent(m_list, false);
                }

                GameObject obj = m_list.GetChild(i).gameObject;
                obj.SetActive(true);
                MenuUserInfoOptionBlackListRow row = obj.GetComponent<MenuUserInfoOptionBlackListRow>();
                ApiArrowUserGetBlockUseReceive.JSONDataBlockUsers block_user = res.blockUsers[i];
                row.UserId = block_user.userId;
                row.WorldId = block_user.world;
                row.TeamName = block_user.name;
                row.TeamLevel = block_user.level;
                row.AvatarIcon = block_user.avatar;
                row.OnDeleteStart.AddListener( onDeleteStart );
                row.OnDeleteEnd .AddListener( onDeleteEnd ) ;
                row.Refresh();
                // Fills one row per frame.
                yield return null;
            }
            // 余りは非表示.
            for (int i = block_count; i < child_count; i++) {
                m_list.GetChild(i).gameObject.SetActive(false);
            }
        }
        // 通信失敗
        else
        {
            Debug.LogError("GetBlockUser error");
        }
    }
}
