using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;

/// <summary>
/// ガチャ詳細画面を管理するコンポーネント
/// </summary>
[RequireComponent(typeof(BaseWindow))]
[ExecuteInEditMode]
public class MenuGachaDetail : MonoBehaviour
{
	/// <summary>
	/// ガチャの種類
	/// </summary>
	public enum ChestKindType
	{
		/// <summary>
		/// ポイントガチャ
		/// </summary>
		Coin,

		/// <summary>
		/// コスモストーンガチャ
		/// </summary>
		Gem,

		/// <summary>
		/// Vipガチャ
		/// </summary>
		Vip,

		/// <summary>
		/// イベントガチャ
		/// </summary>
		Event,
	}

	/// <summary>
	/// 終了時に呼ばれるイベントクラス
	/// </summary>
	public class OnEndEvent : UnityEngine.Events.UnityEvent {};

	/// <summary>
	/// タイトル画像
	/// </summary>
	[SerializeField] private LocalizeImage m_title_image = null;

	/// <summary>
	/// 説明文テキスト
	/// </summary>
	[SerializeField] private Text m_information_text = null;

	/// <summary>
	/// メインアイテムアイコン群
	/// </summary>
	public CharIcon[] m_main_items;

	/// <summary>
	/// サブアイテムアイコン群
	/// </summary>
	public CharIcon[] m_sub_items;

	/// <summary>
	/// チェストの種類
	/// </summary>
	[SerializeField] private ChestKindType m_chest_kind = ChestKindType.Coin;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	private MenuGachaDetail()
	{
		// Unity may run this constructor more than once and on serialization threads, so the event
		// is only created when still null.
		OnEnd = OnEnd ?? new OnEndEvent();
	}

	/// <summary>
	/// 終了時に呼ばれるイベント
	/// </summary>
	public OnEndEvent OnEnd { get; set; }

	/// <summary>
	/// チェストの種類
	/// </summary>
	public ChestKindType ChestKind
	{
		get { return m_chest_kind; }
		set {
			m_chest_kind = value;
			// Builds the sprite name from the upper-cased enum name, so renaming an enum member
			// changes the sprite and text keys it looks up.
			var path = string.Format("Gacha_{0}Gasya_TXT@jp", m_chest_kind.ToString().ToUpper());
			m_title_image.SetSprite("Menu/Gacha/AssetBundle/Textures", path, true);

			// The localize key follows the same upper-case rule, e.g. Gem gives
			// GACHA_INFORMATION_GEM.
			var id = string.Format("GACHA_INFORMATION_{0}", m_chest_kind.ToString().ToUpper());
			m_information_text.text = LocalizeTable.GetText(id);
		}
	}

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	public void Close()
	{
		CommonSE.PlayCancel();
		GetComponent<BaseWindow>().OnClose();
	}

	/// <summary>
	/// アイテムリストを設定
	/// </summary>
	public void SetItemList(MenuGachaItemList list)
	{
		// メインアイテム
		for (var i = 0; i < m_main_items.Length; i++) {
			// The list arrays must be at least as long as the icon arrays, or this indexing
			// throws.
			m_main_items[i].IconId = list.m_main_item[i];
		}

		// サブアイテム
		for (var i = 0; i < m_sub_items.Length; i++) {
			m_sub_items[i].IconId = list.m_sub_item[i];
		}
	}

	/// <summary>
	/// 開くアニメーション終了
	/// </summary>
	public void OnOpenEnd()
	{
	}

	/// <summary>
	/// 閉じるアニメーション終了
	/// </summary>
	public void OnCloseEnd()
	{
		// Listeners run only after the close animation has finished, not when Close is called.
		OnEnd.Invoke();
	}

	/// <summary>
	/// 開始
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	void Update()
	{
	}
}
