/*
 * Shows an info popup while a gacha icon is held down. When EnabledOpenWindow is set,
 * OnPointerDown reads the sibling CharIcon's id and opens a character window for PLAYABLE units or
 * an item window for anything else. Either window is reused if it already exists, parented under
 * m_parent and offset from the icon. Update keeps the popup open while CommonInput reports DOWN
 * and, once input stops, destroys the window of the same kind. m_is_down links the press to that
 * per-frame check.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.QuestInfo;

/// <summary>
/// ガチャアイコンを表すコンポーネント
/// </summary>
public class MenuGachaIcon : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	/// <summary>
	/// Margins, in screen units, kept between the popup and the left, right and bottom screen
	/// edges; the top edge uses the larger margin below.
	/// </summary>
	private const int INFO_WINDOW_PADDING = 5;
	private const int INFO_WINDOW_PADDING_TOP = 40;

	/// <summary>
	/// ウィンドウオープンが有効かどうか
	/// </summary>
	private bool m_enabled_open_window = false;

	/// <summary>
	/// キャラアイコンのプレハブ
	/// </summary>
	[SerializeField] private GameObject m_chara_window_prefab;

	/// <summary>
	/// アイテムアイコンのプレハブ
	/// </summary>
	[SerializeField] private GameObject m_item_window_prefab;

	/// <summary>
	/// ポップアップ位置オフセット
	/// </summary>
	[SerializeField] private Vector3 m_item_offset;

	/// <summary>
	/// ポップアップ表示位置親生成対象
	/// </summary>
	[SerializeField] private RectTransform m_parent;

	/// <summary>
	/// キャラアイコンプレファブのインスタンス
	/// </summary>
	private GameObject m_chara_window;

	/// <summary>
	/// アイテムアイコンプレファブのインスタンス
	/// </summary>
	private GameObject m_item_window;

	/// <summary>
	/// タッチ状態
	/// </summary>
	private bool m_is_down = false;

	/// <summary>
	/// ウィンドウオープンが有効かどうか
	/// </summary>	
	public bool EnabledOpenWindow
	{
		get { return m_enabled_open_window; }
		set { m_enabled_open_window = value; }
	}

	/// <summary>
	/// タッチした
	/// </summary>
	public void OnPointerDown(PointerEventData data) {
		if (!EnabledOpenWindow) {
			return;
		}

		// This flag is what makes Update start watching for the release.
		m_is_down = true;

		int item_id = GetComponent<CharIcon>().IconId;
		if (GameParameter.GetUnitKind(item_id) == GameParameter.UnitKind.PLAYABLE) {
			// キャラ
			openCharaWindow(item_id);
		} else {
			// アイテム
			openItemWindow(item_id);
		}
	}

	/// <summary>
	/// タッチを離した
	/// </summary>
	public void OnPointerUp(PointerEventData data) {
	}
	
	/// <summary>
	/// キャラウィンドウを開く
	/// </summary>
	/// <param name="icon_id">アイコンID</param>
	private void openCharaWindow(int icon_id)
	{
		// The window is instantiated only when none exists, so repeated presses reuse the same
		// object.
		if (m_chara_window == null) {
			m_chara_window = Instantiate(m_chara_window_prefab) as GameObject;
		}

		m_chara_window.GetComponent <RectTransform>().SetParent(m_parent, false);
		m_chara_window.transform.position = gameObject.transform.position + m_item_offset;

		// キャラ情報生成
		GameConstParameter.EnemyDataType enemy_data;
		// The record is filled from the icon id. Dropping the digits above the seventh and then
		// the last two gives UnitId, and the last two digits give EvolveLv. For example, 12345603
		// gives UnitId 23456 and EvolveLv 3. UnitKind and PromoteLv are fixed at 1.
		enemy_data = new GameConstParameter.EnemyDataType ();
		// ユニットID
		enemy_data.UnitId = icon_id % 10000000 / 100;
		// ユニット強さ
		enemy_data.UnitKind = 1;
		// 限界突破
		enemy_data.PromoteLv = 1;
		// 進化
		enemy_data.EvolveLv = icon_id % 100;

		m_chara_window.GetComponent<MenuQuestInfoEnemyInfo>().SetEnemyInfo(enemy_data, false);
	}

	/// <summary>
	/// キャラウィンドウを閉じる
	/// </summary>
	private void closeCharaWindow()
	{
		if (m_chara_window == null) {
			return;
		}
		Destroy(m_chara_window);
		m_chara_window = null;
	}

	/// <summary>
	/// アイテムウィンドウを開く
	/// </summary>
	/// <param name="icon_id">アイコンID</param>
	private void openItemWindow(int icon_id)
	{
		if (m_item_window == null) {
			m_item_window = Instantiate(m_item_window_prefab) as GameObject;
		}

		m_item_window.GetComponent <RectTransform>().SetParent(m_parent, false);
		m_item_window.transform.position = gameObject.transform.position + m_item_offset;
		m_item_window.GetComponent<MenuQuestInfoItemInfo>().SetItemInfo(icon_id);
	}

	/// <summary>
	/// アイテムウィンドウを閉じる
	/// </summary>
	private void closeItemWindow()
	{
		if (m_item_window == null) {
			return;
		}
		Destroy(m_item_window);
		m_item_window = null;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// While the press holds, only the item window is kept inside the screen; the character
		// window keeps the position it was given when it opened.
		if (m_is_down) {
			if (CommonInput.IsInput(CommonInput.Type.DOWN)) {
				// 表示領域の調整
				if (m_item_window != null) {
					// BackBoardの座標を参照し、位置調整する
					RectTransform rect = m_item_window.transform.FindChild("BackBoard").GetComponent<RectTransform>();
					adjustInfoWindow(rect, m_item_window.transform);
				}

				return;
			}

			// The id is read again to choose which window to close, which matches the window
			// opened in OnPointerDown as long as IconId has not changed in between.
			int item_id = GetComponent<CharIcon>().IconId;
			if (GameParameter.GetUnitKind(item_id) == GameParameter.UnitKind.PLAYABLE) {
				closeCharaWindow();
			} else {
				closeItemWindow();
			}

			// Clearing the flag stops further checks until the next press.
			m_is_down = false;
		}
	}

	/// <summary>
	/// ウィンドウの調整を行う
	/// </summary>
	/// <param name="rect_trans">情報ウィンドウのRect</param>
	/// <param name="dest">座標調整するウィンドウｵﾌﾞｼﾞｪｸﾄ</param>
	private void adjustInfoWindow(RectTransform rect_trans, Transform dest) {
		Vector3 pos = new Vector3 ();
		
		// Each edge is found from the pivot. With width 200, pivot.x 0.5 and position.x 50, left =
		// -50, which is below 5, so the shift is 55 and the left edge lands at 5.
		float left = rect_trans.position.x - rect_trans.pivot.x * rect_trans.rect.width;
		if (left < INFO_WINDOW_PADDING) {
			pos.x = INFO_WINDOW_PADDING - left;
		}
		
		// This runs after the left test, so when the box overflows on both sides the right-edge
		// shift replaces the left one.
		float right = rect_trans.position.x + (1.0f-rect_trans.pivot.x) * rect_trans.rect.width;
		if (Screen.width <= right + INFO_WINDOW_PADDING) {
			pos.x = Screen.width - (right + INFO_WINDOW_PADDING);
		}
		
		float bottom = rect_trans.position.y - rect_trans.pivot.y * rect_trans.rect.height;
		if (bottom < INFO_WINDOW_PADDING) {
			pos.y = INFO_WINDOW_PADDING - bottom;
		}
		
		float top = rect_trans.position.y + (1.0f-rect_trans.pivot.y) * rect_trans.rect.height;
		// The top test comes after the bottom test and likewise takes precedence; it uses the
		// 40-unit margin.
		if (Screen.height <= top + INFO_WINDOW_PADDING_TOP) {
			pos.y = Screen.height - (top + INFO_WINDOW_PADDING_TOP);
		}
		
		// The window object is moved to the BackBoard's own position plus the computed shift, not
		// to its current position plus the shift.
		dest.position = rect_trans.position + pos;
	}
}
