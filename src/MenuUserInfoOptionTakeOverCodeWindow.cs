/*
 * Shows a take-over passcode and lets the player copy it. Instantiate loads the prefab, parents it
 * on the front layer and writes the passcode from Arg into the code text. OnCopyPasscode copies
 * that displayed text to the clipboard and shows a toast with a localized message.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoOptionTakeOverCodeWindow : MonoBehaviour
{
	
	/// <summary> プレハブのパス.  </summary>
	private const string PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoOptionTakeOverViewWindow";
	
	[SerializeField] 
	private Text m_account_text;
	
	[SerializeField]
	private Text m_code_text;
	
	/// <summary>
	/// Carries the passcode into Instantiate.
	/// </summary>
	public struct Arg
	{
		private string m_passcode;
		public Arg(string code)
		{
			this.m_passcode = code;
		}
		public string PassCode{
			get{return m_passcode;}
			set{m_passcode = value;}
		}
	}
	
	public static MenuUserInfoOptionTakeOverCodeWindow Instantiate(Arg arg)
	{
		Object prefab = Resources.Load(PREFAB_PATH);
		MenuUserInfoOptionTakeOverCodeWindow window = ((GameObject)GameObject.Instantiate(prefab)).GetComponent<MenuUserInfoOptionTakeOverCodeWindow>();
		GameObject front_object = ResidentUI2D.GetFrontGameObject();
		if(front_object)
		{
			window.transform.SetParent(front_object.transform, false);
		}
		
		// Written right after creation, before Start, so the code shows on the first frame.
		window.m_code_text.text = arg.PassCode;
		
		return window;
	}
	
	public void OnClose()
	{
		CommonSE.PlayCancel();
		this.GetComponent<BaseWindow>().OnClose();
	}
	
	public void OnOpenEnd ()
	{
	}
	
	public void OnCloseEnd()
	{
	}
	
	public void OnCopyUserId(){
		CommonSE.PlaySelect();
	}
	
	public void OnCopyPasscode(){
		CommonSE.PlaySelect();
		// Copies the text as displayed, so the clipboard matches what the player sees.
		Clipboard.CopyToClipboard(m_code_text.text);
		Toast.Instantiate(new Toast.Arg("GAME_DATA_PASSCORD_COPY_DIALOG".GetText()));
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
