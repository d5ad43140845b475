using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;
using UnityEngine.UI;

/// <summary>
/// ガチャ取得のデモを管理するコンポーネント
/// </summary>
[RequireComponent(typeof(Animator))]
public class MenuGachaGetDemo : MonoBehaviour
{
	/// <summary>
	/// レア度星
	/// </summary>
	[SerializeField] private GameObject[] m_rarity_star;

	/// <summary>
	/// レア度星アニメーター
	/// </summary>
	[SerializeField] private Animator[] m_rarity_star_animator;

	/// <summary>
	/// アイコン
	/// </summary>
	[SerializeField] private CharIcon m_icon;

	/// <summary>
	/// コスモストーンのアニメーター
	/// </summary>
	[SerializeField] private Animator m_cosmo_stone;

	/// <summary>
	/// コスモストーンのレア度テキスト
	/// </summary>
	[SerializeField] private Text m_cosmo_stone_text;

	/// <summary>
	/// アニメーター
	/// </summary>
	private Animator m_animator = null;

	/// <summary>
	/// 遷移先のID
	/// </summary>
	private int m_next_id;

	// Use this for initialization
	void Awake()
	{
		m_animator = GetComponent<Animator>();
	}
	
	void Start()
	{
	
	}

	// Update is called once per frame
	void Update()
	{
	
	}
	
	/// <summary>
	/// IDを設定・取得
	/// </summary>
	public int Id {
		get { return m_icon.IconId; }
		set { 
			m_icon.IconId = value; 
		}
	}

	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="id">アイテムID</param>
	public void StartDisplay(int id)
	{
		m_animator.SetTrigger("Start");
		Id = id;

		// アイテムID6桁目からレア度を取得
		int rarity = (id / 100000) % 100;
		for (int i = 0; i < m_rarity_star.Length; i++) {
			// Star i shows when i <= rarity, so rarity 0 still shows one star.
			m_rarity_star[i].SetActive(i <= rarity);
		}

		// コスモストーンかどうか
		var is_cosmo = IsCosmoStone(id);
		m_cosmo_stone.SetBool("Visible", IsCosmoStone(id));

		// コスモストーンにレアリティを設定
		if (is_cosmo) {
			// A leading digit group of exactly 1 at the ten-millions place marks this id family,
			// e.g. 10123400 / 10000000 = 1.
			var rarity1 = (id / 10000000 == 1);
			if (rarity1) {
				m_cosmo_stone_text.text = LocalizeTable.GetText("GACHA_TRANSLATE_COSMO");
			} else {
				// Shows the owned count against a fixed need of 30, e.g. "12/30".
				var num = GameParameter.GetInstance().UserInfo.Items[id].Num;
				var needed = 30;
				m_cosmo_stone_text.text = num.ToString() + "/" + needed.ToString();
			}
		}
	}


	/// <summary>
	/// コスモストーンかどうか
	/// </summary>
	/// <param name="id">キャラのアイテムID</param>
	/// <returns>trueならコスモストーン</returns>
	private bool IsCosmoStone(int id)
	{
		bool is_comsto1 = (id/10000000 == 1);

		if(!is_comsto1) {
			// Indexing the item table throws if the id is not in it.
			GameConstParameter.ItemDataType item_data = GameConstParameter.GetInstance ().ItemData [id];
			return item_data.SoulId != -1;
		}

		var data_list = GameParameter.GetInstance().UserInfo.Units;
		// Maps the id into the unit key space, e.g. id 10123400 gives 10000000 + 101234 =
		// 10101234.
		return data_list.ContainsKey(10000000 + id / 100);

	}

	/// <summary>
	/// 再開始
	/// </summary>
	/// <param name="id">次のアイテムID</param>
	public void ReStart(int id)
	{
		m_next_id = id;
		m_animator.SetTrigger("Reset");

		// Star animators are cleared at once; the next display starts only when the reset
		// animation calls OnResetEnd.
		OnRarityStarReset();
	}

	/// <summary>
	/// リセット終了
	/// </summary>
	public void OnResetEnd()
	{
		m_animator.SetTrigger("IsEnd");
		StartDisplay(m_next_id);
	}

	/// <summary>
	/// レア度星リセット
	/// </summary>
	public void OnRarityStarReset()
	{
		foreach (Animator a in m_rarity_star_animator) {
			a.SetBool("Visible", false);
		}
	}
	
	/// <summary>
	/// レア度星を表示
	/// </summary>
	/// <param name="index">インデックス</param>
	public void OnRarityStarAppear(int index)
	{
		// The index comes from the animation event, so it must be within the animator array.
		m_rarity_star_animator[index].SetBool("Visible", true);
	}
}
