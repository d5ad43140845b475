using UnityEngine;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.Menu.Gacha
{
	/// <summary>
	/// ガチャのイベントを表すクラス
	/// </summary>
	[RequireComponent (typeof (Animator))]
	public class MenuGachaEvent : MonoBehaviour
	{

		/// <summary>
		/// ガチャデモ
		/// </summary>
		[SerializeField] private MenuGachaDemo m_gacha_demo;

		/// <summary>
		/// アニメーションカーブのアセット名
		/// </summary>
		[SerializeField] private string m_anim_name;



		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}

		/// <summary>
		/// アニメーション終了イベント
		/// </summary>
		public void OnEnd()
		{
			// アニメーターにIsEndをセット
			GetComponent<Animator>().SetTrigger("IsEnd");

			// The demo is told which animation ended by the asset name set here.
			m_gacha_demo.OnAnimationEnd(m_anim_name);
		}

		/// <summary>
		/// 裏返し非表示終了イベント
		/// </summary>
		public void OnFlipHideEnd()
		{
			m_gacha_demo.OnFlipHideEnd();
		}
	}
}
