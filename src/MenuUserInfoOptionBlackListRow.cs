/*
 * One row of the block list. The owning window fills UserId, WorldId, TeamName, TeamLevel and
 * AvatarIcon, then calls Refresh to push them into the icon and texts. OnDelete raises
 * OnDeleteStart, then a coroutine posts the world and user id to "user/delBlockUser". Whatever the
 * result, it then raises OnDeleteEnd with this GameObject and a DeleteResult. The row never
 * removes itself; removal is left to the OnDeleteEnd listener.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ブロックリストウィンドウの各行.
/// </summary>
public class MenuUserInfoOptionBlackListRow : MonoBehaviour
{
    [SerializeField]
    private AvatarIcon m_avatar_icon;

    [SerializeField]
    private Text m_level_text;

    [SerializeField]
    private Text m_team_name_text;

    /// <summary> 成否</summary>
    public enum DeleteResult
    {
        Failed = 0,     //!< 削除失敗
        Succeeded,      //!< 削除成功
    }

    /// <summary> ユーザーID</summary>
    public long UserId { get; set; }
    /// <summary> ワールドID</summary>
    public int WorldId { get; set; }
    /// <summary> チーム名</summary>
    public string TeamName { get; set; }
    /// <summary> チームレベル</summary>
    public int TeamLevel { get; set; }
    /// <summary> アイコン</summary>
    public int AvatarIcon { get; set; }

    // コンストラクタ
    private MenuUserInfoOptionBlackListRow()
    {
        // Both events are created here and have private setters, so outside code can add listeners
        // but cannot replace the events.
        OnDeleteStart = OnDeleteStart ?? new OnDeleteStartEvent();
        OnDeleteEnd = OnDeleteEnd ?? new OnDeleteEndEvent();
    }

    /// <summary>削除開始</summary>
    public OnDeleteStartEvent OnDeleteStart
    {
        get;
        private set;
    }

    /// <summary>削除終了</summary>
    public OnDeleteEndEvent OnDeleteEnd
    {
        get;
        private set;
    }

    /// <summary>
    /// 削除要求.
    /// </summary>
    public void OnDelete()
    {
        CommonSE.PlaySelect();
        OnDeleteStart.Invoke();
        StartCoroutine(execDelete());
    }

    /// <summary>
    /// 各行の表示リフレッシュ.
    /// </summary>
    public void Refresh()
    {
        // Runs as a coroutine, so the row's GameObject must be active when this is called.
        StartCoroutine(refresh());
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// 各行の表示リフレッシュ処理。
    /// </summary>
    /// <returns>コルーチン</returns>
    private IEnumerator refresh()
    {
        // The avatar icon gets the team level as well as the icon id, and the level text shows the
        // same number.
        m_avatar_icon.IconId = this.AvatarIcon;
        m_avatar_icon.Level = this.TeamLevel;
        m_team_name_text.text = this.TeamName;
        m_level_text.text = TeamLevel.ToString();
        yield break;
    }

    /// <summary>
    /// ブロックするユーザー削除処理.
    /// </summary>
    /// <returns></returns>
    private IEnumerator execDelete()
    {
        // json準備
        ApiArrowUserDelBlockUserSend.JSONData json_send = new ApiArrowUserDelBlockUserSend.JSONData();

        // リクエストの設定
        ApiArrowUserDelBlockUserReceive.JSONData json_recv = new ApiArrowUserDelBlockUserReceive.JSONData();

        // パラメータ設定
        json_send.blockWorld = this.WorldId;
        // The world id and the user id together identify the blocked user to remove.
        json_send.blockUserId = this.UserId;

        // httpヘッダ準備
        HTTPConnection http_send_recv = HTTPConnection.Run(
            "user/delBlockUser",
            json_send,
            json_recv
        );

        // 通信完了待ち
        while (false == http_send_recv.IsComplete)
        {
            yield return null;
        }

        // 通信成功
        if (http_send_recv.IsSuccess)
        {
            // レスポンス情報取得
            Debug.Log("data:" + json_recv);
            ApiArrowUserDelBlockUserReceive.JSONData res = http_send_recv.Responce as ApiArrowUserDelBlockUserReceive.JSONData;
        }
        // 通信失敗
        else
        {
            Debug.LogError("DelBlockUser error");
        }

        // Fires on both success and failure, so a listener that locked input on OnDeleteStart can
        // always unlock it.
        OnDeleteEnd.Invoke(this.gameObject, (false == http_send_recv.IsSuccess)?(DeleteResult.Failed):(DeleteResult.Succeeded));
    }

    /// <summary>
    /// 削除開始時のイベント.
    /// </summary>
    public class OnDeleteStartEvent : UnityEngine.Events.UnityEvent { }

    /// <summary>
    /// 削除終了時のイベント.
    /// </summary>
    public class OnDeleteEndEvent : UnityEngine.Events.UnityEvent<GameObject, DeleteResult> { }
}
