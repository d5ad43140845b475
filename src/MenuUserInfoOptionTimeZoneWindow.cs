/*
 * Tells the player whether the device's UTC offset matches the value from getServerTimeZone,
 * choosing one of two localized messages in Start. Both offsets are compared as whole hours.
 */
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using UnityEngine;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionTimeZoneWindow : MonoBehaviour
{
    const string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionTimeZoneWindow";

    public static MenuUserInfoOptionTimeZoneWindow Instantiate () {
        var prefab = Resources.Load(WINDOW_PREFAB_PATH);
        var result = (GameObject.Instantiate(prefab) as GameObject).GetComponent<MenuUserInfoOptionTimeZoneWindow>();
        var parent_obj = ResidentUI2D.GetFrontGameObject();
        if (parent_obj) {
            result.transform.SetParent(parent_obj.transform, false);
        }
        return result;
    }

    [SerializeField]
    Text m_body_text;

    public void OnClose() {
        GetComponent<BaseWindow>().OnClose();
        CommonSE.PlayCancel();
    }

    void Start() {
        var server_timezone = getServerTimeZone();
        var local_timezone = getLocalTimeZone();

        // Equal offsets fill the SAME text with one argument. Otherwise the DIFF text gets the
        // local offset first and the server offset second; for example, local 1 and server 9 give
        // {0}=1 and {1}=9.
        if(server_timezone == local_timezone) {
            m_body_text.text = string.Format(LocalizeTable.GetText("USERINFO_OPTION_TIMEZONE_BODY_SAME"), server_timezone);
        } else {
            m_body_text.text = string.Format(LocalizeTable.GetText("USERINFO_OPTION_TIMEZONE_BODY_DIFF"), local_timezone, server_timezone);
        }
    }

    void Update() {

    }

    /// <summary>
    /// Returns the constant 9; the value is not read from any request or setting.
    /// </summary>
    int getServerTimeZone () {
        return 9;
    }

    int getLocalTimeZone () {
        // Hours drops the minutes of the offset.
        return System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now).Hours;
    }
}
