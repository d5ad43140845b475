using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Json;

public partial class GameParameter : MonoBehaviour
{
	/// <summary>
	/// ユニットの種類: ユニットIDの千万の位 (IconIdUtility のカテゴリと同じ桁).
	/// </summary>
	public enum UnitKind
	{
		NONE		= 0,
		PLAYABLE	= 1,
	}

	private List<ApiArrowCommonReceive.JSONDataBanners> m_banners = new List<ApiArrowCommonReceive.JSONDataBanners>();

	/// <summary>
	/// ホームのバナー (共通データの banners, サーバーの並び).
	/// </summary>
	public List<ApiArrowCommonReceive.JSONDataBanners> Banners
	{
		get { return m_banners; }
		set { m_banners = value ?? new List<ApiArrowCommonReceive.JSONDataBanners>(); }
	}

	/// <summary>
	/// ユニットIDの種類 (例: 10000001 は PLAYABLE).
	/// </summary>
	public static UnitKind GetUnitKind(int unit_id)
	{
		return (UnitKind)(unit_id / 10000000 % 10);
	}
}
