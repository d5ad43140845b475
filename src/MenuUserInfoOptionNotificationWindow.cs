/*
 * Edits notification switches. Start copies the saved notification BitArray into a working copy
 * and binds radio button i to bit i, showing 1 for a set bit and 0 for a clear one. Changes touch
 * only the working copy, so Cancel throws them away. OK closes the window, stores a fresh copy in
 * SaveData, saves it and updates the remote notification registration.
 */
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using System.Collections;
using UnityEngine;
using Dalmeria.Arrow.Sdk;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;

/// <summary>
/// 通知設定ウィンドウ.
/// </summary>
[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionNotificationWindow : MonoBehaviour
{
    //! ウィンドウプレハブのパス
    private const string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionNotificationWindow";

    [SerializeField]
    private RadioButton[] m_radio_buttons;

    [SerializeField]
    private BitArray m_edit_notification;

    /// <summary>
    /// キャンセル時の処理.
    /// </summary>
    public void OnCancel()
    {
        // キャンセル
        CommonSE.PlayCancel();
        this.GetComponent<BaseWindow>().OnClose();
    }


    /// <summary>
    /// 決定時の処理.
    /// </summary>
    public void OnOK()
    {
        // OK
        CommonSE.PlayOK();
        this.GetComponent<BaseWindow>().OnClose();

        // A new BitArray is stored so that later edits in this window cannot change the saved
        // instance.
        SaveData.GetInstance().Notification = new BitArray(m_edit_notification);
        SaveData.Save();
        NotificationManager.UpdateRegistRemote();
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

    //! シーンからアタッチしない場合の生成方法
    public static MenuUserInfoOptionNotificationWindow Instantiate()
    {
        Object resource = Resources.Load(WINDOW_PREFAB_PATH);
        MenuUserInfoOptionNotificationWindow window = (GameObject.Instantiate(resource) as GameObject).GetComponent<MenuUserInfoOptionNotificationWindow>();
        GameObject front_obj = ResidentUI2D.GetFrontGameObject();
        if (front_obj)
        {
            window.transform.SetParent(front_obj.transform, false);
        }

        return window;
    }

    // Use this for initialization
    void Start()
    {
        // 通知設定を引っ張って来る.
        BitArray notification = SaveData.GetInstance().Notification;
        m_edit_notification = new BitArray(notification);
        for (int i = 0; i < m_radio_buttons.Length; ++i) {
            // Copies the loop variable so each listener keeps its own index; capturing i directly
            // would give every listener the last value of i.
            int index = i;
            m_radio_buttons[i].OnSelectedChanged.AddListener((int selected)=>{ onNotificationChanged(index, selected); });
            // Bit index equals button index, so the saved array needs at least
            // m_radio_buttons.Length bits.
            m_radio_buttons[i].Selected = (notification[index]) ? 1 : 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void onNotificationChanged(int index, int selected)
    {
        // Any selection other than zero sets the bit.
        m_edit_notification[index] = (selected != 0);
    }
}
