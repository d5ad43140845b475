/*
 * Support window that shows the account's user ID, copies the same ID string to the clipboard on
 * request, and opens the help web page through EventInfoManager. Unlike the other windows here, it
 * has no RequireComponent on BaseWindow and no close handler of its own.
 */
using Dalmeria.Arrow.Menu.EventInfo;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;

public class MenuUserInfoSupportWindow : MonoBehaviour
{
    const string PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoSupportWindow";

    public static MenuUserInfoSupportWindow Instantiate () {
        var prefab = Resources.Load(PREFAB_PATH);
        var result = (GameObject.Instantiate(prefab) as GameObject).GetComponent<MenuUserInfoSupportWindow>();
        var parent_obj = Dalmeria.Arrow.Utility.Residence.ResidentUI2D.GetFrontGameObject();
        if(parent_obj) {
            result.transform.SetParent(parent_obj.transform, false);
        }
        return result;
    }

    [SerializeField]
    Text m_id;
    
    public void OnOpenEnd() {
        
    }

    public void OnCloseEnd() {

    }

    public void OnCopyClipboard() {
        CommonSE.PlaySelect();
        // Copies the ID using the same ToString text that Start puts in m_id, so what the player
        // reads matches what they paste.
        Clipboard.CopyToClipboard(GameParameter.GetInstance().AccountInfo.UserId.ToString());
    }

    public void OnSupportSelected() {
        CommonSE.PlaySelect();
        EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.HELP));
    }

    void Start() {
        m_id.text = GameParameter.GetInstance().AccountInfo.UserId.ToString();
    }

    // Update is called once per frame
    void Update () {

	}
}
