/*
 * Opens a window from a prefab under Resources on the resident front UI layer and closes it
 * through its Animator. Close fires the "Exit" trigger and plays the cancel sound; the open-end
 * and close-end callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Miscellaneous;

public class MenuUserInfoOptionSNSWindow : MonoBehaviour
{
	
	/// <summary> プレハブのパス.  </summary>
	private const string PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionSNSWindow";
	
	public static MenuUserInfoOptionSNSWindow Instantiate()
	{
		Object prefab = Resources.Load(PREFAB_PATH);
		MenuUserInfoOptionSNSWindow window = ((GameObject)GameObject.Instantiate(prefab)).GetComponent<MenuUserInfoOptionSNSWindow>();
		GameObject front_object = ResidentUI2D.GetFrontGameObject();
		if(front_object)
		{
			window.transform.SetParent(front_object.transform, false);
		}
		return window;
	}
	
	
	public void Close(){
		// Needs an Animator with an "Exit" trigger on this object; the window itself is not
		// destroyed here.
		this.GetComponent<Animator>().SetTrigger("Exit");
		
		CommonSE.PlayCancel();
	}
	
	public void OnOpenEnd()
	{

	}
	
	public void OnCloseEnd()
	{
		
	}
		
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

}
