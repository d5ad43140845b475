/*
 * Loads a character model from an asset bundle and places an instance of it under this object.
 * Load turns the stored model id into a unit id through getUnitId, which gives -1 unless the
 * item's category is UNIT. It then either starts a coroutine that waits for the bundle and
 * instantiates its "model" prefab, or removes the current instance. That instance, kept in
 * m_slave, is the shared state: setDraw toggles it, StartWinMotion drives its Animator, and
 * OnLoadEnd fires once it exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Gacha
{
	/// <summary>
	/// モデルを表示するコンポーネント
	/// </summary>
	public class MenuGachaGetModel : MonoBehaviour
	{
		/// <summary>
		/// ロード終了したときに投げられるイベント
		/// </summary>
		public class OnLoadEndEvent : UnityEngine.Events.UnityEvent {}

		/// <summary>
		/// 子供のTransform
		/// </summary>
		[SerializeField, HideInInspector] private Transform m_slave;

		/// <summary>
		/// モデルのID
		/// </summary>
		[SerializeField] private int m_model_id;

		/// <summary>
		/// 描画するか
		/// </summary>
		[SerializeField] private bool m_is_draw = true;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		private MenuGachaGetModel()
		{
			// Creating the event here means listeners can subscribe before Load runs; the ?? keeps
			// any instance that already exists.
			OnLoadEnd = OnLoadEnd ?? new OnLoadEndEvent();
		}

		/// <summary>
		/// UIのモデルを作成できるかどうか
		/// </summary>
		public bool CanDraw { get { return m_slave; } }

		/// <summary>
		/// 描画するかどうか
		/// </summary>
		public bool Draw { get { return m_is_draw; } set { setDraw(value); } }

		/// <summary>
		/// モデルのIDを取得・設定
		/// </summary>
		public int ModelId { get { return m_model_id; } set { m_model_id = value; } }

		/// <summary>
		/// ロード終了したときに投げられるイベント
		/// </summary>
		public OnLoadEndEvent OnLoadEnd { get; private set; }

		// Use this for initialization
		public void Start () {
		
		}

		/// <summary>
		/// 勝利ポーズを開始
		/// </summary>
		public void StartWinMotion() {
			// m_slave stays null until a load completes, so this needs OnLoadEnd to have fired
			// first. It uses the first Animator anywhere in the instantiated model.
			Animator animator = m_slave.GetComponentInChildren <Animator>();
			animator.SetTrigger("t_win");
			animator.SetBool("b_win_last_wave", true);
		}
		
		/// <summary>
		/// ロード
		/// </summary>
		public void Load()
		{
			setModel(m_model_id);
		}

		/// <summary>
		/// 表示オブジェクト作成
		/// </summary>
		/// <param name="unit_id">ユニットID</param>
		private void createSlave(int unit_id)
		{
			// 一旦破棄
			destorySlave();
			
			// A negative id, the -1 from getUnitId, loads nothing, and the old instance has
			// already been destroyed above.
			if(0 <= unit_id) {
				// The "000" format pads to at least three digits, so unit 7 gives "CH007.unity3d"
				// and unit 1234 gives "CH1234.unity3d".
				string bundle_name = "CH" + unit_id.ToString("000") + ".unity3d";
				string path = "Characters/";
				StartCoroutine(loadModel(bundle_name, path, (x) => 
				{
					// The bundle can be null when the download did not succeed; in that case
					// nothing is created and OnLoadEnd is not raised.
					if(x) {
						GameObject obj = x.Load("model", typeof(GameObject)) as GameObject;

						// シェーダ差し替え
						GraphicsUtility.ResetAllMaterialsShader(obj);

						if(obj) {
							m_slave = (Instantiate(obj) as GameObject).transform;
							// The current Draw value is applied here, so a Draw set to false while
							// loading was still pending is honoured.
							m_slave.gameObject.SetActive(m_is_draw);
							// Passing false keeps the prefab's local position, rotation and scale,
							// now relative to this object.
							m_slave.SetParent(transform, false);
							OnLoadEnd.Invoke();
						}
					}
				}));
			}
		}

		/// <summary>
		/// 表示オブジェクト破棄
		/// </summary>
		private void destorySlave()
		{
			// Clearing the field makes CanDraw false and stops setDraw from touching an object
			// that has been scheduled for destruction.
			if(m_slave) {
				Destroy(m_slave.gameObject);
				m_slave = null;
			}
		}
		
		/// <summary>
		/// 描画状態設定
		/// </summary>
		/// <param name="is_draw">描画するか</param>
		private void setDraw(bool is_draw)
		{
			// The flag is stored even when no instance exists, so createSlave can apply it later.
			m_is_draw = is_draw;
			if(m_slave) {
				m_slave.gameObject.SetActive(m_is_draw);
			}
		}
		
		/// <summary>
		/// モデル設定
		/// </summary>
		/// <param name="model_id">モデルのID</param>
		private void setModel(int model_id)
		{
			m_model_id = model_id;
			int unit_id = getUnitId(m_model_id);
			if(0 <= unit_id) {
				// キャラクター or マインド
				createSlave(unit_id);
			} else {
				// キャラクター・ミニ以外
				destorySlave();
			}
		}

		/// <summary>
		/// モデルリソースを読み込む
		/// </summary>
		private IEnumerator<object> loadModel(string name, string path, System.Action<UnityEngine.AssetBundle> action)
		{
			// The coroutine polls once per frame while the status is DOWNLOADING. Any other status
			// ends the wait, and the callback then receives whatever GetAssetBundle returns.
			AssetCacheManager.RequestLoad(AssetCacheManager.GroupID.CHARACTER, name, path, false, false);
			while(AssetCacheManager.GetAssetBundleDLStatus(name) == AssetCacheManager.DLStatus.DOWNLOADING) {
				yield return null;
			}
			AssetBundle asset_bundle = AssetCacheManager.GetAssetBundle(name);
			action(asset_bundle);

			// The unload request is made only after the callback returns, so the bundle stays
			// loaded while the callback reads the prefab from it.
			AssetCacheManager.RequestUnload(AssetCacheManager.GroupID.CHARACTER, name, true, 0f);
		}

		/// <summary>
		/// ユニットIDを取得
		/// </summary>
		/// <returns>ユニットID</returns>
		/// <param name="item_id">アイテムID</param>
		private int getUnitId(int item_id)
		{
			// -1 is the sentinel that callers test with 0 <= unit_id.
			int unit_id = -1;
			if(IconIdUtility.GetCategory(item_id) == IconIdUtility.Category.UNIT) {
				// キャラクター or マインド
				int mini_id = IconIdUtility.GetMiniItemId(item_id);
				unit_id = mini_id;
			}
			return unit_id;
		}
	}
}
