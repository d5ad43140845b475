/*
 * Singleton, created on demand, that wraps a UI prefab loaded from Resources and exposes five
 * serialized child objects: front, main, UI root, camera root and cache root. GetInstance creates
 * it on its first call. The static getters never create it; they return null until GetInstance has
 * run, or after the object has been destroyed.
 */
namespace Dalmeria.Arrow.Utility.Residence
{
	using UnityEngine;
	using UnityEngine.UI;
	using Dalmeria.Arrow.Plugin;

	public class ResidentUI2D : MonoBehaviour
	{
		// 静的メンバ
		static private ResidentUI2D s_regident_ui_2d = null;

		/// <summary>
		/// 存在チェック
		/// </summary>
		static public bool IsExist()
		{
			// Unity's bool conversion also gives false for a destroyed object, not only for null.
			return (bool)s_regident_ui_2d;
		}

		/// <summary>
		/// フロントのゲームオブジェクトを返す
		/// </summary>
		static public GameObject GetFrontGameObject()
		{
			GameObject obj = null;
			if ( IsExist() )
			{
				obj = s_regident_ui_2d.m_front_game_object;
			}
			return obj;
		}

		/// <summary>
		/// メインのゲームオブジェクトを返す
		/// </summary>
		static public GameObject GetMainGameObject()
		{
			GameObject obj = null;
			if ( IsExist() )
			{
				// Only this getter refreshes the native UI-object information before it returns.
				NativeAccessor.UpdateOnGetUIObject();
				obj = s_regident_ui_2d.m_main_game_object;
			}
			return obj;
		}

		/// <summary>
		/// UIルートのゲームオブジェクトを返す
		/// </summary>
		static public GameObject GetUIRootGameObject()
		{
			GameObject obj = null;
			if ( IsExist() )
			{
				obj = s_regident_ui_2d.m_ui_root_game_object;
			}
			return obj;
		}

		/// <summary>
		/// カメラルートのゲームオブジェクトを返す
		/// </summary>
		static public GameObject GetCameraRoot()
		{
			GameObject obj = null;
			if ( IsExist() )
			{
				obj = s_regident_ui_2d.m_camera_game_object;
			}
			return obj;
		}

		/// <summary>
		/// キャッシュルートの返す
		/// </summary>
		static public GameObject GetCacheRoot()
		{
			GameObject obj = null;
			if ( IsExist() )
			{
				obj = s_regident_ui_2d.m_cache_game_object;
			}
			return obj;
		}

		private const string PREFAB_PATH = "Other/ResidentUI2D";

		[SerializeField]
		private GameObject m_front_game_object;
		[SerializeField]
		private GameObject m_main_game_object;
		[SerializeField]
		private GameObject m_ui_root_game_object;
		[SerializeField]
		private GameObject m_camera_game_object;
		[SerializeField]
		private GameObject m_cache_game_object;

		static public ResidentUI2D GetInstance()
		{
			if ( !s_regident_ui_2d )
			{
				// The prefab at Resources Other/ResidentUI2D must have a ResidentUI2D on its root
				// object, and setting the component's name renames that game object.
				var game_object = (GameObject)Instantiate( UnityEngine.Resources.Load( PREFAB_PATH ) );
				var ui_2d = game_object.GetComponent<ResidentUI2D>();
				ui_2d.name = "_ResidentUI2D";
				s_regident_ui_2d = ui_2d;
			}
			return s_regident_ui_2d;
		}
	}
}
