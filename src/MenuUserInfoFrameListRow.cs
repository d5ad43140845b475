/*
 * List row that shows one avatar frame: setting Id updates its localized label and previews the
 * player's current avatar unit in that frame.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine;
using UnityEngine.UI;

public class MenuUserInfoFrameListRow : MonoBehaviour
{
	private const int		DEFAULT_ID			=10000001;

	#region Member

	private int m_id;
	[SerializeField]
	private Text			m_text								=null;
	[SerializeField]
	private AvatarIcon		m_avatar_icon						=null;
	[SerializeField]
	private Button			m_button							=null;

	#endregion

	#region Property

	public int Id
	{
		get
		{
			return m_id;
		}
		set
		{
			m_id			=value;
			string format	="USERINFO_FRAME_NAME_{0:00}";
			// The label key is one-based with two digits, e.g. Id 0 looks up
			// USERINFO_FRAME_NAME_01 and Id 9 looks up USERINFO_FRAME_NAME_10.
			m_text.text = LocalizeTable.GetText(string.Format(format, value + 1));

			int unit_id			= GameParameter.GetAvatarIconUnitId(GameParameter.GetInstance().UserInfo.Avatar);
			m_avatar_icon.IconId = GameParameter.GetAvatarIconID(unit_id, value);
		}
	}

	public MenuUserInfoFrameWindow Window
	{
		get;
		set;
	}

	#endregion

	#region UnityMessage

	private void Start()
	{
	}

	private void Update()
	{
	}

	#endregion
}
