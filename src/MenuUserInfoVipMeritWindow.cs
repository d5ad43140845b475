/*
 * Shows a window for browsing VIP level merits. Level is clamped between 1 and the largest key in
 * VipData, and every real change calls updateView. updateView refreshes the level sprite, the prev
 * and next buttons, the bonus text and an embedded web page. openViewer creates the page's
 * WebViewer once as a separate object, places it over m_web_viewer_panel in screen pixels and
 * loads a level-specific URL; OnDestroy removes it. Start opens the window at the user's current
 * VIP level.
 */
using Dalmeria.Arrow.Menu.PurchaseShop;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindow))]
public class MenuUserInfoVipMeritWindow : MonoBehaviour
{
	private const string PREFAB_PATH_WEBVIEW = "Utility/UI/Web/WebViewer";
	private const string PREFAB_PATH = "Menu/UserInfo/Prefabs/MenuUserInfoVipMeritWindow";

	[SerializeField]
	MenuPurchaseShopVIPInfoView m_view;

	[SerializeField]
	private string m_url_premium;

	[SerializeField]
	private GameObject m_web_viewer_panel;

	[SerializeField]
	private Image m_current_lv_image;
	[SerializeField]
	private Sprite[] m_lv_sprites;
	[SerializeField]
	private GameObject m_prev_button;
	[SerializeField]
	private GameObject m_next_button;

	[SerializeField]
	private Text m_vip_exp_text;


	/// <summary>
	/// Starts at 0, below the clamped range, so the first assignment in Start always counts as a
	/// change and refreshes the view.
	/// </summary>
	private int m_level;
	private WebViewer m_viewer;


	public static MenuUserInfoVipMeritWindow Instantiate(Transform parent)
	{
		var go = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
		var window = go.GetComponent<MenuUserInfoVipMeritWindow>();

		go.transform.SetParent(parent, false);
		return window;
	}


	public void CancelButtonOnClick()
	{
		AudioManager.PlaySECommon("MENU_CANCEL");
		GetComponent<BaseWindow>().OnClose();
	}

	public void Next()
	{
		this.Level++;
		CommonSE.PlaySelect();
	}

	public void Prev()
	{
		this.Level--;
		CommonSE.PlaySelect();
	}

	public int Level
	{
		get
		{
			return this.m_level;
		}

		set
		{
			var oldLevel = this.m_level;

			var level = value;

			// 1 - maxを補正
			int maxLevel = GameConstParameter.GetInstance().VipData.Keys.Max();
			// E.g. with VipData keys up to 10, setting 0 gives 1 and 12 gives 10; setting the
			// current level again changes nothing and skips the refresh.
			if (level < 1)
			{
				level = 1;
			}
			else if (level > maxLevel)
			{
				level = maxLevel;
			}

			if (oldLevel != level)
			{
				this.m_level = level;

				// UIの更新
				updateView();
			}
		}
	}

	void Start()
	{
		this.Level = GameParameter.GetInstance().UserInfo.VipLevel;
		updateView();
	}

	public void OnDestroy()
	{
		// The web viewer is a separate root object and is not parented under this window, so it is
		// hidden and destroyed here when the window goes away.
		if (m_viewer != null)
		{
			m_viewer.Hide();
			Destroy(m_viewer.gameObject);
			m_viewer = null;
		}
	}

	void updateView()
	{
		int prevLevel = m_level - 1;
		int nextLevel = m_level + 1;
		int maxLevel = GameConstParameter.GetInstance().VipData.Keys.Max();

		// Sprites are indexed by the level itself, so m_lv_sprites needs an entry at index
		// maxLevel, and clamped levels never use slot 0.
		m_current_lv_image.sprite = m_lv_sprites[m_level];
		// Prev shows from level 2 upward and Next up to maxLevel - 1, so neither button is offered
		// where the clamp would leave the level unchanged.
		m_prev_button.SetActive(0 < prevLevel);
		m_next_button.SetActive(nextLevel <= maxLevel);

		bool disp = false;
		// The bonus text appears only above level 1 and is formatted with 1 and the level below;
		// e.g. level 4 passes 1 and 3.
		if(1 < m_level)
		{
			disp = true;
			m_vip_exp_text.text = LocalizeTable.GetText("PREMIUM_RANK_BONUS_OPEN_19", 1, (m_level - 1));
		}

		// リック防止
		if(m_vip_exp_text.gameObject.activeSelf != disp)
		{
			m_vip_exp_text.gameObject.SetActive(disp);
		}

		openViewer();
	}

	private void openViewer()
	{
		if (m_viewer == null)
		{
			var go = (GameObject)Instantiate(Resources.Load(PREFAB_PATH_WEBVIEW));
			m_viewer = go.GetComponent<WebViewer>();
		}


		// Canvas Scalerを探す処理
		CanvasScaler scaler = null;
		Transform parent = gameObject.transform;
		// Walks up from this window through its parents to the first CanvasScaler; if none is
		// found, the viewer stays created but is neither moved nor shown.
		while(true)
		{
			scaler = parent.gameObject.GetComponent<CanvasScaler>();

			if (scaler != null)
			{
				break;
			}

			parent = parent.parent;
			if (parent == null)
			{
				break;
			}
		}

		if(scaler == null)
		{
			return;
		}

		// パネルに合わせて位置調整
		var rect = m_web_viewer_panel.GetComponent<RectTransform>();

		// 全画面にいるため表示域は左上が原点のに対し、UI位置の中心は画面の直接に位置があるという、その補正
		var scale = Display.main.systemWidth / scaler.referenceResolution.x;

		// Panel size is scaled from reference to real pixels by screen width over reference width;
		// e.g. reference width 1280 on a 1920 screen gives 1.5, so a 400x300 panel becomes
		// 600x450.
		var width = (int)(rect.rect.width * scale);
		var height = (int)(rect.rect.height * scale);
		// Edges are measured from the panel centre; with centre x 960 and width 600 on that 1920
		// screen, left and right both come to 660.
		var left = (int)(rect.position.x - (width / 2));
		var right = (int)(Display.main.systemWidth - (rect.position.x + (width / 2)));
		var bottom = (int)(Display.main.systemHeight - (rect.position.y + (height / 2)));	// 下 Y軸反転（画面下から0）
		var top = (int)(rect.position.y - (height / 2));		// 上 Y軸反転（画面下から0）

		// Level is appended straight to m_url_premium, followed by the user's total VIP experience
		// as a query parameter.
		string url = m_url_premium + Level;

		var expMap = GameConstParameter.GetInstance().VipData;

		url = url + "&vipexptotal=" + GameParameter.GetInstance().UserInfo.VipExpTotal;

		if(!url.StartsWith("http"))
		{
			// http指定の無いURLはアプリサーバのURLを付与する
			string lang = "jp";

			// Only KR and TW get their own folder; every other language, CN and HK included, falls
			// back to jp.
			switch (LocalizeInfo.GetLanguage())
			{
				case LocalizeInfo.Language.KR:
					lang = "kr";
					break;

				case LocalizeInfo.Language.TW:
					lang = "tw";
					break;

				default:
					break;
			}
			url = "Information_" + lang + "/" + url;
			url = HTTPManager.ViewUrl + url;
		}

		// The same reused viewer receives the edge values in the order left, bottom, right, top,
		// and this runs again on every level change.
		m_viewer.Show(url, left, bottom, right, top);
	}
}
