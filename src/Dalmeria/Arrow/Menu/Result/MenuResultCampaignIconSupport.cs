/*
 * Puts a 2x campaign badge under this object when the loaded quest falls in a campaign of the
 * configured type. setup runs from Start and again from SetCampaign2x, and builds the badge at
 * most once. It builds nothing while the type is NONE or no quest info is loaded.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Result
{
	public class MenuResultCampaignIconSupport : MonoBehaviour
	{
		[SerializeField] GameObject m_campaign_2x_prefab = null;
		[SerializeField] GameParameter.UpEventCampaignType m_campaign_type = GameParameter.UpEventCampaignType.NONE;
		GameObject m_campaign_2x = null;



		public GameParameter.UpEventCampaignType	CampaignIconType { get { return m_campaign_type; } }

		public void SetCampaign2x(GameParameter.UpEventCampaignType campaign_type)
		{
			// The type is stored even when setup then declines to build the badge, so a later
			// check of CampaignIconType sees it as set.
			if (m_campaign_2x != null)
			{
				// すでに生成済みの場合は何もしない
				return;
			}

			// 生成
			m_campaign_type = campaign_type;
			setup();
		}


		// START
		void Start()
		{
			setup();
		}

		void setup()
		{
			if (CampaignIconType == GameParameter.UpEventCampaignType.NONE || m_campaign_2x != null || GameParameter.GetInstance().QuestInfo == null )
			{
				return;
			}

			// The quest id is first mapped to a stage type, and that type plus the campaign type
			// are what IsCampaign2x is asked about.
			bool is_campaign = GameParameter.GetInstance().IsCampaign2x(GameParameter.GetStageIdType(GameParameter.GetInstance().QuestInfo.QuestId), CampaignIconType );

			if (is_campaign)
			{
				m_campaign_2x = GameObject.Instantiate(m_campaign_2x_prefab) as GameObject;
				m_campaign_2x.transform.SetParent(this.transform, false);
			}

		}
	}
}
