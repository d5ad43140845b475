/*
 * Plays the screen shown for a character obtained from the gacha. Instantiate builds it from a
 * Resources prefab, and StartPlay runs a coroutine that waits for the gacha texture bundle,
 * creates the model prefab once, starts the model load and fills the name, class, rarity, text and
 * skill widgets from the item id. When the model reports its load end, onLoaded fires the Open
 * trigger, starts the jingle and raises OnLoadEnd. The public handlers then set the triggers
 * Action, Status, Close and CloseEnd in that order, raising OnOpened and OnEnd. OnDestroy unloads
 * the texture bundle only if this instance requested it.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Gacha;
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// ゲット画面
/// </summary>
public class MenuGachaUnlockCharaRoot : MonoBehaviour
{
	/// <summary>
	/// ルート
	/// </summary>
	private const string ROOT_PREFAB_PATH = "Menu/Gacha/Prefabs/MenuGachaUnlockCharaRoot";

	/// <summary>
	/// モデルPrefabのパス
	/// </summary>
	private const string PREFAB_PATH = "Menu/Gacha/Prefabs/MenuGachaUnlockChara";

	/// <summary>
	/// 引数
	/// </summary>
	public class Arg
	{
		/// <summary>
		/// 表示物の親
		/// </summary>
		public GameObject m_parent;

		/// <summary>
		/// 表示物の親を設定
		/// </summary>
		/// <param name="parent">表示物の親</param>
		/// <returns>自身</returns>
		public Arg SetParent(GameObject parent)
		{
			m_parent = parent;
			// Returning the instance lets callers chain setters onto new Arg().
			return this;
		}
	}
	
	/// <summary>
	/// ロードが終わると呼ばれるイベント。ユーザーは決定ができる状態
	/// </summary>
	public class OnLoadEndEvent : UnityEvent
	{
	}
	
	/// <summary>
	/// 開くを実行し終わると呼ばれるイベント
	/// </summary>
	public class OnOpenEndEvent : UnityEvent
	{
	}
	
	/// <summary>
	/// 動作が完全に終了すると呼ばれるイベント。ユーザーが操作できる状態になってる
	/// </summary>
	public class OnEndEvent : UnityEvent
	{
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	private MenuGachaUnlockCharaRoot()
	{
		// Creates the three event objects so the Invoke calls in this class have an object; ??
		// keeps one that is already set.
		OnEnd = OnEnd ?? new OnEndEvent();
		OnLoadEnd = OnLoadEnd ?? new OnLoadEndEvent();
		OnOpened = OnOpened ?? new OnOpenEndEvent();
	}

	/// <summary>
	/// 動作が完全に終了すると呼ばれるイベント
	/// </summary>
	public OnEndEvent OnEnd { get; private set; }
	
	/// <summary>
	/// ロードが終わると呼ばれるイベント。ユーザーは決定ができる状態
	/// </summary>
	public OnLoadEndEvent OnLoadEnd { get; private set; }

	/// <summary>
	/// 開くを実行し終わると呼ばれるイベント
	/// </summary>
	public OnOpenEndEvent OnOpened { get; private set; }

	/// <summary>
	/// ルート
	/// </summary>
	[SerializeField]
	private GameObject m_root;

	/// <summary>
	/// Animator
	/// </summary>
	[SerializeField]
	private Animator m_animator;

	/// <summary>
	/// 名前
	/// </summary>
	[SerializeField]
	private LocalizeImage m_name;

	/// <summary>
	/// クラス
	/// </summary>
	[SerializeField]
	private LocalizeImage m_class;

	/// <summary>
	/// レアリティ
	/// </summary>
	[SerializeField]
	private Image m_rank;

	/// <summary>
	/// フレービーテキスト
	/// </summary>
	[SerializeField]
	private Text m_flavor;

	/// <summary>
	/// 説明文
	/// </summary>
	[SerializeField]
	private Text m_explanation;
	
	/// <summary>
	/// スキル内容
	/// </summary>
	[SerializeField]
	private Skill[] m_skills;
	
	/// <summary>
	/// 適性属性
	/// </summary>
	[SerializeField]
	private CharIcon m_attribute;

	/// <summary>
	/// 適性属性_枠イメージ
	/// </summary>
	[SerializeField]
	private Image m_attribute_frame;
	
	/// <summary>
	/// 所持コスモ表示ルート
	/// </summary>
	[SerializeField]
	private GameObject m_translated_cosmo;
	
	/// <summary>
	/// OKボタン（チュートリアル用）
	/// </summary>
	[SerializeField]
	private Button m_ok_button;
	
	/// <summary>
	/// テクスチャアセットのDL指示を出したか？
	/// </summary>
	private bool m_is_asset_download = false;

	/// <summary>
	/// レアリティスプライト
	/// </summary>
	[SerializeField]
	private Sprite[] m_rank_sprites;

	/// <summary>
	/// キャラオブジェクト
	/// </summary>
	private GameObject m_chara_object;

	/// <summary>
	/// キャラモデル
	/// </summary>
	private MenuGachaGetModel m_chara_model;

	/// <summary>
	/// ジングル演出のID
	/// </summary>
	private int m_jingle_id;
	
	/// <summary>
	/// スキルの表示内容
	/// </summary>
	[System.Serializable]
	private struct Skill
	{
		/// <summary>
		/// スキルアイコンのuGUI
		/// </summary>
		public CharIcon icon;
		
		/// <summary>
		/// スキル名のuGUI
		/// </summary>
		public Text name;
		
		/// <summary>
		/// スキル説明文のuGUI
		/// </summary>
		public Text explanation;
	}

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <param name="arg">引数</param>
	/// <returns>MenuGachaUnlockCharaRootモデル</returns>
	public static MenuGachaUnlockCharaRoot Instantiate(Arg arg)
	{
		// Synchronous load; with a null parent the object is not parented, and passing false keeps
		// the prefab's local transform values instead of its world position.
		Object o = Resources.Load(ROOT_PREFAB_PATH);
		GameObject go = Instantiate(o) as GameObject;
		go.GetComponent<Transform>().SetParent((arg.m_parent != null) ? arg.m_parent.GetComponent<Transform>() : null, false);
		return go.GetComponent<MenuGachaUnlockCharaRoot>();
	}
	
	/// <summary>
	/// ガチャを引いたキャラの演出を再生
	/// </summary>
	/// <param name="item_id">キャラID</param>
	/// <param name="is_translated">所持コスモが100こえて、シンに変換できるか</param>
	public void StartPlay(int item_id, bool is_translated, int stone_count)
	{
		// Returns at once; all the work happens in the startPlay coroutine over later frames.
		StartCoroutine(startPlay(item_id, is_translated, stone_count));
	}
	
	/// <summary>
	/// キャラ演出を停止（基本は、操作可能になったら呼べる）
	/// </summary>
	public void EndPlay()
	{
	}

	/// <summary>
	/// 獲得演出を閉じる
	/// ユーザーが閉じられるようになったときに呼ぶ
	/// </summary>
	public void Close()
	{
		// Stops the jingle by the id saved in onLoaded, then clears its clip before loading and
		// playing the home BGM.
		m_animator.SetTrigger("Close");
		AudioManager.Stop(m_jingle_id, 0);
		
		AudioManager.StopBGM(0);
		AudioManager.ClearClipBGM("JINGLE_SAINT_GET");

		AudioManager.LoadClipBGM("BGM_HOME");
		AudioManager.PlayBGM("BGM_HOME", 0);

		//画面遷移SEを再生
		CommonSE.PlaySceneChange();
	}
	
	/// <summary>
	/// 開くモーション終了後に呼ぶ
	/// </summary>
	public void OnOpenEnd()
	{
		// Moves the Animator on and notifies OnOpened listeners.
		m_animator.SetTrigger("Action");
		OnOpened.Invoke();
	}

	/// <summary>
	/// ネーム表示開始に呼ぶ
	/// </summary>
	public void OnNameDisplayStart()
	{
		AudioManager.PlaySECommon("MENU_GACHA_SAINT_NAME", 0);
	}

	/// <summary>
	/// 待機終了に呼ぶ
	/// </summary>
	public void OnWaitEnd()
	{
		// While the beginners gacha tutorial is incomplete, a tutorial overlay is created that
		// targets the OK button and disables all other buttons.
		this.m_animator.SetTrigger("Status");
		// チュートリアル終了
		if (!TutorialManager.IsComplete(TutorialManager.Id.BEGINNERS_GACHA))
		{
			var arg = new TutorialManager.Arg();
			arg.SetTargetButton(m_ok_button).SetDiableAllButton(true);
			TutorialManager.Instantiate(arg);
		}
	}
	
	/// <summary>
	/// 動作が完全に終了すると呼ばれるイベント。ユーザーが操作できる状態になってる
	/// </summary>
	public void OnCloseEnd()
	{
		// OnEnd listeners run while the model still exists; clearing the field afterwards makes a
		// later startPlay build a new model.
		m_animator.SetTrigger("CloseEnd");
		OnEnd.Invoke();
		if (m_chara_object != null)
		{
			Destroy(m_chara_object);
			m_chara_object = null;
		}
	}

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}

	private void OnDestroy()
	{
		// The flag is set only when startPlay found the bundle not yet requested, so a bundle
		// loaded by someone else is left alone.
		if (m_is_asset_download)
		{
			AssetCacheManager.RequestUnload(AssetCacheManager.GroupID.NONE,
				"Menu/Gacha/AssetBundle/Textures", asap: true);
		}
	}

	/// <summary>
	/// ロード終了コールバック
	/// </summary>
	private void onLoadEnd()
	{
		// Registered as the model's load-end listener in startPlay.
		StartCoroutine(onLoaded());
	}

	/// <summary>
	/// ロードが終了した
	/// </summary>
	private IEnumerator onLoaded()
	{
		// 直前の描画を破棄
		System.GC.Collect();
		// 一応1フレームまつ
		yield return null;
		
		m_animator.SetTrigger("Open");
		
		AudioManager.StopBGM(0);
		AudioManager.LoadClipBGM("JINGLE_SAINT_GET");
		// The returned id is what Close uses to stop this jingle.
		m_jingle_id = AudioManager.PlayBGMNoRegist("JINGLE_SAINT_GET", 0);
		
		// イベント発行
		OnLoadEnd.Invoke();
	}
	
	/// <summary>
	/// ガチャ演出を開始
	/// </summary>
	/// <param name="item_id">キャラクターアイテムID</param>
	/// <param name="is_translated">所持コスモが100を超えたため、100こ分がシンへ変換できるか</param>
	private IEnumerator startPlay(int item_id, bool is_translated, int stone_count)
	{
		// テクスチャのダウンロード開始
		if (AssetCacheManager.GetAssetBundleDLStatus("Menu/Gacha/AssetBundle/Textures") ==
			AssetCacheManager.DLStatus.NONE)
		{
			// Only a NONE status triggers the request and the later unload in OnDestroy.
			m_is_asset_download = true;
			AssetCacheManager.RequestLoad(AssetCacheManager.GroupID.NONE,
				"Menu/Gacha/AssetBundle/Textures", "",
				is_cycle: false, asap: true);
		}
		
		// テクスチャのダウンロードが終了するのを待つ
		while (AssetCacheManager.GetAssetBundleDLStatus("Menu/Gacha/AssetBundle/Textures") !=
			AssetCacheManager.DLStatus.DONE)
		{
			// Polls once per frame until the status is DONE.
			yield return null;
		}

		// モデル生成
		if (m_chara_object == null)
		{
			// 読み込み
			var load_req = Resources.LoadAsync(PREFAB_PATH);
			while (!load_req.isDone)
			{
				yield return null;
			}
			Object o = load_req.asset;
			m_chara_object = Instantiate(load_req.asset) as GameObject;
			// Passing true keeps the model's world position under m_root.
			m_chara_object.GetComponent<Transform>().SetParent(m_root.GetComponent<Transform>(), true);

			// The model block below runs only when a MenuGachaGetModel is found in the children.
			m_chara_model = m_chara_object.GetComponentInChildren<MenuGachaGetModel>();
		}
		// モデル取得しとく
		if (m_chara_model != null)
		{
			m_chara_model.ModelId = item_id;
			m_chara_model.Load();

			// Clearing first means repeated StartPlay calls on the same screen leave exactly one
			// onLoadEnd listener.
			m_chara_model.OnLoadEnd.RemoveAllListeners();
			m_chara_model.OnLoadEnd.AddListener(onLoadEnd);
		}

		// Takes digits three to five of item_id, e.g. 1234567 / 100 = 12345, % 1000 = 345, giving
		// param_id 10000000 + 34500 + 1 = 10034501.
		int unit_id = (item_id / 100) % 1000;
		int param_id = 10000000 + unit_id * 100 + 1;
		int unit_type = GameConstParameter.GetInstance().UnitData[param_id].UnitType;
		
		//属性タイプアイコン【クッキリ】
		if (m_attribute != null)
		{
			// The icon id is offset by unit type, e.g. unit_type 2 gives 50000303; the frame and
			// mask image are hidden below.
			m_attribute.SetIcon(50000301 + unit_type);
			m_attribute.FrameImage.gameObject.SetActive(false);
			m_attribute.GetComponentInChildren<Mask>().gameObject.GetComponent<Image>().enabled = false;
		}
		
		//属性アイコンの枠は最前面へ移動
		if (m_attribute_frame)
		{
			m_attribute_frame.transform.SetAsLastSibling();
		}
		
		yield return null;
		if (m_flavor != null)
		{
			// このキャラを知ってからのフレービー
			m_flavor.text = LocalizeTable.GetText(string.Format("CHARA_FLAVOR_{0:000}", unit_id));
		}

		// キャラ説明文
		if (m_explanation != null)
		{
			// Same number as param_id, e.g. UNIT_TXT_10034501 for unit 345.
			string explan_id = string.Format("UNIT_TXT_{0:00000000}", 10000000 + unit_id*100 + 1);
			m_explanation.text = LocalizeTable.GetText(explan_id);
		}
		
		// クラス
		if (m_class != null)
		{
			const string gacha_class_txt_id = "Gacha_TXT_GACHA_UNIT_CATEGORY_";
			GameConstParameter.UnitDataType unitData = GameConstParameter.GetInstance().UnitData[param_id];
			// Builds the class sprite name from the unit's BattlerType with the @jp suffix.
			m_class.SpriteName = $"{gacha_class_txt_id}{unitData.BattlerType}@jp";
		}

		// レアリティ
		if (m_rank != null)
		{
			// The last digit of item_id is a 1-based rarity, e.g. 1234567 uses m_rank_sprites[6],
			// so it must lie between 1 and the sprite count.
			int rank = item_id % 10;
			m_rank.sprite = m_rank_sprites[rank - 1];
		}
		if (m_name != null)
		{
			// For param_id 10034501 this is Gacha_TXT_MASTER_UNIT_DATA_NAME_10034501@jp.
			string strTxt = "Gacha_TXT_MASTER_UNIT_DATA_NAME_" + param_id.ToString() + "@jp";
			m_name.SpriteName = strTxt;
		}

		for (int i = 0; i < m_skills.Length; ++i)
		{
			if (m_skills != null)
			{
				// スキル名
				m_skills[i].name.text
						= LocalizeTable.GetText(string.Format("SKILL_NAME_10{0:000}00{1}", unit_id, i + 1));

				// スキルアイコン
				int skill_id = 60000000 + unit_id * 1000 + (i + 1);
				// Skills are 1-based: unit 345, first slot gives skill_id 60345001 and name key
				// SKILL_NAME_10345001.
				m_skills[i].icon.IconId = skill_id;

				// スキル説明文
				m_skills[i].explanation.text
						= LocalizeTable.GetText(string.Format("SKILL_ABSTRACT_{0:00000000}", skill_id));
			}
		}
		// キャラを取得したときに所持コスモがガチャで使用する量を超えていた場合は、100こ分がシンに変わります！
		m_translated_cosmo.SetActive(is_translated);

		// The localized text is a format string whose {0} receives stone_count.
		if (is_translated)
		{
			//キャラを取得したときに所持コスモがガチャで使用する量を超えていた場合は、{N}こ分がシンに変わります。
			string text = LocalizeTable.GetText("GACHA_TRANSLATE_COSMO");
			text = string.Format(text, stone_count);
			// Writes into the first Text found under the cosmo root.
			m_translated_cosmo.GetComponentInChildren<Text>().text = text;
		}
	}
}
