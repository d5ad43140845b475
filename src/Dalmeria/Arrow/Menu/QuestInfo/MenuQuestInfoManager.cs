using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Stamina;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.UI;

namespace Dalmeria.Arrow.Menu.QuestInfo
{
	/// <summary>
	/// Quest info window of the stage in QuestInfo.QuestId: title, abstract, enemies, drops, clear rank,
	/// skip tickets and scenario icons. Start checks stamina, sends battle/start with the team of
	/// quest/status and changes to the Battle scene.
	/// </summary>
	[RequireComponent( typeof( BaseWindow ) )]
	public class MenuQuestInfoManager : MonoBehaviour
	{
		private const string PREFAB_PATH = "Menu/QuestInfo/Prefabs/MenuQuestInfoManager";

		[SerializeField]
		private MenuQuestInfoObjects m_objects;

		[SerializeField]
		private MenuQuestInfoEnemies m_enemies;

		[SerializeField]
		private MenuQuestInfoSkipTicket m_skip_ticket;

		[SerializeField]
		private GameObject m_item_icon_prefab;

		[SerializeField]
		private Transform m_item_icon_root;

		[SerializeField]
		private Text m_stamina_text;

		private bool m_is_starting = false;

		/// <summary>
		/// Opens the window for QuestInfo.QuestId under the resident UI's "Middle".
		/// </summary>
		public static MenuQuestInfoManager InstantiateQuest()
		{
			GameObject go = Instantiate( Resources.Load( PREFAB_PATH ) ) as GameObject;
			MenuQuestInfoManager ret = go.GetComponent<MenuQuestInfoManager>();

			GameObject main_go = ResidentUI2D.GetMainGameObject();
			if( main_go != null )
			{
				Transform middle = main_go.GetComponent<Transform>().FindChild( "Middle" );
				go.GetComponent<Transform>().SetParent( middle, false );
			}

			ret.initQuestInfo();
			return ret;
		}

		/// <summary>
		/// 出撃: without the stamina a notice offers the stamina window; otherwise battle/start.
		/// </summary>
		public void OnNext()
		{
			if( m_is_starting )
			{
				return;
			}
			// The stage's stamina is enough (equal is enough).
			if( GameParameter.GetInstance().UserInfo.Stamina < getCampaignData().Stamina )
			{
				MessageBox message_box = MessageBox.Instantiate(
					new MessageBox.Arg( LocalizeTable.GetText( "QUEST_INFO_NO_STAMINA_NOTICE" ) )
					.SetFrameType( "BasicYesNo" )
					.SetCancelable( false ) );
				message_box.OnFinished.AddListener( ( MessageBox.ResultType x ) =>
				{
					if( x == MessageBox.ResultType.YES )
					{
						MenuStaminaWindow.Instantiate( () => { } );
					}
				} );
				return;
			}
			CommonSE.PlaySceneChange();
			m_is_starting = true;
			StartCoroutine( startBattle() );
		}

		public void OnReturn()
		{
			CommonSE.PlayCancel();
			GetComponent<BaseWindow>().OnClose();
		}

		private IEnumerator startBattle()
		{
			GameParameter game_parameter = GameParameter.GetInstance();
			GameParameter.QuestInfoType qi = game_parameter.QuestInfo;

			var json_send = new ApiArrowBattleStartSend.JSONData();
			var json_recv = new ApiArrowBattleStartReceive.JSONData();
			json_send.battleId = qi.QuestId;
			json_send.units = qi.UnitsId.Select( x => new ApiArrowBattleStartSend.JSONDataUnits { id = x } ).ToList();

			var http = HTTPConnection.Run( "battle/start", json_send, json_recv );
			while( !http.IsComplete )
			{
				yield return null;
			}
			if( http.IsError )
			{
				m_is_starting = false;
				yield break;
			}

			qi.BattleStartData = json_recv;
			game_parameter.BattleStartUnitData = new GameParameter.BattleStartUnitType( json_send );
			// After the result, Home reopens the quest map; this window goes as the scene changes.
			game_parameter.OpenHomeWindow = "Quest";
			SceneManager.ChangeScene( "Battle", gameObject, "OnCloseEnd" );
		}

		private GameConstParameter.CampaignDataType getCampaignData()
		{
			GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
			GameConstParameter const_param = GameConstParameter.GetInstance();
			int quest_id = (int)qi.QuestId;
			if( qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_ELITE )
			{
				return const_param.QuestEliteData[quest_id];
			}
			return const_param.CampaignData[quest_id];
		}

		/// <summary>
		/// The quest id is mode * 100000 + area * 100 + stage (area and stage from 1); its stage
		/// state comes from the mode's quest/status reply.
		/// </summary>
		private void initQuestInfo()
		{
			GameParameter.QuestInfoType qi = GameParameter.GetInstance().QuestInfo;
			int quest_id = (int)qi.QuestId;
			int area = ( quest_id % 100000 ) / 100;
			int stage = quest_id % 100;

			qi.PlayMode = quest_id / 100000;
			ApiArrowQuestStatusReceive.JSONData status = ( qi.PlayMode == (int)GameConstParameter.GameModeType.QUEST_ELITE ) ? qi.QuestEliteAreaData : qi.QuestNormalAreaData;
			qi.NowStageData = status.areas[area - 1].stages[stage - 1];
			qi.IsTopStage = ( area == status.areas.Count && stage == status.areas[area - 1].stages.Count );

			GameConstParameter.CampaignDataType campaign_data = getCampaignData();

			m_objects.SetTitleNumber( area );
			m_objects.SetTitle( area, stage );
			m_objects.SetAbstruct( area, stage );
			m_skip_ticket.StageStamina = campaign_data.Stamina;
			m_objects.SetQuestObjects();

			m_stamina_text.text = campaign_data.Stamina.ToString();

			// 敵: the enemies of every wave (ids above zero)
			var enemy_table = GameConstParameter.GetInstance().EnemyData;
			var enemies = new List<GameConstParameter.EnemyDataType>();
			foreach( var wave in campaign_data.Waves ?? new GameConstParameter.CampaignDataType.WaveType[ 0 ] )
			{
				enemies.AddRange( wave.Enemies.Where( x => 0 < x ).Select( x => enemy_table[x] ) );
			}
			m_enemies.iconGenerate( enemies );

			// ドロップ
			foreach( var item in campaign_data.BonusItem ?? new GameConstParameter.CampaignDataType.BonusItemType[ 0 ] )
			{
				GameObject icon = Instantiate( m_item_icon_prefab ) as GameObject;
				icon.GetComponent<Transform>().SetParent( m_item_icon_root, false );
				MenuQuestInfoItemIcon item_icon = icon.GetComponent<MenuQuestInfoItemIcon>();
				item_icon.ItemId = item.Id;
				item_icon.SetParameter( item.Id );
			}
		}
	}
}
