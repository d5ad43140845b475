/*
 * Shows a confirmation dialog for spending gems on an equipment enchant, and sends the enchant
 * request to the server. A caller builds an Arg holding the parent, unit ID, equipment slot and
 * finish listeners, then passes it to the static Instantiate. Instantiate loads the prefab, stores
 * the Arg and fills the texts. Every property on the manager reads through that stored Arg, so it
 * must be in place before anything else runs. Pressing OK starts the request, and its success
 * handler closes the dialog and copies the server's unit data into local state. Destroying the
 * dialog by any path fires the finish listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Network;
using System.Collections.Generic;
using System;

namespace Dalmeria.Arrow.Menu.Upgrade
{
    public class MenuUpgradeGemManager : MonoBehaviour
    {

        private const string PREFAB_PATH = "Menu/Upgrade/Prefabs/MenuUpgradeGemWindow";

        private void setArg(Arg arg)
        {
            m_arg = arg;
        }
        private void setup()
        {

            // With no parent the dialog stays where Instantiate put it; passing false keeps the
            // prefab's local layout values instead of preserving its world position.
            if (null != Parent)
            {
                transform.SetParent(Parent, false);
            }

            string text = LocalizeTable.GetText("ENCHANT_DONE_JEM_DIALOG");
            m_upgrade_text.text = string.Format(text, GemCost);
            // Shows the current balance and the balance after paying, so 500 gems and a cost of
            // 120 display as "500 → 380"; nothing clamps the result at zero.
            m_gem_cost_text.text = GameParameter.GetInstance().UserInfo.Gem
                + " → "
                + (GameParameter.GetInstance().UserInfo.Gem - GemCost);

        }
        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <returns></returns>
        public static MenuUpgradeGemManager Instantiate(Arg arg)
        {

            GameObject go = Instantiate(Resources.Load(PREFAB_PATH)) as GameObject;
            MenuUpgradeGemManager manager = go.GetComponent<MenuUpgradeGemManager>();
            manager.setArg(arg);
            // setArg must come before setup, because setup reads Parent and GemCost through m_arg.
            manager.setup();


            return manager;
        }

        /// <summary>
        /// インスタンス破棄
        /// </summary>
        /// <returns></returns>
        public static void Destroy(MenuUpgradeGemManager arg)
        {
            // Destroys the whole dialog object, not only this component, so OnDestroy runs and the
            // finish listeners are invoked.
            Destroy(arg.gameObject);
        }

        [SerializeField]
        Arg m_arg;


        /// <summary>
        /// Holds the creation parameters and is serializable, so they can also be set in the
        /// inspector; the builder methods return the same instance so calls can be chained before
        /// Instantiate.
        /// </summary>
        [Serializable]
        public class Arg
        {

            [SerializeField]
            RectTransform m_parent = null;
            public RectTransform Parent
            {
                get
                {
                    return m_parent;
                }
                private set
                {
                    m_parent = value;
                }
            }
            /// <summary>
            /// MenuUpgradeManagerクラス
            /// </summary>
            [SerializeField]
            MenuUpgradeManager m_manager_class = null;

            /// <summary>
            /// このプレハブ自信
            /// </summary>
            [SerializeField]
            GameObject m_prefab = null;

            public GameObject PrefabGo
            {
                get
                {
                    return m_prefab;
                }
                private set
                {
                    m_prefab = value;
                }
            }
            /// <summary>
            /// 終了コールバック
            /// </summary>
            [SerializeField]
            OnFinishedEvent m_on_finished = new OnFinishedEvent();
            public OnFinishedEvent OnFinished
            {
                get
                {
                    return m_on_finished;
                }
                set
                {
                    m_on_finished = value;
                }
            }

            /// <summary>
            /// 強化ジェム必要量
            /// </summary>
            [SerializeField]
            int m_gem_cost = 0;
            public int GemCost
            {
                get
                {
                    return m_gem_cost;
                }
                set
                {
                    m_gem_cost = value;
                }
            }
            /// <summary>
            /// ユニットID
            /// </summary>
            [SerializeField]
            int m_unit_id = 0;
            public int UnitId
            {
                get
                {
                    return m_unit_id;
                }
                set
                {
                    m_unit_id = value;
                }
            }
            /// <summary>
            /// 装備場所
            /// </summary>
            [SerializeField]
            int m_equip_no = -1;
            public int EquipNo
            {
                get
                {
                    return m_equip_no;
                }
                set
                {
                    m_equip_no = value;
                }
            }
            public Arg(RectTransform parent)
            {
                Parent = parent;
            }
            public Arg(RectTransform parent, GameObject prefabGo, MenuUpgradeManager manClass, int gemCost)
            {
                Parent = parent;
                PrefabGo = prefabGo;
                GemCost = gemCost;
            }
            /// <summary>
            /// Listeners accumulate; each one added is called when the dialog is destroyed.
            /// </summary>
            public Arg AddOnFinished(UnityEngine.Events.UnityAction call)
            {
                OnFinished.AddListener(call);
                return this;
            }
            public Arg SetUnitId(int unit_id)
            {
                UnitId = unit_id;
                return this;
            }
            public Arg SetEquipNo(int equip_no)
            {
                EquipNo = equip_no;
                return this;
            }
        }


        public RectTransform Parent
        {
            get
            {
                return m_arg.Parent;
            }
        }
        /// <summary>
        /// 終了コールバック
        /// </summary>
        public OnFinishedEvent OnFinished
        {
            get
            {
                return m_arg.OnFinished;
            }
            set
            {
                m_arg.OnFinished = value;
            }
        }
        /// <summary>
        /// ユニットID
        /// </summary>
        public int UnitId
        {
            get
            {
                return m_arg.UnitId;
            }
        }
        /// <summary>
        /// 装備場所
        /// </summary>
        public int EquipNo
        {
            get
            {
                return m_arg.EquipNo;
            }
        }
        /// <summary>
        /// 必要宝石数
        /// </summary>
        public int GemCost
        {
            get
            {
                // Looks up the equipment ID in slot EquipNo of the equipment set for the unit's
                // current promote level, using UnitId as the key into the user's unit collection.
                int id = GameConstParameter.GetInstance().UnitEquip[
                    GameParameter.GetUnitEquipID(UnitId, GameParameter.GetInstance().UserInfo.Units[UnitId].PromoteLv)].Item[EquipNo].Id;
                //アクセサリーの有無判定
                int accType = id / 100000;
                // Integer division then modulo: an ID of 312345 gives 3 and then rarity 3, while
                // 40012345 gives 400 and then 0, which takes the zero-cost branch below.
                int rarity = accType % 200;//レアリティを200以下で制限

                if (rarity <= 0)
                {
                    return 0;
                }

                // Subtracting one turns the stored level into a table index, so a stored level of
                // 0 gives -1 and a cost of zero.
                int nowEquipLv = GameParameter.GetInstance().UserInfo.Units[UnitId].Equip[EquipNo] - 1;
                // The per-rarity level cap is shifted the same way, so a cap of 5 becomes index 4.
                int CapMaxEquip = GameConstParameter.GetInstance().GameInfo.EnchantCapPerRank[rarity] - 1;

                if (nowEquipLv < 0 || CapMaxEquip < 0)
                {
                    return 0;
                }

                int[] EnchantCostGem = GameConstParameter.GetInstance().GameInfo.EnchantCostGem;

                // The cost is the difference between two cost-table entries: cap index 4 and level
                // index 1 give EnchantCostGem[4] - EnchantCostGem[1]. It is recomputed on every
                // read, so it follows the local unit data as that data changes.
                return EnchantCostGem[CapMaxEquip] - EnchantCostGem[nowEquipLv];

            }
            set
            {

            }
        }
        public void Awake()
        {

        }
        public void OnDestroy()
        {
            // Runs on every closing path (OnClose, the close button or the static Destroy), so the
            // finish listeners fire whenever the dialog goes away.
            OnFinished.Invoke();
        }
        public void OnClose()
        {
            // Overload resolution picks the class's static Destroy(MenuUpgradeGemManager) over
            // Object.Destroy, so this removes the whole GameObject rather than only this
            // component.
            Destroy(this);
        }
        public void OnCloseButtonClicked()
        {
            CommonSE.PlayCancel();
            // Destroying the GameObject here also fires the finish listeners through OnDestroy.
            Destroy(this.gameObject);
        }
        public void OnOkButtonClicked()
        {
            CommonSE.PlayOK();
            // The coroutine ends right after registering its handlers; the outcome arrives later
            // through the HTTP success and error events.
            StartCoroutine(procSyncUnitEnchant());
        }

        /// <summary>
        /// HTTP通信：EncanceユニットIDとか色々。
        /// </summary>
        /// <returns></returns>
        private System.Collections.Generic.IEnumerator<object> procSyncUnitEnchant()
        {

            ApiArrowUnitEnchantSend.JSONData jsonsend = new ApiArrowUnitEnchantSend.JSONData();
            ApiArrowUnitEnchantReceive.JSONData jsonrec = new ApiArrowUnitEnchantReceive.JSONData();

            // Modulo binds tighter than addition, so a UnitId of 1023 is sent as 10000000 + 23 =
            // 10000023.
            jsonsend.unitId = 10000000 + UnitId % 1000;
            jsonsend.equipNo = EquipNo;

            // Read at send time, so the server receives the cost computed from the levels as they
            // stand now.
            jsonsend.gem = GemCost;
            jsonsend.money = 0;
            jsonsend.items = new List<ApiArrowUnitEnchantSend.JSONDataItems>();
            jsonsend.items.Clear();

            HTTPConnection http = HTTPConnection.Run
                ("unit/enchant", jsonsend, jsonrec);


            http.OnSuccess.AddListener(y =>
            {

                ApiArrowUnitEnchantReceive.JSONData Tmp = y.Responce as ApiArrowUnitEnchantReceive.JSONData;

                // Unity defers the actual destruction to the end of the frame, so the rest of this
                // handler still runs after closing.
                OnClose();
                AudioManager.PlaySECommon("MENU_ACCESSORIES_POWER_UP", 0.0f);

                //サーバ通信成功時にローカルパラメータを更新する
                GameParameter.UserInfoType.UnitType Unit = GameParameter.GetInstance().UserInfo.Units[Tmp.unitId];
                // Local state is overwritten from the response and keyed by the unitId the server
                // returns; GemCost reads these equipment levels, so later cost figures use the new
                // level.
                Unit.Level = Tmp.level;
                Unit.EvolveLv = Tmp.evolveLv;
                Unit.PromoteLv = Tmp.promoteLv;
                Tmp.grownParams.CopyTo(Unit.GrownParams);
                Unit.BattlePower = Tmp.battlePower;
                Tmp.equip.CopyTo(Unit.Equip);
                return;
            });
            // Errors are only logged, and the dialog stays open.
            http.OnError.AddListener(x =>
            {
                DebugLog.Use9538("unit/enchant OnError", DebugLog.Level.INFO);
                return;
            });

            // Ending at once is enough, because the request's callbacks do the remaining work.
            yield break;
        }

        [SerializeField]
        UnityEngine.UI.Text m_upgrade_text = null;
        [SerializeField]
        UnityEngine.UI.Text m_gem_cost_text = null;

        [Serializable]
        public class OnFinishedEvent : UnityEngine.Events.UnityEvent
        {
        }
    }
}
