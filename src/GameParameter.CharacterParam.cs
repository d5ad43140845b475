using UnityEngine;

public partial class GameParameter : MonoBehaviour
{
	/// <summary>
	/// A unit's kind in battle (from its unit data) with the user's unit, level and grade, with the kinds' enums (area, attribute, sub-attribute).
	/// </summary>
	public class CharacterParam
	{
		// 配置エリア（system_setting.area_fore_front_offset の添字）
		public enum AreaType
		{
			NONE = -1,
			FRONT,		// 前衛
			MIDDLE,		// 中衛
			BACK,		// 後衛
			_MAX,
			ALL,		// 絞り込みなし（一覧用）
		}

		// 属性
		public enum CharaAttr
		{
			POWER,		// 力
			PSY,		// 知
			SPEED,		// 速
		}

		// サブ属性（マスターの番号）
		public enum CharaSubAttr
		{
			NONE = 0,
		}

		public GameConstParameter.UnitDataType	UnitData;
		public UserInfoType.UnitType			Unit;
		public int								Level;
		public int								Grade;

		public CharacterParam( GameConstParameter.UnitDataType unit_data, UserInfoType.UnitType unit, int level, int grade )
		{
			UnitData = unit_data;
			Unit = unit;
			Level = level;
			Grade = grade;
		}

		public AreaType Area
		{
			get { return (AreaType)UnitData.BattlerType; }
		}

		public CharaAttr Attr
		{
			get { return (CharaAttr)UnitData.UnitType; }
		}
	}
}
