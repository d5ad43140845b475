/*
 * Shows the player's gem balances in a window loaded from a prefab under Resources and placed on
 * the resident front UI layer. Instantiate creates and parents the window. Start fills the three
 * texts once from the user info held by GameParameter. OnClose plays the cancel sound and hands
 * the closing to the BaseWindow on the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionPurchaseHistoryWindow : MonoBehaviour
{
	
	/// <summary> UIプレハブのサブフォルダパス.  </summary>
	private const string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionPurchaseHistoryWindow";
	
	[SerializeField] 
	private Text m_free_gem_text;
	
	[SerializeField]
	private Text m_charge_gem_text;
	
	[SerializeField]
	private Text m_sum_gem_text;
	
	public static MenuUserInfoOptionPurchaseHistoryWindow Instantiate()
	{
		Object window_prefab = Resources.Load(MenuUserInfoOptionPurchaseHistoryWindow.WINDOW_PREFAB_PATH);
		MenuUserInfoOptionPurchaseHistoryWindow window = ((GameObject)GameObject.Instantiate(window_prefab)).GetComponent<MenuUserInfoOptionPurchaseHistoryWindow>();
		GameObject front_object = ResidentUI2D.GetFrontGameObject();
		// If there is no front layer object, the window stays at the scene root; SetParent with
		// false keeps the prefab's local layout rather than its world position.
		if(front_object)
		{
			window.transform.SetParent(front_object.transform, false);
		}
		return window;
	}
	
	public void OnClose()
	{
		CommonSE.PlayCancel();
		this.GetComponent<BaseWindow>().OnClose();
	}
	
	// Use this for initialization
	void Start ()
	{
		GameParameter game_parameter = GameParameter.GetInstance();
		// Without a parameter instance or user info, the texts keep whatever the prefab authored.
		if(game_parameter == null)
		{
			return;
		}
		
		GameParameter.UserInfoType user_info = game_parameter.UserInfo;
		if(user_info == null)
		{
			return;
		}
		
		this.m_free_gem_text.text = user_info.FreeGem.ToString();
		this.m_charge_gem_text.text = user_info.BuyGem.ToString();
		// The total is read from Gem as stored, not summed from the free and bought counts.
		this.m_sum_gem_text.text = user_info.Gem.ToString();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
