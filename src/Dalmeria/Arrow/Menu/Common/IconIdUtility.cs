/*
 * Reads an item ID as fixed decimal digit fields: the ten-millions digit gives the category, and
 * the lower digits give kind, grade, mini ID and rank, depending on that category. GetCategory is
 * the gate for every other reader. Each reader returns a neutral value (NONE, -1 or 0) when the
 * category does not use its field or the digits fall out of range. For example, 10734503 reads as
 * UNIT, grade 7, grade5 3, mini ID 345 and rank 3, and 20310042 reads as ITEM, EQUIP, grade 3 and
 * mini ID 42.
 */
namespace Dalmeria.Arrow.Menu.Common
{
	public class IconIdUtility
	{
		/// <summary>
		/// Numeric values are cast directly from digits: ITEM IDs cast their kind digit 1–6 onto
		/// EQUIP through BLUEPRINT_FRAGMENT, so those values must stay in step with the ID format.
		/// </summary>
		public enum Kind : int
		{
			NONE = -1,

			UNIT = 0,
			SMALL_FRY = 0x68,
			EVENT = 0x69,
			SKILL = 0x6a,

			EQUIP = 1,
			SUPPLY = 2,
			SOUL = 3,
			BLUEPRINT = 4,
			EQUIP_FRAGMENT = 5,
			BLUEPRINT_FRAGMENT = 6,
		}
		/// <summary>
		/// Values 1, 2, 4, 5 and 6 equal the ten-millions digit of the ID, and GetCategory casts
		/// that digit straight to this enum.
		/// </summary>
		public enum Category : int
		{
			NONE = -1,

			UNIT = 1,
			ITEM = 2,
			SMALL_FRY = 4,
			EVENT = 5,
			SKILL = 6,

		}

		/// <summary>
		/// Folds the 15 unit grades 0–14 onto five bands: 0→0, 1–2→1, 3–5→2, 6–9→3, 10–14→4.
		/// </summary>
		static readonly int[] s_unit_grade15_to_grade5 = new[] { 0,
				1, 1,
				2, 2, 2,
				3, 3, 3, 3,
				4, 4, 4, 4, 4
			};
		public static Category GetCategory(int item_id)
		{
			Category category = Category.NONE;

			// Takes the ten-millions digit. A negative ID yields a negative remainder here, which
			// matches no case and ends as NONE; digits 0, 3, 7, 8 and 9 also give NONE.
			int iCategoryId = (item_id / 10000000) % 10;
			if (1 <= iCategoryId && iCategoryId <= 2) {
				category = (Category)iCategoryId;
			} else {
				switch (iCategoryId) {
				case (int)Category.SMALL_FRY:
				case (int)Category.EVENT:
				case (int)Category.SKILL:
					category = (Category)iCategoryId;
					break;
				default:
					break;
				}
			}

			return category;
		}
		public static Kind GetKind(int item_id)
		{
			Kind kind = Kind.NONE;

			Category category = GetCategory(item_id);
			switch (category) {
			case Category.UNIT:
				kind = Kind.UNIT;
				break;

			case Category.SMALL_FRY:
				kind = Kind.SMALL_FRY;
				break;

			case Category.SKILL:
				kind = Kind.SKILL;
				break;

			case Category.EVENT:
				kind = Kind.EVENT;
				break;

			case Category.ITEM:
				// For items, the ten-thousands digit picks the kind, so 20310042 gives 1, which is
				// EQUIP. Digits 0, 7, 8 and 9 leave NONE.
				int iKindId = (item_id / 10000) % 10;
				if (1 <= iKindId && iKindId <= 6) {
					kind = (Kind)iKindId;
				}
				break;
			default:
				break;
			}

			return kind;
		}
		public static int GetMiniItemId(int item_id)
		{
			int iMiniItemId = -1;

			Category category = GetCategory(item_id);
			switch (category) {
			case Category.UNIT:
			case Category.SMALL_FRY:
				// Units and small fry keep their mini ID in the hundreds-to-ten-thousands digits,
				// so 10734503 gives 345. Items use the last four digits instead.
				iMiniItemId = (item_id / 100) % 1000;
				break;

			case Category.ITEM:
				iMiniItemId = (item_id / 1) % 10000;
				break;

			default:
				break;
			}

			return iMiniItemId;
		}
		public static int GetGrade(int item_id)
		{
			int iGrade = 0;

			// The two digits at the hundred-thousands place: 10734503 gives 107 % 100 = 7.
			// Out-of-range values for the category fall back to 0.
			int iTemp = (item_id / 100000) % 100;
			Category category = GetCategory(item_id);
			switch (category) {
			case Category.UNIT:
			case Category.SMALL_FRY:
				if (0 <= iTemp && iTemp <= 14) {
					iGrade = iTemp;
				}
				break;

			case Category.ITEM:
				if (0 <= iTemp && iTemp <= 4) {
					iGrade = iTemp;
				}
				break;

			default:
				break;
			}

			return iGrade;
		}
		public static int GetGrade5(int item_id)
		{
			int iGrade5 = 0;

			int iTemp = (item_id / 100000) % 100;
			Category category = GetCategory(item_id);
			switch (category) {
			case Category.UNIT:
			case Category.SMALL_FRY:
				// The range check keeps the table lookup in bounds; grade 7 maps to band 3.
				if (0 <= iTemp && iTemp < s_unit_grade15_to_grade5.Length) {
					iGrade5 = s_unit_grade15_to_grade5[iTemp];
				}
				break;

			case Category.ITEM:
				if (0 <= iTemp && iTemp <= 4) {
					iGrade5 = iTemp;
				}
				break;

			default:
				break;
			}

			return iGrade5;
		}
		public static int GetRank(int item_id)
		{
			int iRank = 0;

			Category category = GetCategory(item_id);
			switch (category) {
			case Category.UNIT:
			case Category.SMALL_FRY:
				// Rank is the last two digits and is only accepted as 1–5, so 03 gives 3 and 00 or
				// 06 give 0.
				int iTemp = (item_id / 1) % 100;
				if (1 <= iTemp && iTemp <= 5) {
					iRank = iTemp;
				}
				break;

			default:
				break;
			}

			return iRank;
		}
	}
}
