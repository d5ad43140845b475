/*
 * Agreement menu window. Each button plays the select sound and opens either one web page through
 * EventInfoManager (terms, settlement law, commercial law, credits) or the purchase history
 * window. Instantiate loads the prefab from Resources and parents it under the front UI object
 * when there is one. Close plays the cancel sound and hands closing to the BaseWindow on the same
 * object.
 */
using Dalmeria.Arrow.Menu.EventInfo;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using UnityEngine;

public class MenuUserInfoAgreementWindow : MonoBehaviour
{
	private const string PREFAB_PATH = "Menu/UserInfo/Prefabs/UserInfoAgreementWindow";

    [SerializeField]
    private GameObject[] m_ignore_on_without_jpn = null;

	public void OnOpenAgreement()
	{
		CommonSE.PlaySelect();
		EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.TERMS, null, null));
	}

	public void OnOpenSettlementLaw()
	{
		CommonSE.PlaySelect();
		EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.SETTLEMENT_LAW, null, null));
	}

	public void OnOpenCommercialLaw()
	{
		CommonSE.PlaySelect();
		EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.COMMERCIAL_LAW, null, null));
	}

	public void OnOpenPurchaseInfo()
	{
		CommonSE.PlaySelect();
		MenuUserInfoOptionPurchaseHistoryWindow.Instantiate();
	}

	public void OnOpenCopyRight()
	{
		CommonSE.PlaySelect();
		EventInfoManager.Instantiate(new EventInfoManager.Arg(EventInfoManager.WebType.CREDIT, null, null));
	}

	public static MenuUserInfoAgreementWindow Instantiate()
	{
        MenuUserInfoAgreementWindow result = ((GameObject)Instantiate(Resources.Load(PREFAB_PATH))).GetComponent<MenuUserInfoAgreementWindow>();
		GameObject front = ResidentUI2D.GetFrontGameObject();
		if(front)
		{
			result.transform.SetParent(front.transform, false);
		}
		return result;
	}

	public void Close()
	{
		CommonSE.PlayCancel();
		// This object must carry a BaseWindow, since nothing in this class adds or requires one.
		GetComponent<BaseWindow>().OnClose();
	}

	public void OnOpenEnd()
	{
	}

	public void OnCloseEnd()
	{
	}

	private void Start()
	{

	}

	private void Update()
	{

	}
}
