/*
 * Displays one unit as a card. Instantiate loads the card prefab, stores the Arg and reparents the
 * card under Arg.Parent; Start then calls ChangeUnit with the Arg's unit id. ChangeUnit looks the
 * unit up in MenuUnitListManager and fills in the image, name, rank markers, attribute icon, skill
 * icons and at most one grade frame. A click only toggles a flag that CheckCardCenter reports.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Unit{
	public class MenuUnitCard : MonoBehaviour{
		#region Prefab
		private const string PREFAB_PATH_CARD = "Menu/Unit/Prefabs/MenuUnitCard";
		#endregion


		#region Property
		/// <summary>
		/// Construction settings for a card. Each ChangeUnit call overwrites the unit id, so it
		/// holds the last unit shown.
		/// </summary>
		[Serializable]
		public class Arg{
			[SerializeField] private RectTransform m_parent = null;
			[SerializeField] private int m_unit_id = 0;

			public Arg( RectTransform parent, int unit_id){
				Parent = parent;
				m_unit_id = unit_id;
			}

			public RectTransform Parent{
				get{ return m_parent;}
				private set{ m_parent = value;}
			}

			public int UnitId{
				get{ return m_unit_id;}
				private set{ m_unit_id = value;}
			}

			public void SetUnitId( int unit_id){
				UnitId = unit_id;
			}
		}
		#endregion


		#region Object
		private Arg m_arg 	= null;
		public GameObject[] m_image_frame 	= new GameObject[5];
		public GameObject m_image = null;
		public Text		m_name = null;
		public GameObject[] m_rank = new GameObject[5];
		public CharIcon[] m_chara_icon_skill = new CharIcon[5];
		public CharIcon	m_chara_icon_attribute = null;
		#endregion


		#region Member Variable
		private bool m_flag_card_center 	= false;
		#endregion
		/// <summary>
		/// setArg runs here, before Start reads m_arg, so a card created any other way reaches
		/// Start with no Arg.
		/// </summary>
		public static MenuUnitCard Instantiate( MenuUnitCard.Arg arg){
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH_CARD));
			MenuUnitCard inst = obj.GetComponent<MenuUnitCard>();
			inst.setArg(arg);
			return inst;
		}

		public void Awake(){ }

		public void Start(){
			ChangeUnit( m_arg.UnitId);
		}

		public void Update(){ }

		public void ChangeUnit( int unit_id){

			// The id is stored before the null check, so a card without a name Text records the
			// unit but updates none of its visuals.
			m_arg.SetUnitId( unit_id);

			if( m_name == null) {
				return;
			}

			// キャラクター画像はmモデル版で構成するようにしてほしいとのこと
			// ゲームモデル毎の差し替えは対応が難しそうだからこのままにしておく
			// 背景未考慮、CharIcon構成でも問題なし
			setCharaImage( m_arg.UnitId);
			MenuUnitListManager.UnitInfo a = MenuUnitListManager.GetInstance().GetUnitInfo( m_arg.UnitId);

			setCharaName( m_arg.UnitId, a.Rank);

			setRank( a.Rank);

			// 属性取得
			if ( m_chara_icon_attribute != null) {
				int attribute = MenuUnitListManager.GetAttributeMain(unit_id, a.Rank);
				MenuUnitListManager.SetAttributeIcon( m_chara_icon_attribute, MenuUnitListManager.AttributeType.Main, attribute);
			}

			// スキルセットアイコン取得
			for( int cnt = 0; m_chara_icon_skill.Length > cnt; cnt++) {
				if( m_chara_icon_skill[cnt] == null) {
					continue;
				}

				bool unlocked = MenuUnitListManager.CheckSkillUnlocked( unit_id, cnt);
				MenuUnitListManager.SetSkillIcon( m_chara_icon_skill[cnt], unit_id, cnt, unlocked);
			}


			// アンカー用フレームの設定
			MenuUnitListManager.GradeColorType grade = MenuUnitListManager.CalcGradeColorType( a.Grade);
			// At most one frame is shown: the one whose index equals the grade's enum value. For
			// example, a grade of value 2 activates m_image_frame[2], and a value outside 0–4
			// hides all five. SetActive is called only when the state actually differs.
			for( int cnt = 0; 5 > cnt; cnt++) {
				if( m_image_frame[ cnt] == null) {
					continue;
				}

				bool active = false;
				if( (int)grade == cnt) {
					active = true;
				}

				if( m_image_frame[ cnt].activeSelf != active) {
					m_image_frame[ cnt].SetActive( active);
				}
			}
		}

		public bool CheckCardCenter() {
			return m_flag_card_center;
		}

		public void OnClickButton() {
			m_flag_card_center = !m_flag_card_center;
		}

		private void setArg(MenuUnitCard.Arg arg){
			m_arg = arg;
			if(m_arg.Parent){
				this.transform.SetParent(m_arg.Parent, false);
			}
		}

		private void setCharaImage( int unit_id){

			int icon_id = GameParameter.GetUnitIconID(unit_id);
			string name = icon_id.ToString();

			AssetBundle ab = AssetCacheManager.GetAssetBundle( "Other/Card/Image");
			// If the card image bundle has no sprite named after the icon id, the previous sprite
			// stays.
			if( !ab.Contains( name)) {
				return;
			}

			Sprite sp = (Sprite)ab.Load(name, typeof(Sprite));
			Image img = m_image.GetComponent<Image>();
			img.sprite = sp;
		}

		private void setCharaName( int unit_id, int rank){
			if( m_name == null) {
				return;
			}
			m_name.text = MenuUnitListManager.GetUnitName( unit_id, rank);
		}

		private void setRank( int rank) {
			for( int cnt = 0; 5 > cnt; cnt++) {
				if( m_rank[ cnt] == null) {
					continue;
				}

				bool active = false;
				// Ranks are 1-based: rank 3 shows m_rank[2] and hides the rest, while rank 0 or
				// anything above 5 hides all of them.
				if( (rank - 1) == cnt) {
					active = true;
				}

				if( m_rank[ cnt].activeSelf != active) {
					m_rank[ cnt].SetActive( active);
				}
			}
		}
	}
}
