/*
 * Lets the player pick an avatar frame. Each serialized row stands for one frame index. Rows whose
 * frame id is in the user's AvailableAvatarFrame list apply that frame when pressed; other rows
 * show an unlock-condition popup while the pointer is held. Start numbers the rows, then moves
 * unlocked rows ahead of the locked label and locked rows to the end. Choosing a frame raises
 * ChangedEvent at once, then a coroutine posts the new avatar id to "user/change"; on success it
 * stores the id in UserInfo, raises ChangedEvent again and closes the BaseWindow.
 */
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     ユーザ情報フレーム変更画面.
/// </summary>
public class MenuUserInfoFrameWindow : MonoBehaviour
{
    //! プレハブのパス
    private const string PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoFrameWindow";

    /// <summary>
    /// The array index is the frame index passed to OnPointerDown and OnPointerUp, and Start writes
    /// it into each row's Id.
    /// </summary>
    [SerializeField]
    private MenuUserInfoFrameListRow[] m_rows;
    [SerializeField]
    private Transform m_label_unlocked;
    [SerializeField]
    private Transform m_label_locked;
    [SerializeField]
    private GameObject m_conditions_window;
    [SerializeField]
    private Text m_conditions_text;

    [SerializeField]
    private BaseWindow m_base_window;

    private OnChangedEvent m_on_changed = new OnChangedEvent();

    // コンストラクタ
    private MenuUserInfoFrameWindow()
    {
        ChangedEvent = ChangedEvent ?? new OnChangedEvent();
    }

    //! アイコンが変更されたイベント.
    public OnChangedEvent ChangedEvent
    {
        get { return m_on_changed; }
        set { m_on_changed = value; }
    }

    //! シーンからアタッチしない場合の生成方法
    public static MenuUserInfoFrameWindow Instantiate()
    {
        // Loads and clones the prefab, then parents it under the resident front UI object when
        // there is one; passing false keeps the prefab's local layout instead of its world
        // position.
        GameObject resource = Resources.Load(PREFAB_PATH) as GameObject;
        GameObject obj = GameObject.Instantiate(resource) as GameObject;
        GameObject front_obj = ResidentUI2D.GetFrontGameObject();
        if (front_obj)
        {
            obj.transform.SetParent(front_obj.transform, false);
        }
        return obj.GetComponent<MenuUserInfoFrameWindow>();
    }

    /// <summary>
    /// close
    /// </summary>
    public void OnClose()
    {
        CommonSE.PlayCancel();
        m_base_window.OnClose();
    }

    /// <summary>
    /// ポインタが降りた
    /// </summary>
    /// <param name="index">フレームのインデックス(m_rowsのインデックス)</param>
    public void OnPointerDown(int index)
    {
        if (isAvailable(index))
        {
            // 変更
            CommonSE.PlayOK();
            // The new avatar id is built from the unit id of the current avatar plus the chosen
            // frame index.
            int unit_id = GameParameter.GetAvatarIconUnitId(GameParameter.GetInstance().UserInfo.Avatar);
            int id = GameParameter.GetAvatarIconID(unit_id, index);
            // Listeners hear the new id before the server answers, and sendChangedAvatar raises
            // the event a second time with the same id once the request succeeds.
            ChangedEvent.Invoke(id);

            // send
            StartCoroutine(sendChangedAvatar(id));
        }
        else
        {
            m_conditions_window.SetActive(true);
            // Frame indexes start at zero but keys start at one and use two digits, so index 2
            // gives USERINFO_FRAME_CONDITION_03.
            string key = string.Format("USERINFO_FRAME_CONDITION_{0:00}", index + 1);
            m_conditions_text.text = LocalizeTable.GetText(key);

            //----------------------------------
            // ウィンドウの位置を調整する
            //----------------------------------

            // 位置合わせ処理
            m_conditions_window.GetComponent<Transform>().position = m_rows[index].transform.position;
        }
    }

    /// <summary>
    /// ポインタが上がった
    /// </summary>
    /// <param name="index">フレームのインデックス(m_rowsのインデックス)</param>
    public void OnPointerUp(int index)
    {
        // Hides the popup on every release, whether or not it was shown.
        m_conditions_window.SetActive(false);
    }

    void Start()
    {
        if (m_rows != null)
        {
            for (int i = 0; i < m_rows.Length; ++i)
            {
                m_rows[i].Id = i;
                m_rows[i].Window = this;
                // The order is set only once, here, so rows are not moved again if the available
                // list changes while the window is open.
                if (isAvailable(i))
                {
                    m_rows[i].gameObject.GetComponent<Transform>().SetSiblingIndex(m_label_locked.GetSiblingIndex() - 1);
                }
                else
                {
                    m_rows[i].gameObject.GetComponent<Transform>().SetAsLastSibling();
                }
            }
        }
    }

    void Update()
    {
    }

    private bool isAvailable(int index)
    {
        List<int> inner_list = GameParameter.GetInstance().UserInfo.AvailableAvatarFrame;
        if (null == inner_list)
        {
            return false;
        }
        // Row index i stands for frame id i+1, so index 0 is unlocked when AvailableAvatarFrame
        // contains 1; a null list makes every frame count as locked.
        int avatar_frame_id = index + 1;
        return inner_list.Contains(avatar_frame_id);
    }

    /// <summary>
    /// ユーザ情報変更通信
    /// </summary>
    /// <returns>コルーチン</returns>
    private IEnumerator sendChangedAvatar(int avatar_id)
    {
        // json準備
        ApiArrowUserChangeSend.JSONData json_send = new ApiArrowUserChangeSend.JSONData();

        json_send.avatar = avatar_id;
        json_send.name   = string.Empty;
        json_send.locale = string.Empty;

        // httpヘッダ準備
        HTTPConnection http_send = HTTPConnection.Run(
            "user/change",
            json_send
        );

        // 通信完了待ち
        while (false == http_send.IsComplete)
        {
            yield return null;
        }

        // 通信成功
        if (http_send.IsSuccess)
        {
            // レスポンス情報取得
            Debug.Log("data:" + json_send);
            ApiArrowUserInfoSend.JSONData res = http_send.Responce as ApiArrowUserInfoSend.JSONData;

            // UserInfo.Avatar changes only after the server accepts, so a failed request leaves
            // the stored avatar as it was and keeps the window open.
            GameParameter.GetInstance().UserInfo.Avatar = avatar_id;

            ChangedEvent.Invoke(avatar_id);

            // 閉じる
            m_base_window.OnClose();
        }
        // 通信失敗
        else
        {
            Debug.LogError("UserInfo error");
        }

        yield break;
    }

    /// <summary>
    ///  アイコンが変更されたイベント.
    /// </summary>
    public class OnChangedEvent : UnityEngine.Events.UnityEvent<int> { }
}
