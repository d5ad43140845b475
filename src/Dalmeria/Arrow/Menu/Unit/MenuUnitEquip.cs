/*
 * Shows one equipment slot of a unit and handles what happens when it is clicked. Instantiate
 * picks the full or mini prefab and reparents it under Arg.ParentMain. ChangeInfo reads the slot
 * from MenuUnitListManager to set the equip icon, the decoration icons and the level animation. A
 * click sets FlagButtonClick, which Execute consumes by opening an inventory window under
 * Arg.ParentResult in either set or view mode. The window's callbacks update MenuUnitListManager,
 * send the unit/equip request and raise FlagCreate or FlagEquip; its end callback replays the
 * level display and destroys the window.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;

namespace Dalmeria.Arrow.Menu.Unit{
	public class MenuUnitEquip : MonoBehaviour{
		#region Prefab
		private const string PREFAB_PATH_EQUIP 			= "Menu/Unit/Prefabs/MenuUnitEquip";
		private const string PREFAB_PATH_EQUIP_MINI 	= "Menu/Unit/Prefabs/MenuUnitEquipMini";
		private const string PREFAB_PATH_EQUIPED 		= "Menu/Inventory/Prefabs/MenuInventoryDisplayWindow";
		private const string PREFAB_PATH_ICON_UP_EFFECT = "Menu/Common/Prefabs/CMN_IconUPEffect";
		#endregion


		#region Property
		/// <summary>
		/// Construction settings for a slot. EquipIndex selects the entry in the unit's EquipList
		/// and UnitType.Equip; at its default of -1, ChangeInfo does nothing.
		/// </summary>
		[Serializable]
		public class Arg{
			[SerializeField] private RectTransform m_parent_main 	= null;
			[SerializeField] private RectTransform m_parent_result 	= null;
			[SerializeField] private bool m_flag_mini 		= false;
			[SerializeField] private int m_unit_id = 0;

			[SerializeField] private int m_equip_index 		= -1;
			[SerializeField] private bool m_tutorial	    = false;

			[SerializeField] private bool m_flag_button_actiave = false;
			[SerializeField] private bool m_flag_deco_active 	= false;

			public Arg( RectTransform parent_main, RectTransform parent_result, bool flag_mini, int unit_id, int equip_index
				, bool tutorial, bool flag_button_active, bool flag_deco_active){
				ParentMain = parent_main;
				ParentResult = parent_result;
				FlagMini = flag_mini;
				UnitId = unit_id;
				EquipIndex = equip_index;
				Tutorial = tutorial;
				FlagButtonActive = flag_button_active;
				FlagDecoActive = flag_deco_active;
			}

			public RectTransform ParentMain{
				get{ return m_parent_main;}
				private set{ m_parent_main = value;}
			}

			public RectTransform ParentResult{
				get{ return m_parent_result;}
				private set{ m_parent_result = value;}
			}

			public bool FlagMini{
				get{ return m_flag_mini;}
				private set{ m_flag_mini = value;}
			}

			public int UnitId{
				get{ return m_unit_id;}
				private set{ m_unit_id = value;}
			}

			public int EquipIndex{
				get{ return m_equip_index;}
				private set{ m_equip_index = value;}
			}

			public bool Tutorial{
				get { return m_tutorial;}
				private set{ m_tutorial = value;}
			}

			public bool FlagButtonActive{
				get{ return m_flag_button_actiave;}
				private set{ m_flag_button_actiave = value;}
			}

			public bool FlagDecoActive{
				get{ return m_flag_deco_active;}
				private set{ m_flag_deco_active = value;}
			}

			public void SetUnitId( int unit_id){
				UnitId = unit_id;
			}
		}
		#endregion


		#region Object
		public CharIcon 	m_icon_equip 		= null;
		public Image		m_image_icon_equip = null;
		public Image		m_image_icon_craft = null;
		public Image		m_image_icon_new = null;
		public Image		m_image_icon_reinforce = null;
		private Arg		m_arg 				= null;
		public Button		m_button				= null;
		public GameObject	m_game_obj_level = null;
		public Animator	m_animator_level = null;
		public GameObject	m_effect_equip = null;
		private MenuInventoryDisplayWindow 	m_window_equiped 	= null;
		#endregion


		#region Member Variable
		/// <summary>
		/// Set by OnClickButton and cleared by Execute after it opens the window.
		/// </summary>
		private bool m_flag_button_click 	= false;
		private bool m_flag_equip 			= false;
		private bool m_flag_create 			= false;
		#endregion
		public bool FlagButtonClick{
			get{ return m_flag_button_click;}
			set{ m_flag_button_click = value;}
		}


		public static MenuUnitEquip Instantiate( MenuUnitEquip.Arg arg){
			string prefab_path = null;

			if( arg.FlagMini){
				prefab_path = PREFAB_PATH_EQUIP_MINI;
			}else {
				prefab_path = PREFAB_PATH_EQUIP;
			}

			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(prefab_path));
			MenuUnitEquip inst = obj.GetComponent<MenuUnitEquip>();
			inst.setArg(arg);
			return inst;
		}

		/// <summary>
		/// Updates the slot display for unit_id, storing that id only when the unit exists and
		/// EquipIndex falls within its EquipList. Otherwise the display and the stored id are left
		/// unchanged.
		/// </summary>
		public void ChangeInfo( int unit_id){
			MenuUnitListManager.UnitInfo unitinfo = MenuUnitListManager.GetInstance().GetUnitInfo( unit_id);

			if ( unitinfo == null) {
				return;
			}

			if ( m_arg.EquipIndex < 0 || unitinfo.EquipList.Count <= m_arg.EquipIndex) {
				return;
			}

			int equip_id = unitinfo.EquipList[ m_arg.EquipIndex].id;
			int up_level = unitinfo.EquipList[ m_arg.EquipIndex].upgrade_lv;
			MenuUnitListManager.EquipStateType stat_type = unitinfo.EquipList[ m_arg.EquipIndex].state_type;
			// The icon is drawn as unlocked only for EQUIPED and ABLE_REINFORCE; every other state
			// shows it locked.
			bool FlagUnlocked = false;
			switch( stat_type) {
			case MenuUnitListManager.EquipStateType.EQUIPED:
			case MenuUnitListManager.EquipStateType.ABLE_REINFORCE:
				FlagUnlocked = true;
				break;
			default:
				break;
			}

			MenuUnitListManager.SetEquipIcon( m_icon_equip, equip_id, FlagUnlocked);
			setupDecoIcon( stat_type, up_level);

			m_arg.SetUnitId( unit_id);
		}

		public void RefleshInfo(){
			ChangeInfo( m_arg.UnitId);
		}

		public void Awake(){ }

		public void Start(){
			ChangeInfo( m_arg.UnitId);

			if(m_button){
				m_button.interactable = m_arg.FlagButtonActive;
			}

			// The tutorial overlay starts only when all of these hold: the slot is full-size,
			// BEGINNERS_EQUIPMENT is incomplete, the slot is ABLE_EQUIP, a button exists and the
			// Arg asks for the tutorial. The overlay targets this button and disables all other
			// buttons.
			if ( m_arg.FlagMini == false && TutorialManager.IsComplete( TutorialManager.Id.BEGINNERS_EQUIPMENT) == false) {

				MenuUnitListManager.UnitInfo unitinfo = MenuUnitListManager.GetInstance().GetUnitInfo( m_arg.UnitId);
				if ( unitinfo != null) {

					// 装備状態取得
					if ( unitinfo.EquipList[ m_arg.EquipIndex].state_type == MenuUnitListManager.EquipStateType.ABLE_EQUIP
						  && m_button != null && m_arg.Tutorial) {
						TutorialManager.Arg arg = new TutorialManager.Arg();
						arg.AddTargetButton( m_button);
						arg.SetDiableAllButton( true);
						TutorialManager.Instantiate( arg);
					}
				}
			}
		}

		public void Update(){ }

		public void OnDestroy(){
			if(m_window_equiped != null){
				Destroy(m_window_equiped.gameObject);
			}
		}

		public void OnClickButton(){
			// Mini slots ignore clicks entirely: no sound and no pending flag.
			if( m_arg.FlagMini == true){
				return;
			}

			AudioManager.PlaySECommon("MENU_NORMAL_DESIDE");
			FlagButtonClick = true;
		}

		/// <summary>
		/// Returns true only when a pending click was turned into an opened window. With no click,
		/// or with no unit info, it returns false and the click flag keeps its value.
		/// </summary>
		public bool Execute(){
			if( this.FlagButtonClick == false){
				return false;
			}

			bool flag_equip = false;

			MenuUnitListManager.UnitInfo unitinfo = MenuUnitListManager.GetInstance().GetUnitInfo( m_arg.UnitId);
			if ( unitinfo == null) {
				return false;
			}

			// States that can still be equipped or crafted open the window in set mode;
			// ABLE_REINFORCE, EQUIPED and any other state open it in view mode.
			switch( unitinfo.EquipList[ m_arg.EquipIndex].state_type) {
			case MenuUnitListManager.EquipStateType.NONE:
			case MenuUnitListManager.EquipStateType.ABLE_EQUIP:
			case MenuUnitListManager.EquipStateType.ABLE_CRAFT:
			case MenuUnitListManager.EquipStateType.ENABLE_EQUIP:
			case MenuUnitListManager.EquipStateType.ENABLE_CRAFT:
				flag_equip = true;
				break;
			case MenuUnitListManager.EquipStateType.ABLE_REINFORCE:
				break;
			default:
				break;
			}


			createItemWindow( flag_equip);

			this.FlagButtonClick = false;

			return true;
		}

		/// <summary>
		/// Raised by executeEquip after a successful equip, while FlagCreate is raised by
		/// createdEvent. Nothing in this class sets either back to false.
		/// </summary>
		public bool FlagEquip{
			get{ return m_flag_equip;}
			set{ m_flag_equip = value;}
		}
		public bool FlagCreate{
			get{ return m_flag_create;}
			set{ m_flag_create = value;}
		}
		#region Method




		private void setArg(MenuUnitEquip.Arg arg){
			m_arg = arg;
			if(m_arg.ParentMain){
				this.transform.SetParent(m_arg.ParentMain, false);
			}
		}

		private void setupDecoIcon( MenuUnitListManager.EquipStateType state_type, int upgrade_lv) {
			bool flag_equip = false;
			bool flag_craft = false;
			bool flag_new = false;
			bool flag_reinforce = false;
			// With FlagDecoActive false, every decoration icon is hidden. Otherwise at most one is
			// shown, chosen by the state, and NONE or EQUIPED show none.
			if ( m_arg.FlagDecoActive == true) {
				switch( state_type) {
				case MenuUnitListManager.EquipStateType.NONE:
					break;
				case MenuUnitListManager.EquipStateType.EQUIPED:
					break;
				case MenuUnitListManager.EquipStateType.ABLE_EQUIP:
					flag_equip = true;
					break;
				case MenuUnitListManager.EquipStateType.ABLE_CRAFT:
					flag_craft = true;
					break;
				case MenuUnitListManager.EquipStateType.ENABLE_EQUIP:
				case MenuUnitListManager.EquipStateType.ENABLE_CRAFT:
					flag_new = true;
					break;
				case MenuUnitListManager.EquipStateType.ABLE_REINFORCE:
					flag_reinforce = true;
					break;
				default:
					break;
				}

			}

			if ( m_image_icon_equip && m_image_icon_equip.gameObject.activeSelf != flag_equip) {
				m_image_icon_equip.gameObject.SetActive( flag_equip);
			}
			if ( m_image_icon_craft && m_image_icon_craft.gameObject.activeSelf != flag_craft) {
				m_image_icon_craft.gameObject.SetActive( flag_craft);
			}
			if ( m_image_icon_new && m_image_icon_new.gameObject.activeSelf != flag_new) {
				m_image_icon_new.gameObject.SetActive( flag_new);
			}

			if ( m_image_icon_reinforce && m_image_icon_reinforce.gameObject.activeSelf != flag_reinforce) {
				m_image_icon_reinforce.gameObject.SetActive( flag_reinforce);
			}

			if ( m_animator_level != null) {
				bool flag_play_level = false;
				// The level display starts at upgrade level 2. For example, upgrade_lv 3 sets
				// Level to 2 and plays Unit_EquipmentReiforce_Level2Wait. An upgrade_lv of 0 or 1
				// hides m_game_obj_level but leaves the animator's object as it was.
				if ( 1 < upgrade_lv) {
					flag_play_level = true;
				}

				if ( flag_play_level == true) {
					m_animator_level.gameObject.SetActive( true);
					m_animator_level.SetInteger( "Level", upgrade_lv - 1);
					string state_name = string.Format( "Unit_EquipmentReiforce_Level{0}Wait", upgrade_lv - 1);
					m_animator_level.Play( state_name);
				}
				if ( m_game_obj_level != null && m_game_obj_level.activeSelf != flag_play_level) {
					m_game_obj_level.SetActive( flag_play_level);
				}
			}
		}

		private void createItemWindow( bool flag_equip){
			// The window is created once and reused until endEvent destroys it; its icon id is
			// copied from this slot's icon at creation.
			if(m_window_equiped == null){
				GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(PREFAB_PATH_EQUIPED));
				obj.GetComponent<RectTransform>().SetParent(m_arg.ParentResult, false);
				m_window_equiped = obj.GetComponent<MenuInventoryDisplayWindow>();

				m_window_equiped.IconId = m_icon_equip.IconId;
			}


			// 遷移先の装備品表示をセットアップ
			// 装備ベースの画面と強化ベースの画面で同じものを使うため無駄な処理がある
			MenuInventoryDisplayWindowSwitcher.ContentType ct = MenuInventoryDisplayWindowSwitcher.ContentType.UnitEquipmentView;
			m_window_equiped.SetUnitEquipInfo( m_arg.UnitId, m_arg.EquipIndex);

			// Set mode also subscribes to the creation and equip callbacks. Listeners are added on
			// every call, and endEvent removes all of them.
			if ( flag_equip == true) {
				ct = MenuInventoryDisplayWindowSwitcher.ContentType.UnitEquipmentSet;
				m_window_equiped.SetUnitEquipInfo( m_arg.UnitId, m_arg.EquipIndex);
				m_window_equiped.CreatedEvent.AddListener( createdEvent);
				m_window_equiped.EquippedEvent.AddListener( equippedEvent);
			}

			m_window_equiped.EndEvent.AddListener(endEvent);

			// Type is assigned before the window is activated and opened.
			m_window_equiped.Type = ct;

			if(m_window_equiped.gameObject.activeSelf == false){
				m_window_equiped.gameObject.SetActive(true);
			}

			m_window_equiped.Open();
		}

		private void createdEvent() {
			MenuUnitListManager.GetInstance().UpdateUnlockedUnitEquipState();

			this.FlagCreate = true;
		}

		private void equippedEvent() {
			StartCoroutine( procExecuteEquip());
		}

		private void endEvent() {
			m_window_equiped.CreatedEvent.RemoveAllListeners();
			m_window_equiped.EquippedEvent.RemoveAllListeners();
			m_window_equiped.EndEvent.RemoveAllListeners();

			if( m_animator_level != null) {
				MenuUnitListManager.UnitInfo unitinfo = MenuUnitListManager.GetInstance().GetUnitInfo( m_arg.UnitId);
				if ( unitinfo != null) {
					// アイコン階級表示の再生
					int level = 0;
					if ( m_animator_level.gameObject.activeSelf == true) {
						level = m_animator_level.GetInteger( "Level");
					}

					// The shown level comes from the animator, or is 0 when its object is
					// inactive; the target is the stored equip value minus one. For example, shown
					// level 1 with stored value 3 gives a target of 2, which is higher, so the
					// display is raised.
					int equip_level = unitinfo.UnitType.Equip[ m_arg.EquipIndex] - 1;
					if ( level < equip_level) {
						if ( m_game_obj_level != null && m_game_obj_level.activeSelf == false) {
							m_game_obj_level.SetActive( true);
						}

						if ( m_animator_level.gameObject.activeSelf == false) {
							m_animator_level.gameObject.SetActive( true);
						}

						// ここで上げるとattach gameobjectのactiveがtrueになる前に処理が走ってしまう
						m_animator_level.SetInteger( "Level", equip_level);
						// After the animator is raised, the unit's equip state is recomputed and
						// ChangeInfo redraws the slot. This may also replay the Wait state for the
						// new upgrade level.
						MenuUnitListManager.GetInstance().UpdateUnitEquipState( m_arg.UnitId);

						ChangeInfo( m_arg.UnitId);
					}
				}
			}

			// Clearing the reference lets the next Execute build a fresh window.
			Destroy(m_window_equiped.gameObject);
			m_window_equiped = null;
		}

		private void executeEquip() {
			MenuUnitListManager.GetInstance().ApplyEquip( m_arg.UnitId, m_arg.EquipIndex);
			ChangeInfo( m_arg.UnitId);

			this.FlagEquip = true;
		}

		private IEnumerator procExecuteEquip() {
			MenuUnitListManager.UnitInfo unit_info = MenuUnitListManager.GetInstance().GetUnitInfo( m_arg.UnitId);

			if ( unit_info == null) {
				yield break;
			}

			var send		= new ApiArrowUnitEquipSend.JSONData();
			var recv		= new ApiArrowUnitEquipReceive.JSONData();

			send.unitId 	= unit_info.UnitId;
			send.equipNo	= m_arg.EquipIndex;

			var http_recv = HTTPConnection.Run(
				"unit/equip",
				send,
				recv
			);
			// Polls once per frame. The coroutine belongs to this component, so Unity stops it if
			// the object is destroyed or deactivated before the reply arrives.
			while (http_recv.IsComplete == false){
				yield return null;
			}

			if ( http_recv.IsSuccess == true){
				Debug.Log("data:" + recv);
				var res = (ApiArrowUnitEquipReceive.JSONData)http_recv.Responce;
				// On success, the server's unit status replaces the local one, the slot is marked
				// equipped with 1 and one of the equipment item is removed from the inventory.
				// executeEquip then refreshes the display and raises FlagEquip. On failure, only
				// an error is logged.
				MenuUnitListManager.GetInstance().SetUnitStatus( m_arg.UnitId, res.battlePower, res.evolveLv, res.promoteLv, res.level, res.grownParams.ToArray());
				unit_info.UnitType.Equip[ m_arg.EquipIndex] = 1;
				GameParameter.GetInstance().AddItem( unit_info.EquipList[ m_arg.EquipIndex].id, -1);

				executeEquip();
			} else {
				Debug.LogError("Unit Equip error");
			}
		}
		#endregion
	}
}
