/*
 * Lets the player carry the account to another device, either by fetching a pass code from the
 * server or by linking a Facebook or platform sign-in ID. The button handlers play a select sound
 * and start a coroutine. Each sign-in coroutine first waits for its SDK to initialise or sign in,
 * then calls registerSNSID, which posts the ID and opens the result window on success. Request
 * errors go to empty listeners, so a failure leaves this window as it was.
 */
using System.Collections;
using System.Collections.Generic;
using Dalmeria.Arrow.Plugin;
using Dalmeria.Arrow.Sdk;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionTakeOverWindow : MonoBehaviour
{
    /// <summary>
    /// The integer of each value is sent as the service field in registerSNSID, so the order
    /// matters: PassCode 0, GameCenter 1, GooglePlay 2, FaceBook 3.
    /// </summary>
    private enum TakeOverType
    {
        PassCode,
        GameCenter,
        GooglePlay,
        FaceBook,
    }

    const string PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionTakeOverWindow";

    public static MenuUserInfoOptionTakeOverWindow Instantiate() {
        var prefab = Resources.Load(PREFAB_PATH);
        var result = (Instantiate(prefab) as GameObject).GetComponent<MenuUserInfoOptionTakeOverWindow>();
        var parent_obj = Dalmeria.Arrow.Utility.Residence.ResidentUI2D.GetFrontGameObject();
        if(parent_obj) {
            result.transform.SetParent(parent_obj.transform, false);
        }
        return result;
    }

    public void OnClose() {
        GetComponent<BaseWindow>().OnClose();
        CommonSE.PlayCancel();
    }

    public void OnOpenEnd() { 
    
    }

    public void OnCloseEnd() {

    }

    public void OnViewCode() {
        CommonSE.PlaySelect();
        StartCoroutine(publishCode());
    }

    public void OnFaceBook() {
        CommonSE.PlaySelect();
        StartCoroutine(registerFaceBookID());
    }

    public void OnPlatform() {
        CommonSE.PlaySelect();
        StartCoroutine(registerPlatformerID());
    }

    void Start() {

    }

    IEnumerator publishCode() {
        var send = new ApiArrowUserIssueSend.JSONData();

        // The coroutine ends at once. The passcode arrives later through the OnSuccess listener,
        // which opens the code window with it.
        var http = HTTPConnection.Run("user/issue", send, new ApiArrowUserIssueReceive.JSONData());

        http.OnSuccess.AddListener(y => {
            var receive = y.Responce as ApiArrowUserIssueReceive.JSONData;
            var passcode = receive.passcode;

            MenuUserInfoOptionTakeOverCodeWindow.Instantiate(new MenuUserInfoOptionTakeOverCodeWindow.Arg(passcode));
        });

        http.OnError.AddListener(y => { });
        yield break;
    }

    IEnumerator registerFaceBookID () {        
        if (!FacebookController.IsInitialized()) {
            FacebookController.Initialize();
            while(!FacebookController.IsInitialized()) {
                yield return null;
            }
        }

        // Login is polled for as long as IsWorkLogin reports it in progress. A user who is already
        // logged in only waits a single frame.
        if (!FacebookController.IsLoggedIn()) {
            FacebookController.Login();
            while (FacebookController.IsWorkLogin()) {
                yield return null;
            }
        } else {
            yield return null;
        }

        // Stops without sending a request when the login was declined or failed.
        if (!FacebookController.IsLoggedIn()) {
            yield break;
        }

        var id = FacebookController.GetUserID();

        registerSNSID(TakeOverType.FaceBook, id);
    }

    IEnumerator registerPlatformerID () {
        var psi = PlatformSystemInternal.GetInstance();

        if (!psi.IsSignIn()) {
            psi.SignIn();
            while(psi.IsWaitSingIn()) {
                yield return null;
            }
        } else {
            yield return null;
        }        

        if (!psi.IsSignIn()) {
            yield break;
        }

        var id = psi.GetUserID();

        // The platform ID is sent with the GooglePlay service value, which is 2.
        registerSNSID(TakeOverType.GooglePlay, id);
    }
    
    void registerSNSID(TakeOverType type, string id) {
        var send = new ApiArrowLoginSnsSend.JSONData();
        send.service = (int)type;
        send.pin = id;
        var http = HTTPConnection.Run("login/sns", send, new ApiArrowLoginSnsReceive.JSONData());

        http.OnSuccess.AddListener(y => {
            MenuUserInfoOptionTakeOverResultWindow.Instantiate();
        });

        http.OnError.AddListener(y => {
            return;
        });
    }


}
