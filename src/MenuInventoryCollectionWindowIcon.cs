/*
 * Shows one collection item as an icon, a name and a required level, with items above the player's
 * effective level shown only by their back icon. The owning window sets IconId and listens to
 * OnSelected, which OnClicked fires with the id read back from the front icon.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Miscellaneous;

// アイテムコレクション画面内で表示する１アイテムを表現するアイコン

public class MenuInventoryCollectionWindowIcon : MonoBehaviour
{
	[SerializeField]
	private Text m_name_text;			// アイテム名
	[SerializeField]
	private Text m_required_lv_text;	// 必要レベル

	[SerializeField]
	private CharIcon m_icon;
	[SerializeField]
	private CharIconBack m_icon_back;

	/// <summary> アイテムを選択したときに呼ばれるイベント </summary>
	public class OnSelectedEvent : UnityEvent<int>
	{
	}

	public OnSelectedEvent OnSelected { get; private set; }

	public void OnClicked()
	{
		OnSelected.Invoke(IconId);
	}

	public int IconId
	{
		get { return m_icon.IconId; }
		set
		{
			const string REQUIRED_LEVEL_PREFIX = "INVENTORY_DETAIL_REQUIRED_LEVEL";

			var gameConstParameter = GameParameter.GetInstance();
			// Uses the same effective level as the window's click check: the team level capped by
			// UserLevelCap.
			int now_level = Math.Min(gameConstParameter.UserInfo.TeamLevel, gameConstParameter.UserLevelCap);

			int level = MenuInventoryDataUtility.GetRequiredLevel(value);

			// A locked item keeps its id only on the back icon and 0 on the front icon, so the
			// IconId getter returns 0 and a click reports 0, which the window rejects.
			if (now_level < level)
			{
				m_icon.IconId = 0;
				m_icon_back.IconId = value;
				m_name_text.text = string.Empty;
			}
			else
			{
				m_icon.IconId = value;
				m_icon_back.IconId = 0;
				m_name_text.text = MenuInventoryDataUtility.GetName(value);
			}

			// The required level is shown whether the item is locked or not.
			m_required_lv_text.text = string.Format(LocalizeTable.GetText(REQUIRED_LEVEL_PREFIX), level);
		}
	}

	private MenuInventoryCollectionWindowIcon()
	{
		// Creating OnSelected at construction lets the window add its listener right after
		// Instantiate.
		if (OnSelected == null)
		{
			OnSelected = new OnSelectedEvent();
		}
	}

	#region Unity組み込み関数

	void Awake()
	{

	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	#endregion
}
