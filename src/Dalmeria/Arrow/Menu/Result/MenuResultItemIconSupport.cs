/*
 * Handles an item icon on the result screen. Pressing it opens an info popup, positioned by the
 * chosen InfoPosType and filled with the icon's item id. Update closes the popup once
 * CommonInput.IsInput(0) turns false. SetCampaign2x picks the campaign type for the icon's 2x
 * badge from the skip flag and the icon's kind.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultItemIconSupport : MonoBehaviour,IPointerDownHandler
	{
		[SerializeField] Vector2 m_window_pos = Vector2.zero;
		[SerializeField] GameObject m_info_window_prefab = null;
		[SerializeField] GameObject m_parent_object = null;
		[SerializeField] Dalmeria.Arrow.Menu.Common.CharIcon m_char_icon = null;
		[SerializeField] MenuResultCampaignIconSupport m_campaign_icon_support = null;
		
		GameObject m_info_window = null;
		
		public enum InfoPosType
		{
			USE_POS=0,	//発生位置を基準に表示
			LR_FREE,	//アイコンの左右位置に応じて、表示フレームを反対側に出現
			LEFT_FIX,	//アイコンの位置に関わらず、左側に固定で表示
		}
		
		int m_item_id = 0;
		bool m_is_drag = false;
		/// <summary>
		/// LR_FREE is used unless SetInfoPosType is called.
		/// </summary>
		private InfoPosType m_info_pos_type=InfoPosType.LR_FREE;			//ポジション設定の初期値
		private const float INFO_POS_TYPE_LEFT_FIX_OFFSET_X=16;
		private const float INFO_POS_TYPE_LEFT_FIX_OFFSET_Y=0;
		
		public int ItemId { get { return m_item_id; } set { m_item_id = value; } }
		
		//親オブジェクトの値を外部から指定できるようにする
		public void SetParent(GameObject parent)
		{
			m_parent_object = parent;
		}
		
		//表示位置タイプを外部から指定できるようにする
		public void SetInfoPosType( InfoPosType pos_type )
		{
			m_info_pos_type = pos_type;
		}
		
		public Dalmeria.Arrow.Menu.Common.CharIcon CharIconCom
		{
			get{ return m_char_icon; }
			set{ m_char_icon = value; }
		}

		public void SetCampaign2x(bool skip_bonus)
		{
			// 既に2x表示情報がある場合は設定させない。
			if (m_campaign_icon_support.CampaignIconType != GameParameter.UpEventCampaignType.NONE)
			{
				return;
			}

			if (skip_bonus)
			{
				// スキップ報酬は常に設定して良い
				m_campaign_icon_support.SetCampaign2x(GameParameter.UpEventCampaignType.SKIP_BONUS_ITEM);
			}
			else
			{
				// The icon's IconId wins over m_item_id when a CharIcon is attached. Soul kind
				// maps to SOUL_STONE, anything else to ITEM.
				int char_icon_id = m_item_id;
				if (m_char_icon != null)
				{
					char_icon_id = m_char_icon.IconId;
				}
				if (Common.IconIdUtility.GetKind(char_icon_id) == Dalmeria.Arrow.Menu.Common.IconIdUtility.Kind.SOUL)
				{
					m_campaign_icon_support.SetCampaign2x(GameParameter.UpEventCampaignType.SOUL_STONE);
				}
				else
				{
					m_campaign_icon_support.SetCampaign2x(GameParameter.UpEventCampaignType.ITEM);
				}
			}
			// childCount is this icon's own count. When the support object is a child of this
			// icon, it moves to the last place and draws over its siblings.
			m_campaign_icon_support.transform.SetSiblingIndex( this.transform.childCount - 1);
		}
		
		public void OnIcon()
		{
			// 既に表示されていれば消す
			if( m_info_window != null )
			{
				// Any open popup is closed first, so each icon has at most one.
				OffIcon();
			}
			
			// 親をたどって CanvasGroup を探す
			Transform trans = this.gameObject.transform;
			UnityEngine.CanvasGroup group=null;
			// The search starts at this object and stops at the nearest CanvasGroup. Only that
			// group's alpha is checked.
			do
			{
				group = trans.GetComponent<CanvasGroup>();
				trans = trans.parent;
			} while( group == null && trans!=null);
			
			// 半透明で表示されている場合は表示させない
			if( group != null )
			{
				if( group.alpha < 0.9f )
				{
					return;
				}
			}
			
			
			// ポップアップ生成
			m_info_window = GameObject.Instantiate( m_info_window_prefab ) as GameObject;
			if( m_info_window == null ) 
			{
				DebugLog.System("MenuResultItemIconSupport:OnIcon() info window create error",DebugLog.Level.ERROR);
				return;
			}
			if (m_parent_object != null)
			{
				// worldPositionStays is true, so the popup keeps its world placement when it is
				// reparented.
				m_info_window.GetComponent<RectTransform>().SetParent(m_parent_object.transform, true);
			}
			switch( m_info_pos_type )
			{
			// USE_POS, and any unlisted value, adds m_window_pos to this icon's local position.
			case InfoPosType.USE_POS:
			default:
			{
				Vector3 pos = this.gameObject.transform.localPosition;
				pos = new Vector3( pos.x+m_window_pos.x , pos.y+m_window_pos.y );
				m_info_window.transform.localPosition = pos;
				break;
			}
			case InfoPosType.LR_FREE:
			{
				// The CanvasScaler reference resolution is used as the screen size. With 1280x720,
				// an icon at world x 300 is on the left half, so the popup goes to (960, 360).
				CanvasScaler canvas = this.gameObject.transform.root.GetComponentInChildren<CanvasScaler>();
				
				Vector2 root_size = canvas.referenceResolution;
				
				Vector3 pos = this.gameObject.transform.position;
				pos = new Vector3( 0 , root_size.y/2 , pos.z );
				
				if( this.gameObject.transform.position.x < root_size.x/2 )
				{
					//左側にいるのなら右端へ
					pos.x = root_size.x * 0.75f;
				}
				else
				{
					//右側へいるのなら左端へ
					pos.x = root_size.x / 4;
				}
				m_info_window.transform.position = pos;
				break;
			}
			// With 1280x720 the popup lands at (336, 360), a quarter of the width plus the offset,
			// centred vertically.
			case InfoPosType.LEFT_FIX:
			{
				CanvasScaler canvas = this.gameObject.transform.root.GetComponentInChildren<CanvasScaler>();
				
				Vector2 root_size = canvas.referenceResolution;
				
				Vector3 pos = this.gameObject.transform.position;
				pos = new Vector3( root_size.x/4 + INFO_POS_TYPE_LEFT_FIX_OFFSET_X , root_size.y/2 , pos.z );
				m_info_window.transform.position = pos;
				break;
			}
			}
			
			// Same id choice as SetCampaign2x, so the popup describes the item the icon shows.
			int item_id = m_item_id;
			if (m_char_icon != null)
			{
				item_id = m_char_icon.IconId;
			}
			m_info_window.GetComponent<Dalmeria.Arrow.Menu.QuestInfo.MenuQuestInfoItemInfo>().SetItemInfo( item_id );
		}
		
		public void OffIcon()
		{
			if(m_info_window!=null){
				Destroy(m_info_window);
				m_info_window = null;
			}
		}
		
		
		
		public void OnPointerDown(PointerEventData event_data)
		{
			OnIcon();
			
			DebugLog.System(string.Format("OnPointerDown"),DebugLog.Level.WARNING);
		}
		
		// use Update
		void Update()
		{
			// The popup closes on the first frame that CommonInput.IsInput(0) reports false.
			if(m_info_window!=null && !CommonInput.IsInput(0))
			{
				OffIcon();
			}
		}
	}
}
