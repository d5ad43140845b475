/*
 * Holds the battle HUD's scene references and acts on them. Awake registers the one instance that
 * other code reaches through GetInstance. Update keeps the auto button in step with the battle
 * manager. The click handlers pass taps on to BattleSystemManager, the player's party and the
 * pause menu. Item and fragment totals are counted here, and each item gain is also added to the
 * manager's TreasureNum. Every layout and button toggle goes through setActive, so an unassigned
 * reference is skipped.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Battle.Hud;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Battle
{
	/// <summary>
	/// The battle screen's HUD: the character state panel (active skill icons), the next button, the auto
	/// button, the pause button and menu, the counter chance lightning and the item counters.
	/// </summary>
	public class BattleHud : MonoBehaviour
	{
		/// <summary>
		/// When this is left empty, Awake sets it to this object, and effect_canvas then falls back
		/// to it.
		/// </summary>
		[SerializeField] public GameObject			HudRootCanvas			= null;
		[SerializeField] public GameObject			effect_canvas			= null;
		[SerializeField] public CharaStatePanel		chara_state				= null;
		[SerializeField] public GameObject			next					= null;
		[SerializeField] public GameObject			wave_layout				= null;
		[SerializeField] public GameObject			main_layout				= null;
		[SerializeField] public GameObject			counter_chance_lightning	= null;
		[SerializeField] public RectTransform		normal_item_counter		= null;
		[SerializeField] public RectTransform		fragment_item_counter	= null;
		[SerializeField] public PauseMenu			pause_menu				= null;
		[SerializeField] public AutoButton			auto_button				= null;

		private int		m_get_item_num		= 0;
		private int		m_get_fragment_num	= 0;
		private int		m_icon_use_num		= 0;

		/// <summary>
		/// Cleared in OnDestroy only while it still points at this HUD, so destroying an older HUD
		/// after a newer one's Awake leaves the newer one registered.
		/// </summary>
		private static BattleHud s_instance = null;

		public static BattleHud GetInstance()
		{
			return s_instance;
		}

		// 使用中のキャラアイコン数（パーティー人数）
		public int IconUseNum
		{
			get { return m_icon_use_num; }
			set { m_icon_use_num = value; }
		}

		public int GetItemNum
		{
			get { return m_get_item_num; }
		}

		public int GetFragmentNum
		{
			get { return m_get_fragment_num; }
		}

		public Vector2 NormalItemCounterPos
		{
			get { return ( normal_item_counter != null ) ? normal_item_counter.anchoredPosition : Vector2.zero; }
		}

		public Vector2 FragmentItemCounterPos
		{
			get { return ( fragment_item_counter != null ) ? fragment_item_counter.anchoredPosition : Vector2.zero; }
		}

		private void Awake()
		{
			s_instance = this;
			if( HudRootCanvas == null ) {
				HudRootCanvas = gameObject;
			}
			if( effect_canvas == null ) {
				effect_canvas = HudRootCanvas;
			}
		}

		// オートボタンの表示はバトルのオート状態に合わせる
		private void Update()
		{
			if( auto_button != null && BattleSystemManager.GetInstance() != null ) {
				// Set every frame so the button follows the manager's auto state however it
				// changed; nothing is done before a manager exists.
				auto_button.IsAuto = BattleSystemManager.GetInstance().IsAutoMode();
			}
		}

		private void OnDestroy()
		{
			if( s_instance == this ) {
				s_instance = null;
			}
		}

		// 全表示
		public void SetLayoutDispOn()
		{
			setActive( main_layout, true );
			setActive( wave_layout, true );
		}

		// ウェーブ表示のみ
		public void SetLayoutDispWaveOnly()
		{
			setActive( main_layout, false );
			setActive( wave_layout, true );
		}

		public void SetNextButton( bool on )
		{
			setActive( next, on );
		}

		public void SetCounterChanceLightning( bool on )
		{
			setActive( counter_chance_lightning, on );
		}

		// カウンターチャンスの稲妻を挿し込む位置（HUDルートの子の並び）
		public int GetCounterChanceLightningIndex()
		{
			if( counter_chance_lightning != null ) {
				return counter_chance_lightning.transform.GetSiblingIndex();
			}
			// With no lightning object, this returns the index just past the last child, so a root
			// with 5 children gives 5.
			return HudRootCanvas.transform.childCount;
		}

		// 宝箱（ドロップアイテム）の獲得
		public void AddGetItemNum( int num )
		{
			m_get_item_num += num;
			// Assumes a BattleSystemManager exists; the same count goes into both totals.
			BattleSystemManager.GetInstance().TreasureNum += num;
		}

		// かけらの獲得
		public void GetFragment()
		{
			m_get_fragment_num++;
		}

		/// <summary>
		/// An active skill icon was tapped: its character uses the active skill if it can.
		/// </summary>
		public void OnClickActiveSkill( GameObject icon )
		{
			BattleSystemManager manager = BattleSystemManager.GetInstance();
			if( manager == null || chara_state == null ) {
				return;
			}
			// An icon's slot index is used as the party member index, so the third icon (i = 2)
			// asks GetParty(false).GetCharacter(2). The loop stops at the first match even when
			// that slot holds no character.
			for( int i = 0; i < chara_state.icons.Length; i++ ) {
				if( chara_state.icons[i] != null && chara_state.icons[i].gameObject == icon ) {
					BattleCharacter chara = manager.GetParty( false ).GetCharacter( i );
					if( chara != null ) {
						chara.RequestActiveSkill();
					}
					return;
				}
			}
		}

		// オートボタン：オートを切り替え、クエストではこのクエスト種別の次回の既定としてオプションファイルに残す
		public void OnClickAuto()
		{
			BattleSystemManager manager = BattleSystemManager.GetInstance();
			bool on = !manager.IsAutoMode();
			manager.SetAutoMode( on );
			// Any other system type changes the auto mode only for the running battle.
			if( manager.BattleSystemType == BattleSystemManager.SystemType.ARCADE ) {
				SaveData.GetInstance().SetBattleAutoModeDefault( GameParameter.GetStageIdType( manager.QuestID ), on );
				SaveData.Save();
			}
		}

		// ポーズボタン：戦闘を止めてポーズメニューを開く
		public void OnClickPause()
		{
			// The manager pauses before the menu opens; OnClickPauseEnd does the reverse, closing
			// the menu first and resuming last.
			BattleSystemManager.GetInstance().SetMenuPause( true );
			if( pause_menu != null ) {
				pause_menu.PauseStart();
			}
		}

		// ポーズメニューを閉じて戦闘に戻る
		public void OnClickPauseEnd()
		{
			if( pause_menu != null ) {
				pause_menu.PauseEnd();
			}
			BattleSystemManager.GetInstance().SetMenuPause( false );
		}

		private static void setActive( GameObject obj, bool on )
		{
			if( obj != null ) {
				obj.SetActive( on );
			}
		}
	}
}
