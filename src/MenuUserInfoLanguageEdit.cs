/*
 * Confirms a language switch. Start shows the current and target language names joined by an
 * arrow. OnCancel only closes the window, while OnDecide sends the target locale to "user/change".
 * Only after the server succeeds does the coroutine apply the language to LocalizeInfo, the save
 * data and LocalizeTable, save, then switch to the Title scene and destroy this window and all
 * option windows. OnCloseEnd passes the close on to OnClosed listeners.
 */
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 言語設定変更時の確認ウィンドウ.
/// </summary>
public class MenuUserInfoLanguageEdit : MonoBehaviour
{
    //! プレハブのパス
    private static string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/LanguageWindow";

    [SerializeField]
    private Text m_change_text = null;

    private LocalizeInfo.Language m_target_language;  //!< 切り替え予定の言語.

    private OnClosedEvent m_on_closed_event = new OnClosedEvent();  //!< 閉じた際に呼び出されるイベント.

    //! 閉じた際に呼び出されるイベント.
    public OnClosedEvent OnClosed
    {
        get { return m_on_closed_event; }
        set { m_on_closed_event = value; }
    }

    //! シーンからアタッチしない場合の生成方法
    public static MenuUserInfoLanguageEdit Instantiate(LocalizeInfo.Language target)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load(WINDOW_PREFAB_PATH)) as GameObject;
        MenuUserInfoLanguageEdit window = obj.GetComponent<MenuUserInfoLanguageEdit>();

        GameObject front_obj = ResidentUI2D.GetFrontGameObject();
        if (front_obj)
        {
            window.transform.SetParent(front_obj.transform, false);
        }

        // Assigned after GameObject.Instantiate returns but before Start runs, so Start already
        // sees the target language.
        window.m_target_language = target;

        return window;
    }

    /// <summary>
    /// キャンセルさせて閉じる.
    /// </summary>
    public void OnCancel()
    {
        CommonSE.PlayCancel();
        GetComponent<BaseWindow>().OnClose();
    }

    /// <summary>
    /// 決定させて送信.
    /// </summary>
    public void OnDecide()
    {
        CommonSE.PlayOK();
        StartCoroutine(sendChangedLanguage(m_target_language));
    }

    /// <summary>
    /// 閉じた際の処理.
    /// </summary>
    public void OnCloseEnd()
    {
        OnClosed.Invoke();
    }

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // 変更前/変更後の言語を表示
        LocalizeInfo.Language current = SaveData.GetInstance().Language;
        // Switching from JP to KR shows the USERINFO_LANG_JP text, an arrow, then the
        // USERINFO_LANG_HAN text.
        m_change_text.text = LocalizeTable.GetText(getLocalizeId(current)) + "→" + LocalizeTable.GetText(getLocalizeId(m_target_language));
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// ユーザ情報変更通信
    /// </summary>
    /// <returns>コルーチン</returns>
    private IEnumerator sendChangedLanguage(LocalizeInfo.Language lang)
    {
        // json準備
        ApiArrowUserChangeSend.JSONData json_send = new ApiArrowUserChangeSend.JSONData();

        json_send.name   = string.Empty;
        // The locale is the enum name: Language.KR is sent as KR, and the same string later
        // becomes LocalizeTable.UseCode.
        json_send.locale = lang.ToString();
        json_send.avatar = 0;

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
            LocalizeInfo.Language lang_type = lang;

            // ローカライズ言語セット
            LocalizeInfo.SetLanguage(lang_type);

            // セーブデータの言語情報セット
            SaveData.GetInstance().Language = lang_type;
            // The save comes after both the language and the save-data field are set, so the
            // stored language matches the one now in use.
            SaveData.Save();

            LocalizeTable.UseCode = lang.ToString();
            // Refresh comes after UseCode is set, so the table reloads with the new code.
            LocalizeTable.Reflesh();

            SceneManager.ChangeScene("Title");
            // This window and the option window under it sit on the resident front layer, which the scene change keeps.
            foreach (MenuUserInfoOptionWindow option in FindObjectsOfType<MenuUserInfoOptionWindow>())
            {
                Destroy(option.gameObject);
            }
            Destroy(gameObject);
        }
        // 通信失敗
        else
        {
            // On failure nothing changes and the window stays open, so the player can decide again
            // or cancel.
            Debug.LogError("UserInfo error");
        }
        yield break;
    }

    /// <summary>
    /// 言語IDの取得.
    /// </summary>
    /// <param name="lang"></param>
    /// <returns></returns>
    private string getLocalizeId(LocalizeInfo.Language lang)
    {
        // Only these five languages map to label keys; any other value falls through to
        // string.Empty.
        switch(lang)
        {
            case LocalizeInfo.Language.JP: return "USERINFO_LANG_JP";
            case LocalizeInfo.Language.CN: return "USERINFO_LANG_SIM";
            case LocalizeInfo.Language.TW: return "USERINFO_LANG_TRA";
            case LocalizeInfo.Language.KR: return "USERINFO_LANG_HAN";
            case LocalizeInfo.Language.HK: return "USERINFO_LANG_HON";
            default :break;
        }
        return string.Empty;
    }

    /// <summary>
    /// 閉じた際に呼び出されるイベント.
    /// </summary>
    public class OnClosedEvent : UnityEngine.Events.UnityEvent { }
}
