/*
 * Small menu window whose three buttons each play the select sound and open a web view through
 * EventInfoManager, one each for help, customer support and FAQ. Instantiate loads the prefab and
 * parents it under the resident front UI object when one exists. Close plays the cancel sound and
 * hands closing to the BaseWindow on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;

using Dalmeria.Arrow.Menu.EventInfo;

/// <summary>
/// ヘルプサポート・FAQ 開くウィンドウ
/// </summary>
public class MenuUserInfoHelpWindow : MonoBehaviour
{
    //! プレハブのパス
    private const string PREFAB_PATH = "Menu/UserInfo/Prefabs/UserInfoHelpWindow";

    /// <summary>
    /// 困ったときのヘルプをWebViewで開くときの処理
    /// </summary>
    public void OnOpenHelp()
    {
        CommonSE.PlaySelect();
        // The three handlers differ only in the WebType they pass, and none of them closes this
        // window.
        EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.HELP));
    }

    /// <summary>
    /// カスタマーサポートをWebViewで開くときの処理
    /// </summary>
    public void OnOpenSupport()
    {
        CommonSE.PlaySelect();
        EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.SUPPORT));
    }

    /// <summary>
    /// よくある質問をWebViewで開くときの処理
    /// </summary>
    public void OnOpenFAQ()
    {
        CommonSE.PlaySelect();
        EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.FAQ));
    }

    //! シーンからアタッチしない場合の生成方法
    public static MenuUserInfoHelpWindow Instantiate()
    {
        GameObject obj = GameObject.Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
        MenuUserInfoHelpWindow window = obj.GetComponent<MenuUserInfoHelpWindow>();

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
    public void Close()
    {
        CommonSE.PlayCancel();
        // Needs a BaseWindow component on this GameObject, which the class does not enforce with
        // RequireComponent.
        this.GetComponent<BaseWindow>().OnClose();
    }

    /// <summary>
    /// 表示イベント.
    /// </summary>
    public void OnOpenEnd()
    {
    }

    /// <summary>
    /// 非表示イベント.
    /// </summary>
    public void OnCloseEnd()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
