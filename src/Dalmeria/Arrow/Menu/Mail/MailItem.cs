/*
 * Shows one attachment entry. It has a set of icons, and each Set method makes one icon active and
 * hides the rest. It also has a text line made of a localized name followed by the count formatted
 * through the GACHA_PRICE template. MailItemWindow clones a template instance of this component
 * for each attachment and calls one Set method on each clone.
 */
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.Mail
{
    /// <summary>
    /// メール添付アイテム表示用
    /// </summary>
    public class MailItem : MonoBehaviour 
    {
        /// <summary>
        /// The Set methods use every one of these references, so each must be assigned in the
        /// prefab before any Set call.
        /// </summary>
        [SerializeField]
        private Image m_money;
        [SerializeField]
        private Image m_money_arena;
        [SerializeField]
        private Image m_money_guild;
        [SerializeField]
        private Image m_gem;
        [SerializeField]
        private Image m_premium_point;
        [SerializeField]
        private CharIcon m_item;
        [SerializeField]
        private Text m_text;

        public MailItem()
        {

        }

        public Image Money
        {
            get { return m_money; }
            set { m_money = value; }
        }

        public Image MoneyArena
        {
            get { return m_money_arena; }
            set { m_money_arena = value; }
        }

        public Image MoneyGuild
        {
            get { return m_money_guild; }
            set { m_money_guild = value; }
        }

        public Image Gem
        {
            get { return m_gem; }
            set { m_gem = value; }
        }

        public Image PremiumPoint
        {
            get { return m_premium_point; }
            set { m_premium_point = value; }
        }

        public CharIcon Item
        {
            get { return m_item; }
            set { m_item = value; }
        }

        public Text Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>
        /// The count is turned into a string and passed as the argument to the GACHA_PRICE
        /// template, which is appended after the coin label. With count 150, the template's {0}
        /// receives "150".
        /// </summary>
        public void SetMoney( int count )
        {
            Money.gameObject.SetActive(true);
            MoneyArena.gameObject.SetActive(false);
            MoneyGuild.gameObject.SetActive(false);
            Gem.gameObject.SetActive(false);
            PremiumPoint.gameObject.SetActive(false);
            Item.gameObject.SetActive(false);
            Text.text = LocalizeTable.GetText("QUEST_RESULT_GET_CLEAR_COIN") + string.Format(LocalizeTable.GetText("GACHA_PRICE"),count.ToString());
           
        }

        /// <summary>
        /// Same layout as SetMoney, but only the MoneyArena icon is active and the label key is
        /// INVENTORY_ARENA_MEDAL.
        /// </summary>
        public void SetMoneyArena(int count)
        {
            Money.gameObject.SetActive(false);
            MoneyArena.gameObject.SetActive(true);
            MoneyGuild.gameObject.SetActive(false);
            Gem.gameObject.SetActive(false);
            PremiumPoint.gameObject.SetActive(false);
            Item.gameObject.SetActive(false);

            Text.text = LocalizeTable.GetText("INVENTORY_ARENA_MEDAL") + string.Format(LocalizeTable.GetText("GACHA_PRICE"),count.ToString());
        }

        /// <summary>
        /// Same pattern again, with only the MoneyGuild icon active and the INVENTORY_GUILD_MEDAL
        /// label.
        /// </summary>
        public void SetMoneyGuild(int count)
        {
            Money.gameObject.SetActive(false);
            MoneyArena.gameObject.SetActive(false);
            MoneyGuild.gameObject.SetActive(true);
            Gem.gameObject.SetActive(false);
            PremiumPoint.gameObject.SetActive(false);
            Item.gameObject.SetActive(false);

            Text.text = LocalizeTable.GetText("INVENTORY_GUILD_MEDAL") + string.Format(LocalizeTable.GetText("GACHA_PRICE"),count.ToString());
        }

        /// <summary>
        /// The gem and premium point labels come from fixed master item name keys rather than
        /// inventory keys.
        /// </summary>
        public void SetGem( int count )
        {
            Money.gameObject.SetActive(false);
            MoneyArena.gameObject.SetActive(false);
            MoneyGuild.gameObject.SetActive(false);
            Gem.gameObject.SetActive(true);
            PremiumPoint.gameObject.SetActive(false);
            Item.gameObject.SetActive(false);

            Text.text = LocalizeTable.GetText("MASTER_ITEM_DATA_NAME_20499999") + string.Format(LocalizeTable.GetText("GACHA_PRICE"), count.ToString());
        }

        public void SetPremiumPoint( int count )
        {
            Money.gameObject.SetActive(false);
            MoneyArena.gameObject.SetActive(false);
            MoneyGuild.gameObject.SetActive(false);
            Gem.gameObject.SetActive(false);
            PremiumPoint.gameObject.SetActive(true);
            Item.gameObject.SetActive(false);

            Text.text = LocalizeTable.GetText("MASTER_ITEM_DATA_NAME_20499998") + string.Format(LocalizeTable.GetText("GACHA_PRICE"),count.ToString());
            
        }

        /// <summary>
        /// IconId is assigned before the item icon is activated. The name comes from
        /// MenuInventoryDataUtility by item id, so with count 2 the text is that item's name
        /// followed by the template filled with "2".
        /// </summary>
        public void SetItem( int item_id ,int count)
        {
            Money.gameObject.SetActive(false);
            MoneyArena.gameObject.SetActive(false);
            MoneyGuild.gameObject.SetActive(false);
            Gem.gameObject.SetActive(false);

            Item.IconId = item_id;
            Item.gameObject.SetActive(true);

            Text.text = MenuInventoryDataUtility.GetName(item_id) + string.Format(LocalizeTable.GetText("GACHA_PRICE"),count.ToString());
        }
    }
}
