/*
 * Lets the player choose whether scenarios play every time, bound to a saved setting. Start copies
 * the stored flag into the toggle, and each toggle change writes it back to SaveData in memory.
 * The data is written out only when the close finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionScenarioWindow : MonoBehaviour
{
	/// <summary> UIプレハブのサブフォルダパス.  </summary>
	private const string WINDOW_PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionScenarioWindow";
	
	[SerializeField] 
	private Toggle m_toggle_skip;
	
	public static MenuUserInfoOptionScenarioWindow Instantiate()
	{
		MenuUserInfoOptionScenarioWindow window = ((GameObject)GameObject.Instantiate(
			Resources.Load(MenuUserInfoOptionScenarioWindow.WINDOW_PREFAB_PATH))).
				GetComponent<MenuUserInfoOptionScenarioWindow>();
		GameObject front_object = ResidentUI2D.GetFrontGameObject();
		if(front_object)
		{
			window.transform.SetParent(front_object.transform, false);
		}
		return window;
	}
	
	public void OnClose()
	{
		this.GetComponent<BaseWindow>().OnClose();
		CommonSE.PlayCancel();
	}
	
	public void OnOpenEnd ()
	{
	}
	
	public void OnCloseEnd()
	{
		// One save on close covers any number of toggle changes made while the window was open.
		SaveData.Save();
	}

	public void onToggleChanged()
	{
		CommonSE.PlaySelect();
		// The stored flag mirrors the toggle directly: isOn true sets EveryTimeScenarioPlay true.
		SaveData.GetInstance().EveryTimeScenarioPlay = m_toggle_skip.isOn;
	}
	
	// Use this for initialization
	void Start ()
	{
		m_toggle_skip.isOn = SaveData.GetInstance().EveryTimeScenarioPlay;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
