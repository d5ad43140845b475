using UnityEngine;
using System;
using System.Linq;
using Dalmeria.Arrow.Utility.Json;

namespace Dalmeria.Arrow.Menu.Gacha
{
	/// <summary>
	/// ガチャ取得情報を表すコンポーネント
	/// </summary>
	[DisallowMultipleComponent]
	public class MenuGachaGetArg : MonoBehaviour {
		/// <summary>
		/// モードの種類
		/// </summary>
		public enum ModeType {
			/// <summary>
			/// ブロンズガチャ単発
			/// </summary>
			Bronze1 = 0,
			/// <summary>
			/// ブロンズガチャ複数
			/// </summary>
			Bronze10 = 1,
			/// <summary>
			/// ゴールドガチャ単発
			/// </summary>
			Gold1 = 2,
			/// <summary>
			/// ゴールドガチャ複数
			/// </summary>
			Gold10 = 3,
			/// <summary>
			/// プラチナガチャ
			/// </summary>
			Platinum6 = 4,
			/// <summary>
			/// イベントガチャ単発
			/// </summary>
			Event1 = 5,
			/// <summary>
			/// イベントガチャ複数
			/// </summary>
			Event10 = 6
		}

		/// <summary>
		/// ガチャで出る要素
		/// </summary>
		[Serializable]
		public struct Element {
			/// <summary>
			/// アイテムID
			/// </summary>
			public int Id;
			/// <summary>
			/// アイテム個数
			/// </summary>
			public int Count;
			/// <summary>
			/// 変換されたストーンの数（0はストーンではない）
			/// </summary>
			public int StoneCount;
			/// <summary>
			/// ストーンが変換されたかどうか
			/// </summary>
			public bool IsTranslatedStone;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="id">ID</param>
			/// <param name="count">個数</param>
			/// <param name="stone_count">変換されたストーン</param>
			/// <param name="is_translated">ストーンが変換されたかどうか</param>
			public Element(int id, int count, int stone_count, bool is_translated) {
				// A struct constructor must assign every field before it returns.
				Id = id;
				Count = count;
				StoneCount = stone_count;
				IsTranslatedStone = is_translated;
			}
		}

		/// <summary>
		/// モード
		/// </summary>
		[SerializeField] private ModeType m_mode = ModeType.Bronze1;

		/// <summary>
		/// 取得情報ID配列
		/// </summary>
		[SerializeField] private Element[] m_ids;

		/// <summary>
		/// サーバーからのレスポンス
		/// </summary>
		private ApiArrowChestInfoReceive.JSONDataChests m_responce = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private MenuGachaGetArg() {
		}

		/// <summary>
		/// モードを取得・設定。
		/// </summary>
		public ModeType Mode {
			get { return m_mode; }
			set { m_mode = value; }
		}

		/// <summary>
		/// 取得情報ID配列を取得・設定
		/// </summary>
		public Element[] Ids {
			get { return m_ids; }
			set { m_ids = value; }
		}
		
		/// <summary>
		/// サーバーからのレスポンスを取得・設定
		/// </summary>
		public ApiArrowChestInfoReceive.JSONDataChests Responce {
			get { return m_responce; }
			set { m_responce = value; }
		}

		/// <summary>
		/// 作成
		/// </summary>
		/// <return>作成したインスタンス</return>
		public static MenuGachaGetArg Instantiate() {
			GameObject obj = new GameObject("_MenuGachaGetArg");
			// The object survives scene loads so the draw result can be read in the next scene,
			// and it stays alive until Destroy is called.
			DontDestroyOnLoad(obj);
			MenuGachaGetArg arg = obj.AddComponent<MenuGachaGetArg>();
			return arg;
		}

		/// <summary>
		/// 破棄
		/// </summary>
		/// <param name="arg">破棄するインスタンス</param>
		public static void Destroy(MenuGachaGetArg arg) {
			// The whole holder object is destroyed, not just this component.
			Destroy(arg.gameObject);
		}

		/// <summary>
		/// インスタンスを取得
		/// </summary>
		/// <returns>インスタンス</returns>
		public static MenuGachaGetArg GetInstance()
		{
			// Returns null when no instance exists; if several exist, which one is returned is not
			// defined.
			var obj = FindObjectOfType<MenuGachaGetArg>();
			return obj;
		}

		/// <summary>
		/// プレイアブルキャラを含むかどうか
		/// </summary>
		/// <returns>true=プレイアブルキャラを含む</returns>
		public bool IsGranted
		{
			get {
				// Throws if Ids was never set; an empty array gives false.
				return m_ids.Any(x => GameParameter.GetUnitKind(x.Id) == GameParameter.UnitKind.PLAYABLE);
			}
		}

		/// <summary>
		/// コインガチャかどうか
		/// </summary>
		public bool IsCoinGacha 
		{ 
			get {
				// Only the bronze modes count as coin draws; any value outside the enum also gives
				// false.
				switch (Mode) {
					case MenuGachaGetArg.ModeType.Bronze1:
					case MenuGachaGetArg.ModeType.Bronze10:
						return true;
					case MenuGachaGetArg.ModeType.Gold1:
					case MenuGachaGetArg.ModeType.Gold10:
					case MenuGachaGetArg.ModeType.Platinum6:
					case MenuGachaGetArg.ModeType.Event1:
					case MenuGachaGetArg.ModeType.Event10:
						return false;
				}
				return false;
			}
		}
	}
}
