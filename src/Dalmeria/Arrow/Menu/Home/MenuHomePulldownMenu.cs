/*
 * Keeps each pulldown icon's attention mark in step with the home badge named by the icon's
 * GameObject name. It also boots that content through MenuHomeSceneBooter on click, with a
 * scene-change sound on success and an error sound on refusal.
 */
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Home
{
	/// <summary>
	/// プルダウン・メニュー: アイコン (名前がコンテンツ名) のバッジを毎フレーム反映し,
	/// 押されたアイコンのコンテンツを起動する.
	/// </summary>
	public class MenuHomePulldownMenu : MonoBehaviour
	{
		/// <summary>
		/// 引数.
		/// </summary>
		[System.Serializable]
		public class Arg
		{
		}

		private const string PREFAB_PATH = "Menu/Home/Prefabs/MenuHomePulldownMenu";

		[SerializeField]
		private MenuHomeIcon[] m_icons = new MenuHomeIcon[0];

		public static MenuHomePulldownMenu Instantiate(Arg arg)
		{
			GameObject instance = (GameObject)Object.Instantiate(Resources.Load(PREFAB_PATH));
			return instance.GetComponent<MenuHomePulldownMenu>();
		}

		public void Update()
		{
			foreach (MenuHomeIcon icon in m_icons)
			{
				bool attention = MenuHomeManager.HasBadge(icon.name);
				// Attention is written only when it changed, so its setter is not hit every frame.
				if (icon.Attention != attention)
				{
					icon.Attention = attention;
				}
			}
		}

		/// <summary>
		/// アイコンが押された (アイコンのボタンから).
		/// </summary>
		public void OnClickIcon(MenuHomeIcon icon)
		{
			if (MenuHomeSceneBooter.BootScene(icon.name))
			{
				CommonSE.PlaySceneChange();
			}
			else
			{
				CommonSE.PlayError();
			}
		}
	}
}
