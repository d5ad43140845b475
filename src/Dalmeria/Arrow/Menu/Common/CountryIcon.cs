/*
 * Shows a country flag and localized country name: the country id maps to a three-letter code that
 * selects the base class sprite and builds the COUNTRY_NAME_ text key, refreshed on Start and on
 * every CountryId set.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Miscellaneous;

namespace Dalmeria.Arrow.Menu.Common
{
		public class CountryIcon : FlagIconBase
		{

				[SerializeField]
				private int m_country_id = (int)Manager.BirthCountryArea.Id.Japan;
				public int CountryId
				{
						get
						{
				return m_country_id;
						}

						set
						{
								m_country_id = value;
								updateView();
						}
				}

				public static readonly Dictionary<int, string> CountryCodeDic = new Dictionary<int, string>
				{
						{(int)Manager.BirthCountryArea.Id.Usa,		"USA"},
						{(int)Manager.BirthCountryArea.Id.China,	"CHN"},
						{(int)Manager.BirthCountryArea.Id.Japan,	"JPN"},
				};

				// Use this for initialization
				void Start()
				{
						updateView();
				}
				
				private void updateView()
				{
						// Unmapped ids leave the previous icon and caption in place.
						if (CountryCodeDic.ContainsKey(CountryId))
						{
								var key = CountryCodeDic[CountryId];
								IconID = key;
								Caption = LocalizeTable.GetText("COUNTRY_NAME_" + key);
						}
				}
		}
}
