/*
 * Shows one character's menu panel: name, rank marker, grade frames and values, level, power,
 * attribute icon, and either a card sprite or a 3D model. Instantiate clones the prefab and stores
 * an Arg that parents it. Start then selects the card view and loads the unit named by the Arg.
 * changeUnit looks up the unit's info, refreshes every display element and writes the ID back into
 * the Arg, which ChangeImageType reads to pick the unit it shows. The model is created on the
 * first switch to model view and is destroyed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Asset;

namespace Dalmeria.Arrow.Menu.Unit {
	/// <summary>
	/// メニュー共通キャラ情報.
	/// </summary>
	public class MenuUnitInfo : MonoBehaviour {
		//================================================// 
		//					公開静的クラス				  //
		//================================================// 

		/// <summary>
		/// MenuCommonUnitInfo表示パラメータ.
		/// </summary>
		[System.Serializable]
		public class Arg {
			/*! 親Transform　*/
			[SerializeField]
			private RectTransform m_parent;
			/*! ユニットID */
			[SerializeField]
			private int m_unit_id;

			/// <summary>
			/// The setters are private, so after construction only SetUnitId can change the ID.
			/// </summary>
			public Arg( RectTransform parent, int unit_id) {
				Parent = parent;
				UnitId = unit_id;
			}


			public RectTransform Parent {
				get 
				{
					return m_parent;
				}
				private set 
				{
					m_parent = value;
				}
			}

			public int UnitId {
				get 
				{
					return m_unit_id;
				}
				private set 
				{
					m_unit_id = value;
				}
			}
			
			/// <summary>
			/// changeUnit calls this last, so the next ChangeImageType shows the unit most recently
			/// loaded.
			/// </summary>
			public void SetUnitId(int unit_id) {
				UnitId = unit_id;
			}
		}

		//================================================// 
		//					公開クラス					  //
		//================================================// 

		/// <summary>
		/// 表示イメージのタイプ.
		/// </summary>
		public enum ImageType {
			//! カードイメージ
			CARD,
			//! モデル
			MODEL,
			
			/// <summary>
			/// This is a count of the real types, not a display mode. ChangeImageType has no case
			/// for it and only records it.
			/// </summary>
			NUM
		}

		//==============================================// 
		//					定数定義					//
		//==============================================// 

		/*! PREFABの読み込みパス */
		private const string PREFAB_PATH_MODEL = "Menu/Unit/Prefabs/MenuUnitInfo";


		//==============================================// 
		//					インスタンス変数			//
		//==============================================// 

		[SerializeField]
		public GameObject[] m_rank = new GameObject[5];
		/// <summary>
		/// m_grade_frame and m_main_frame are indexed by grade color type, so up to five entries
		/// are used.
		/// </summary>
		[SerializeField]
		public GameObject[] m_grade_frame = new GameObject[5];
		[SerializeField]
		public GameObject[] m_main_frame = new GameObject[5];
		/// <summary>
		/// Indexed by the raw grade value, so up to fifteen entries are used.
		/// </summary>
		[SerializeField]
		public GameObject[] m_name_frame = new GameObject[15];

		// キャラ名
		public Text m_name = null;
		// キャラレベル
		public Text m_text_level = null;
		// 強さ値
		public Text m_text_power = null;
		// グレードメイン値
		public Text m_text_grade_main_value;
		// グレードサブ値
		public Text m_text_grade_sub_value;
		// レベルアップアニメータ
		public Animator m_animator_levelup;
		// 成長情報
		public Text m_text_growup_info;
		// 属性アイコン.
		public CharIcon m_chara_icon_attribute;
		// モデル
		public GameObject m_image_model;
		// 画像
		public GameObject m_image_card;

		// 表示パラメータ
		private Arg m_arg;

		// モデルインスタンス
		private MenuCommonModelChrRT m_model;

		/// <summary>
		/// モデルで表示しているキャラのユニットIDです。
		/// </summary>
		private int m_unit_id_model;

		// 選択中の表示タイプ
		private ImageType m_select_image_type;


        /// <summary>
        /// 選択中の表示タイプを返します。
        /// </summary>
		public ImageType SelectImageType
		{
			get
			{
				return m_select_image_type;
			}
			private set
			{
				m_select_image_type = value;
			}
		}


		//==============================================// 
		//					メソッド						//
		//==============================================// 

		/// <summary>
		/// インスタンスを生成して初期化して返す.
		// @param arg 表示情報
		/// </summary>
		static public MenuUnitInfo Instantiate(Arg arg)
		{	
			// setArg runs before the clone's Start, so Start finds m_arg set. A panel added any
			// other way has a null m_arg, and Start would fail on it.
			GameObject gene = (GameObject)GameObject.Instantiate( Resources.Load( PREFAB_PATH_MODEL ));
			MenuUnitInfo scr = gene.GetComponent<MenuUnitInfo>();

			scr.setArg(arg);

			return scr;
		}
		
		/// <summary>
		/// Awake処理.
		/// </summary>
		public void Awake(){
		
		}
		
		/// <summary>
		/// Start処理.
		/// </summary>
		public void Start(){
			
			// The card view is chosen first. Because the mode is then CARD, the setImage call
			// inside ChangeUnit does not create a model.
			ChangeImageType( ImageType.CARD );
			ChangeUnit( m_arg.UnitId );

		}
		
		/// <summary>
		/// Update処理.
		/// </summary>
		public void Update(){
		
		}
		
		/// <summary>
		/// 削除.
		/// </summary>
		public void Destroy(){
			
			// Destroying the GameObject triggers OnDestroy, which also releases the model.
			GameObject.Destroy( this.gameObject );
		}

		/// <summary>
		/// GameObjectが破棄されるタイミングで呼び出される
		/// </summary>
		public void OnDestroy() {
			
			// The model is created separately in setImageModel, so it is destroyed explicitly
			// here.
			if( m_model ) {
				MenuCommonModelChrRT.Destroy( m_model );
			}
		}

		/// <summary>
		/// 3Dモデルのロードが終了したら呼ばれる.
		/// </summary>
		public void OnLoadFinish( MenuCommonModelChrRT scr ) {

			// Passed to the model as its load callback; it only logs.
			MonoBehaviour.print( "============ LOAD FINISH" );
		}

		/// <summary>
		/// モデルが押された時呼び出されます。
		/// </summary>
		public void OnClickModel() {
			
			// PlayDemoAct ignores this unless model view is active and the model is ready.
			PlayDemoAct( 2 );
		}


		/// <summary>
		/// キャラクターを切り替えます。
		/// </summary>
		/// <param name="unit_id">ユニットID</param>
		public void ChangeUnit( int unit_id ) {

			changeUnit ( unit_id );
		}

		/// <summary>
		/// イメージの種類を切り替えます.
		/// </summary>
		/// <param name="type"> 切り替えるイメージ種類</param>
		public void ChangeImageType( ImageType type ) {
			
			// Each case loads the current Arg unit into its image, then toggles the two objects
			// only where their state differs.
			switch( type ) {
				
				case ImageType.CARD:
					setImageCard( m_arg.UnitId );
					
					if( m_image_card != null && m_image_card.activeSelf == false ) {
						m_image_card.SetActive( true );
					}
					
					if( m_image_model != null && m_image_model.activeSelf == true ) {
						m_image_model.SetActive( false );
					}
					break;
					
				case ImageType.MODEL:
					// flag_create is true, so the first switch creates the model. Switching back
					// to CARD keeps the instance and m_unit_id_model, so returning to MODEL for
					// the same unit does not reload it.
					setImageModel( m_arg.UnitId, true );

					if( m_image_card != null && m_image_card.activeSelf == true ) {
						m_image_card.SetActive( false );
					}
					
					if( m_image_model != null && m_image_model.activeSelf == false ) {
						m_image_model.SetActive( true );
					}
					break;
			}
			
			// Recorded after the switch, so later setImage and PlayDemoAct calls see the new mode.
			m_select_image_type = type;
		}

        /// <summary>
        /// [デバッグ用] モデルのデモ動作を再生します.
        /// </summary>
		public void PlayDemoAct( int act_no ) {
			
			// Plays only in model view, with a model and its BattleCharacterUI present. Act
			// numbers other than 1 and 2 do nothing.
			if( m_select_image_type != ImageType.MODEL ) {
				return;
			}

			if( m_model == null ) {
				return;
			}

			if( m_model.BattleCharacterUI == null ) {
				return;
			}

			switch( act_no ) {
				case 1:
					m_model.BattleCharacterUI.ChangeSequenceDemoAct001();
					break;
				case 2:
					m_model.BattleCharacterUI.ChangeSequenceDemoAct002();
					break;	
			}
		}

		//================================================// 
		//					プライベートメソッド			  //
		//================================================// 

		// 表示パラメータを設定.
		private void setArg( Arg arg ) {
			
			m_arg = arg;
			
			// 親Transformを設定
			if( m_arg.Parent ) {
				// worldPositionStays is false, so the prefab's local layout is kept relative to
				// the new parent. A null parent leaves the object unparented.
				this.transform.SetParent( m_arg.Parent, false );
			}
		}


		/// <summary>
		/// キャラ名称を設定する.
		/// </summary>
		private void setCharaName( int unit_id, int rank ) {

			if( m_name == null ) {
				return;
			}

			// The name depends on rank as well as unit.
			m_name.text = MenuUnitListManager.GetUnitName( unit_id, rank );
		}

		/// <summary>
		/// 覚醒回数を設定する.
		/// </summary>
		/// <param name="rank"> 覚醒回数</param>
		private void setRank( int rank ) {

			// Rank is 1-based: rank 3 shows only m_rank[2], and rank 0 or above 5 hides every
			// marker. m_rank has no length check here, so it needs five entries.
			for(int i =0; 5 > i; i ++ ) {
				
				if( m_rank[i] == null ) {
					continue;	
				}	
				
				bool is_select = false;
				
				if( rank - 1 == i ) {
					is_select = true;
				}
				
				// SetActive is called only when the state changes.
				if( m_rank[i].activeSelf != is_select ) {
					m_rank[i].SetActive( is_select );
				}
			}
		}

		/// <summary>
		/// グレードを設定する.
		/// </summary>
		/// <param name="grade"> グレード</param>
		private void setGrade( int grade ) {

			// The color type picks one of five frames, while the raw grade picks one of fifteen
			// name frames.
			MenuUnitListManager.GradeColorType color = MenuUnitListManager.CalcGradeColorType( grade );

			// グレード名フレーム.
			for(int i =0; 15 > i; i ++ ) {
				
				bool is_select = false;
				
				// For example, grade 7 shows only m_name_frame[7]; a grade outside 0 to 14 hides
				// them all.
				if( i == grade ) {
					is_select = true;
				}

				if( m_name_frame.Length > i ) {
					if( m_name_frame[i] == null) {
						continue;
					}
					if( m_name_frame[i].activeSelf != is_select ) {
						m_name_frame[i].SetActive( is_select );
					}
				}
			}

			// グレードフレーム.
			for(int i =0; 5 > i; i ++ ) {
				
				bool is_select = false;
				
				if( i == (int)color ) {
					is_select = true;
				}

				if( m_main_frame.Length > i ) {
					if( m_main_frame[i] == null) {
						// This continue also skips m_grade_frame at the same index.
						continue;
					}
					if( m_main_frame[i].activeSelf != is_select ) {
						m_main_frame[i].SetActive( is_select );
					}
				}

				if( m_grade_frame.Length > i ) {
					if( m_grade_frame[i] == null) {
						continue;
					}
					if( m_grade_frame[i].activeSelf != is_select ) {
						m_grade_frame[i].SetActive( is_select );
					}
				}
			}

			if( m_text_grade_main_value != null ) {
				// The main value is the color index plus one: color index 2 shows "3".
				int val = (int)color + 1;
				m_text_grade_main_value.text = val.ToString();
			}

			
			if( m_text_grade_sub_value != null ) {
				bool is_active = false;
				// The text is always set to "+N", but the object is hidden when N is 0 or less.
				int val = MenuUnitListManager.CalcGradeNumber( grade ); 
				
				if( val > 0 ) {
					is_active = true;
				}

				m_text_grade_sub_value.text = "+" + val.ToString();
				
				if( m_text_grade_sub_value.gameObject.activeSelf != is_active ) {
					m_text_grade_sub_value.gameObject.SetActive( is_active );
				}
			}
		}


		/// <summary>
		/// レベルを設定する.
		/// </summary>
		/// <param name="level">レベル</param>
		private void setLevel( int unit_id, int level ) {

			if( m_text_level == null ) {
				return;
			}

			// The localized label is followed directly by the number, with no separator added.
			string val = LocalizeTable.GetText("UNIT_INFO_MAIN_LV") + level.ToString();
			m_text_level.text = val;
		}

		/// <summary>
		/// イメージを設定する.
		/// </summary>
		/// <param name="unit_id">ユニットID</param>
		private void setImage( int unit_id ) {

			// In card view, the flag false lets an existing model switch to the new unit without
			// creating one.
			switch( m_select_image_type ) {
				case ImageType.CARD:
					setImageCard( unit_id );
					setImageModel( unit_id, false );
					break;
				case ImageType.MODEL:
					setImageModel( unit_id, true );
					break;
			}
		}


		/// <summary>
		/// [PRIVATE] 選択キャラを切り替えます。
		/// 選択キャラを切り替えないと、他の各表示情報も切り替わりません。
		/// </summary>
		/// <param name="unit_id">ユニットID</param>
		private void changeUnit( int unit_id ) {
			
			// An unknown ID returns here, leaving every field and the Arg unchanged.
			MenuUnitListManager.UnitInfo unit_info = MenuUnitListManager.GetInstance().GetUnitInfo( unit_id );
			
			if( unit_info == null ) {
				return;
			}

			setCharaName( unit_id, unit_info.Rank );
			setRank( unit_info.Rank );
			setGrade( unit_info.Grade );
			setLevel( unit_id, unit_info.Level );
			setImage( unit_id );
			
			// 強さ値			
			if( m_text_power ) {
				m_text_power.text = unit_info.SaintPower.ToString();
			}

			// 属性アイコン
			if( m_chara_icon_attribute != null ) {
				
				// ランク2が表示されるのはメイン属性
				int ret_main = MenuUnitListManager.GetAttributeMain( unit_id, unit_info.Rank );;
				
				MenuUnitListManager.SetAttributeIcon( m_chara_icon_attribute, MenuUnitListManager.AttributeType.Main, ret_main );
			}

			// ChangeImageType reads this ID, so it is updated only after the display has changed.
			m_arg.SetUnitId( unit_id );
		}

		/// <summary>
		/// [PRIVATE] 表示イメージ:：カードを設定します。
		/// </summary>
		/// <param name="unit_id"> ユニットID </param>
		private void setImageCard( int unit_id ) {

			if( m_image_card == null ) {
				return;
			}

			// The sprite name in the card bundle is the decimal icon ID.
			int icon_id = GameParameter.GetUnitIconID( unit_id, 1, 0 );
			string sprite_name = icon_id.ToString();
			
			AssetBundle bundle = AssetCacheManager.GetAssetBundle("Other/Card/Image");
			
			// If the sprite is missing, the previous card image stays in place.
			if( bundle.Contains( sprite_name ) == false ) {
				return;
			}
					
			Sprite sprite = (Sprite)bundle.Load( sprite_name, typeof( Sprite ) );

			// m_image_card must carry an Image component.
			Image scr = m_image_card.GetComponent<Image>();
			
			scr.sprite = sprite;
		}



		/// <summary>
		/// [PRIVATE] 表示イメージ:：モデルを設定します。
		/// </summary>
		/// <param name="unit_id"> ユニットID </param>
		private void setImageModel( int unit_id, bool flag_create  ) {

			// 表示済みキャラの場合は再生成しません
			if( m_unit_id_model == unit_id ) {
				// If this unit is already loaded or loading, the model is not reloaded.
				return;
			}
			
			// モデルが生成されていなければ新たに生成します
			if( m_model == null ) {
				
				if( flag_create == false ) {
					return;
				}
				
				// OnLoadFinish is handed to the model as its completion callback.
				MenuCommonModelChrRT.Arg arg = new MenuCommonModelChrRT.Arg( null, OnLoadFinish ); 
				
				m_model = MenuCommonModelChrRT.Instantiate( arg );
			}
				
		
			// m_unit_id_model is set as soon as loading starts, not when it finishes.
			m_model.StartChrLoad( MenuUnitListManager.CalcUnitNo( unit_id ), 0.0f );
			
			m_unit_id_model = unit_id;
		}

	}
	
	
}
