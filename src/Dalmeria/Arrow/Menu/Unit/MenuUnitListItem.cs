/*
 * Drives one entry of a unit list: SetupUnitInfo pulls the unit's record from MenuUnitListManager
 * and fills the icon, attribute, area-type markers, equipment slots, name and stone gauge
 * according to a LockType. A click plays a sound and branches on that lock state: locked opens a
 * fragment window, unlockable asks for confirmation and then runs a coroutine that posts to
 * "unit/evolve", and unlocked opens or reuses a MenuUnitInfoMain panel. After a successful server
 * call, executeUnlock updates the manager's record and plays an unlock presentation that hides the
 * Middle top node until it ends. Update polls the open info panel each frame and destroys it once
 * that panel raises its close flag. Progress is reported through the public flags FlagUnlock,
 * FlagCloseMainInfo and FlagClickButton, which this class only ever sets to true.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Json;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.UI;
using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Residence;
using Dalmeria.Arrow.Menu;
using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Home;
using Dalmeria.Arrow.Menu.Tutorial;

namespace Dalmeria.Arrow.Menu.Unit {

    /// <summary>
    /// キャラリストアイテムクラス
    /// </summary>
    public class MenuUnitListItem : MonoBehaviour {

        /// <summary>
        /// ロック状態
        /// </summary>
        public enum LockType {
            /// <summary>
            /// Values run 0, 1 and 2; SetupUnitInfo and OnClickButtonMain both switch on them to
            /// pick the display and the click action.
            /// </summary>
            LOCK_TYPE_LOCKED   = 0,  //!< ロック中
            LOCK_TYPE_UNLOCKABLE,    //!< アンロック出来る
            LOCK_TYPE_UNLOCKED,      //!< アンロック済み
        }

        /// <summary>
        /// キャラ画像
        /// </summary>
        public CharIcon      m_chara_icon       = null;

        /// <summary>
        /// キャラ属性
        /// </summary>
        public CharIcon      m_chara_icon_attribute = null;

        /// <summary>
        /// エリアになったタイプ
        /// </summary>
        public GameObject[]  m_area_type        = new GameObject[4];

        /// <summary>
        /// 宝石のテキスト表示
        /// </summary>
        public Text          m_text_stone_num   = null;

        /// <summary>
        /// 宝石のゲージ表示
        /// </summary>
        public GameObject    m_stone_gauge      = null;

        /// <summary>
        /// ロック画像
        /// </summary>
        public GameObject    m_locked_image     = null;

        /// <summary>
        /// キャラ名
        /// </summary>
        public Text          m_name             = null;

        /// <summary>
        /// List装備用オブジェクト
        /// </summary>
        public GameObject[]  m_icon_equip       = new GameObject[6];

        /// <summary>
        /// ボタン
        /// </summary>
        public Button        m_button_main      = null;

        /// <summary>
        /// キャラパーツ（メニューファイル）
        /// </summary>
        public GameObject    m_parts            = null;

        /// <summary>
        /// ユニットID
        /// </summary>
        private int          m_unit_id          = -1;

        /// <summary>
        /// 装備画像配列
        /// </summary>
        private MenuUnitEquip[]  m_equip_list   = new MenuUnitEquip[6];

        /// <summary>
        /// ロックステータス
        /// </summary>
        private LockType     m_lock_type        = LockType.LOCK_TYPE_LOCKED;

        /// <summary>
        /// アンロック完了フラグ
        /// </summary>
        private bool         m_flag_unlock      = false;

        /// <summary>
        /// アンロック完了フラグ
        /// </summary>
        public bool FlagUnlock
        {
            // Set to true only when the unlock presentation ends; createConfirmUnlockable returns
            // early while it is true, so the confirmation dialog cannot reopen after an unlock.
            get { return m_flag_unlock; }
            set { m_flag_unlock = value; }
        }

        /// <summary>
        /// 詳細情報表示を閉じるかどうか
        /// </summary>
        private bool         m_flag_close_main_info = false;

        /// <summary>
        /// 詳細情報表示を閉じるかフラグ
        /// </summary>
        public bool FlagCloseMainInfo
        {
            // Raised when the info panel is destroyed, when the unlock dialog is declined, when
            // the server call fails and when the unlock presentation ends; nothing in this class
            // clears it.
            get { return m_flag_close_main_info; }
            set { m_flag_close_main_info = value; }
        }

        /// <summary>
        /// ボタンのシングル表示フラグ
        /// </summary>
        private bool         m_flag_click_button = false;

        /// <summary>
        /// ボタン単一起動のフラグ
        /// </summary>
        public bool FlagClickButton {
            // Set on every click whatever the lock state, and never cleared here.
            get { return m_flag_click_button; }
            set { m_flag_click_button = value; }
        }

        /// <summary>
        /// メインキャラインフォ
        /// </summary>
        private MenuUnitInfoMain m_info_main = null;

        /// <summary>
        /// 親となるオブジェクト
        /// </summary>
        private GameObject       m_parent_object;

        /// <summary>
        /// 解放時に表示する演出ルート
        /// </summary>
        private MenuGachaUnlockCharaRoot m_gacha_unlock     = null;

        public void Awake() {
        }

        /// <summary>
        /// m_unit_id is only set by SetupUnitInfo, so this check depends on SetupUnitInfo having
        /// run before Unity calls Start; otherwise the id is still -1 and the button is disabled.
        /// </summary>
        public void Start() {
            if(!TutorialManager.IsComplete(TutorialManager.Id.BEGINNERS_EQUIPMENT)) {
                if(m_button_main != null) {
                    // Only the item whose unit id equals 10000001 gets a tutorial aimed at its
                    // button, with all other buttons disabled and the mask ignored; every other
                    // item's Button component is switched off, which blocks clicks while the item
                    // stays visible.
                    if(m_unit_id == 10000001) {
                        TutorialManager.Arg arg = new TutorialManager.Arg();
                        arg.AddTargetButton(m_button_main);
                        arg.SetDiableAllButton(true);
                        arg.SetIgnoreMask(true);
                        TutorialManager.Instantiate(arg);
                    } else {
                        m_button_main.enabled = false;
                    }
                }
            }
        }

        public void Update() {
            // Polls the panel created by createInfoMain rather than subscribing to it, so its
            // flags are seen at most one frame late.
            if(m_info_main != null) {
                // 装備から戻ってきた時の処理
                if(m_info_main.FlagEquip) {
                    // The equip flag is only acknowledged by clearing it; no refresh of this item
                    // happens here.
                    m_info_main.FlagEquip = false;
                }
                // 終了のフラグが立っていたら
                if(m_info_main.FlagClose) {
                    // The reference is nulled after Destroy so that the next unlocked click builds
                    // a new panel instead of calling ChangeUnit on a destroyed one.
                    m_info_main.Destroy();
                    m_info_main = null;
                    FlagCloseMainInfo = true;
                }
            }
        }

        /// <summary>
        /// 削除時の処理
        /// </summary>
        protected void onDestroy() {
            // Removes the unlock presentation object if this item still holds one.
            if(m_gacha_unlock != null) {
                Destroy(m_gacha_unlock.gameObject);
            }
        }

        /// <summary>
        /// 親オブジェクトを設定する
        /// </summary>
        /// <param name="parent_object">親となる GameObject</param>
        public void SetParentObject(GameObject parent_object) {
            // Stored only to be handed to MenuUnitInfoMain.Arg, so it must be set before the first
            // unlocked click to have any effect.
            m_parent_object = parent_object;
        }

        /// <summary>
        /// キャラリストアイテムを初期化する
        /// </summary>
        public void SetupUnitInfo(LockType lock_type, int unit_id) {
            // When the manager has no record for the id, the method returns before touching
            // anything, so the lock type and unit id keep their previous values.
            MenuUnitListManager.UnitInfo unit_info = MenuUnitListManager.GetInstance().GetUnitInfo(unit_id);
            if(unit_info == null)
                return;

            m_lock_type = lock_type;
            m_unit_id = unit_id;

            // キャラアイコンを設定する
            if(m_chara_icon != null) {
                // Both locked and unlockable units get the locked icon, which needs only the id;
                // grade, rank and level are used only once unlocked.
                switch(m_lock_type) {
                // アンロック済み
                case LockType.LOCK_TYPE_UNLOCKED:
                    MenuUnitListManager.SetUnitIconUnlocked(m_chara_icon, unit_info.Grade, m_unit_id, unit_info.Rank, unit_info.Level);
                    break;
                default:
                    MenuUnitListManager.SetUnitIconLocked(m_chara_icon, m_unit_id);
                    break;
                }
            }

            // 属性を設定する
            if(m_chara_icon_attribute != null) {
                // Ranks of zero or below are raised to 1 before the attribute lookup, e.g. a
                // locked unit with rank 0 shows the attribute for rank 1.
                int chara_rank = unit_info.Rank;
                if(chara_rank <= 0)
                    chara_rank = 1;
                int attribute  = MenuUnitListManager.GetAttributeMain(m_unit_id, chara_rank);
                MenuUnitListManager.SetAttributeIcon(m_chara_icon_attribute, MenuUnitListManager.AttributeType.Main, attribute);
            }

            // 適正表示を設定する
            setActiveAreaType(unit_info.AreaType);

            // すり抜け防止
            MenuUnitListManager.GetInstance().UpdateUnitEquipState(m_unit_id);

            // 装備を設定する
            for(int i = 0; unit_info.EquipList.Count > i; i++) {
                // Slots run up to the unit's equip count; a slot without a view object is created,
                // otherwise the existing one is refreshed, so calling SetupUnitInfo again reuses
                // slots instead of duplicating them.
                if(m_equip_list[i] == null) {
                    createEquip(unit_id, i);
                } else {
                    ChangeEquipInfo(i);
                }
            }

            setCharaName(m_unit_id, unit_info.Rank);
            setStoneGauge(m_unit_id, unit_info.Stone);

            // Locked shows the lock image, unlockable hides it and fills the gauge, and unlocked
            // changes neither, so an item set up again from another state keeps whatever
            // visibility it had.
            switch(m_lock_type) {
            // ロック中
            case LockType.LOCK_TYPE_LOCKED:
                // ロック画像
                if(m_locked_image && !m_locked_image.activeSelf)
                {
                    m_locked_image.SetActive(true);
                }
                break;
            // アンロック出来る
            case LockType.LOCK_TYPE_UNLOCKABLE:
                if(m_locked_image && m_locked_image.activeSelf)
                {
                    m_locked_image.SetActive(false);
                }
                if(m_stone_gauge)
                {
                    // Forces full width, overriding the ratio setStoneGauge applied a few lines
                    // earlier.
                    m_stone_gauge.transform.localScale = new Vector3(1, 1, 1);
                }
                break;
            // アンロック済み
            case LockType.LOCK_TYPE_UNLOCKED:
            default:
                break;
            }
        }

        /// <summary>
        /// パーツのアクティブフラグ設定
        /// </summary>
        /// <param name="flag">true:active、false:false</param>
        public void SetPartsActiveFlag(bool flag) {
            if(m_parts == null) {
                return;
            }

            // SetActive is only called when the state actually changes.
            if(m_parts.activeSelf != flag) {
                m_parts.SetActive(flag);
            }
        }

        /// <summary>
        /// 装備情報を変更する
        /// </summary>
        /// <param name="equip_index">装備品Index</param>
        public void ChangeEquipInfo(int equip_index) {
            // Out-of-range indexes and slots that were never created are ignored silently.
            if(equip_index < 0 || m_equip_list.Length <= equip_index) {
                return;
            }

            if(m_equip_list[equip_index] == null) {
                return;
            }

            // Refreshes with the id last stored by SetupUnitInfo, not one passed in.
            m_equip_list[equip_index].ChangeInfo(m_unit_id);
        }

        /// <summary>
        /// メインボタンクリック時の処理
        /// </summary>
        public void OnClickButtonMain() {
            // The flag is raised before the sound and the branch, so it is set even when the
            // branch does nothing.
            FlagClickButton = true;
            // 共通の決定音を鳴らす
            AudioManager.PlaySECommon("MENU_NORMAL_DESIDE", 0f);

            switch(m_lock_type) {
            case LockType.LOCK_TYPE_LOCKED:
                createInfoSoul();
                break;

            case LockType.LOCK_TYPE_UNLOCKABLE:
                createConfirmUnlockable();
                break;

            case LockType.LOCK_TYPE_UNLOCKED:
                createInfoMain();
                break;

            default:
                break;
            }
        }

        /// <summary>
        /// 装備オブジェクトを生成する
        /// </summary>
        /// <param name="unit_id">ユニットID</param>
        /// <param name="equip_index">装備品Index</param>
        private void createEquip(int unit_id, int equip_index) {
            // The bound 6 matches the length m_equip_list is created with.
            if(equip_index < 0 || 6 <= equip_index) {
                return;
            }
            // A missing parent leaves the slot null, so the next SetupUnitInfo tries to create it
            // again.
            GameObject parent = m_icon_equip[equip_index];
            if(parent == null) {
                return;
            }
            // An existing view object is kept, so a slot is never instantiated twice.
            if(m_equip_list[equip_index] != null) {
                return;
            }
            // The view is placed under the slot's RectTransform and receives the unit id and slot
            // index; the remaining arguments are fixed.
            m_equip_list[equip_index] = MenuUnitEquip.Instantiate(new MenuUnitEquip.Arg(
                                                parent.GetComponent<RectTransform>(),
                                                null,
                                                true,
                                                unit_id,
                                                equip_index,
                                                false,
                                                false,
                                                true
                                                     ));
        }

        /// <summary>
        /// メインキャラ情報を生成する
        /// </summary>
        public void createInfoMain() {
            // The id stays -1 until SetupUnitInfo succeeds, so clicks before setup do nothing.
            if(m_unit_id < 0) {
                return;
            }

            // An open panel is switched to this unit instead of stacking a second one; otherwise a
            // new panel is created under the "Middle" child of the resident main object.
            if(m_info_main != null) {
                m_info_main.ChangeUnit(m_unit_id);
            } else {
                RectTransform parent = ResidentUI2D.GetMainGameObject().transform.FindChild("Middle").GetComponent<RectTransform>();
                m_info_main = MenuUnitInfoMain.Instantiate(new MenuUnitInfoMain.Arg(parent, m_unit_id, m_parent_object, false));
            }
        }

        /// <summary>
        /// アンロック確認ダイアログを生成
        /// </summary>
        public void createConfirmUnlockable() {
            // Once an unlock has finished, no further confirmation is shown.
            if(FlagUnlock) {
                return;
            }

            // The unlock cost comes from the manager and is inserted into the localized
            // confirmation text.
            int money = MenuUnitListManager.GetMoneyUnlock(m_unit_id);
            string text = LocalizeTable.GetText("UNIT_UNLOCK_COFIRM", money);

            // The Yes/No dialog cannot be cancelled, so it always ends with a result; only YES
            // starts the server call, and any other result raises FlagCloseMainInfo.
            MessageBox msg_box = MessageBox.Instantiate(new MessageBox.Arg(text).SetFrameType("BasicYesNo").SetCancelable(false));
            msg_box.OnFinished.AddListener((MessageBox.ResultType type) => {
                if(type == MessageBox.ResultType.YES) {
                    // The coroutine runs on this component, so Unity stops it if this object is
                    // deactivated or destroyed before the request completes.
                    StartCoroutine(procExecuteUnlock());
                } else {
                    FlagCloseMainInfo = true;
                }
            });
        }

        /// <summary>
        /// 魂の取得方法表示を生成する
        /// </summary>
        public void createInfoSoul() {
            // Locked units only open the fragment window for this unit id; the lock state is not
            // changed.
            MenuInventoryCosmoFragmentWindow.Instantiate(m_unit_id);
        }
        /// <summary>
        /// 適正タイプを表示する
        /// </summary>
        /// <param name="area_type">Areaタイプ</param>
        private void setActiveAreaType(GameParameter.CharacterParam.AreaType area_type) {
            // A marker is active only when its index equals the integer value of area_type, e.g.
            // value 2 shows m_area_type[2] and hides 0, 1 and 3; a value outside the array hides
            // all of them, and null entries are skipped.
            for(int i = 0; m_area_type.Length > i; i++) {
                if(m_area_type[i] == null) {
                    continue;
                }
                bool active = false;
                if(i == (int)area_type) {
                    active = true;
                }

                if(m_area_type[i].activeSelf != active) {
                    m_area_type[i].SetActive(active);
                }
            }
        }

        /// <summary>
        /// キャラ名を変更表示する
        /// </summary>
        /// <param name="unit_id">ユニットID</param>
        /// <param name="rank">ランク</param>
        private void setCharaName(int unit_id, int rank) {
            // Without a name Text the name lookup is skipped entirely.
            if(m_name == null) {
                return;
            }

            m_name.text = MenuUnitListManager.GetUnitName(unit_id, rank);
        }

        /// <summary>
        /// ゲージ・テキスト表示を更新する
        /// </summary>
        /// <param name="stone_num">ストーン数</param>
        private void setStoneGauge(int unit_id, int stone_num) {
            // The gauge scale is stone_num divided by stone_max, clamped to 0..1, e.g. 30 of 50
            // gives 0.6 and 80 of 50 gives 1; a negative maximum leaves the gauge untouched while
            // the text still shows both numbers.
            int stone_max = MenuUnitListManager.GetStoneMaxUnlock(unit_id);
            if(m_stone_gauge) {
                if(stone_max >= 0) {
                    float ratio = (float)stone_num / stone_max;
                    if(ratio > 1) {
                        ratio = 1;
                    } else if(ratio < 0) {
                        ratio = 0;
                    }
                    m_stone_gauge.transform.localScale = new Vector3(ratio, 1, 1);
                }
            }
            if(m_text_stone_num) {
                m_text_stone_num.text = LocalizeTable.GetText("SAINT_LIST_UNLOCK_NEED_COSMO", stone_num, stone_max);
            }
        }

        /// <summary>
        /// キャラ解放処理
        /// </summary>
        /// <param name="battle_power">戦闘力</param>
        /// <param name="rank">ランクアップ数</param>
        /// <param name="grade">クラスアップ数</param>
        public void executeUnlock(int battle_power, int rank, int grade, int level, int[] grow_param) {
            // キャラアンロックを実行する
            MenuUnitListManager.UnitInfo unit_info = MenuUnitListManager.GetInstance().ChangeUnitUnlocked(m_unit_id, battle_power, rank, grade, level, grow_param);
            // A null record from the manager ends here, so no presentation plays and
            // FlagCloseMainInfo is not raised.
            if(unit_info == null) {
                return;
            }

            GameParameter game_param    = GameParameter.GetInstance();
            if(game_param != null) {
            }

            // キャラの彫像を解放をベースにした演出を再生する
            startCachaUnlockChara();
        }

        /// <summary>
        /// アンロック処理実行コルーチン（通信）
        /// </summary>
        private IEnumerator procExecuteUnlock() {
            // 送信情報作成
            ApiArrowUnitEvolveSend.JSONData json_send = new ApiArrowUnitEvolveSend.JSONData();
            // The request carries only the unit id; the response object is passed in so the
            // connection can fill it.
            ApiArrowUnitEvolveReceive.JSONData json_recv = new ApiArrowUnitEvolveReceive.JSONData();

            // キャラアンロックを実行する
            json_send.unitId = m_unit_id;

            // The connection is polled once per frame until it reports completion.
            HTTPConnection http_recv = HTTPConnection.Run("unit/evolve", json_send, json_recv);

            // 通信開始
            while(!http_recv.IsComplete) {
                // 通信中
                yield return null;
            }

            // 通信成功
            if(http_recv.IsSuccess) {
                Debug.Log("data:" + json_recv.ToString());
                // The parsed response is taken from http_recv.Responce; evolveLv is passed as the
                // rank and promoteLv as the grade to executeUnlock.
                ApiArrowUnitEvolveReceive.JSONData result = (ApiArrowUnitEvolveReceive.JSONData)http_recv.Responce;

                // キャラアンロックを実行する
                executeUnlock(result.battlePower,
                              result.evolveLv,
                              result.promoteLv,
                              result.level,
                              result.grownParams.ToArray());
            }
            // 通信失敗
            else {
                // On failure the unlock is not applied; only the close flag is raised, and
                // FlagUnlock stays false so the dialog can be shown again.
                Debug.LogError("Unit Evolve error");
                FlagCloseMainInfo = true;
            }
        }

        /// <summary>
        /// キャラ解放の演出を開始する
        /// </summary>
        private void startCachaUnlockChara() {
            // The presentation is parented to the Front top node; existing listeners are cleared
            // before adding so only this item's handlers react to its open and end events.
            RectTransform parent = MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Front);
            m_gacha_unlock = MenuGachaUnlockCharaRoot.Instantiate(new MenuGachaUnlockCharaRoot.Arg().SetParent(parent.gameObject));
            m_gacha_unlock.OnOpened.RemoveAllListeners();
            m_gacha_unlock.OnOpened.AddListener(onCachaUnlockCharaStart);
            m_gacha_unlock.OnEnd.RemoveAllListeners();
            m_gacha_unlock.OnEnd.AddListener(onCachaUnlockCharaEnd);
            // The icon uses the unit's default rank and a fixed third argument of 0, not the rank
            // returned by the server.
            int rank = MenuUnitListManager.GetUnitDefaultRank(m_unit_id);
            int icon_id = GameParameter.GetUnitIconID(m_unit_id, rank, 0);
            m_gacha_unlock.StartPlay(icon_id, false, 0);
        }

        /// <summary>
        /// キャラ解放の演出が開始された
        /// </summary>
        private void onCachaUnlockCharaStart() {
            // Hides the Middle top node while the presentation plays; onCachaUnlockCharaEnd makes
            // it visible again.
            RectTransform parent = MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle);
            parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// キャラ解放の演出が終了した
        /// </summary>
        private void onCachaUnlockCharaEnd() {
            // Marks the unlock as done before restoring the Middle node, destroying the
            // presentation object and raising FlagCloseMainInfo.
            FlagUnlock = true;
            RectTransform parent = MenuHomeManager.GetTopNode(MenuHomeManager.TopNode.Middle);
            parent.gameObject.SetActive(true);
            Destroy(m_gacha_unlock.gameObject);
            FlagCloseMainInfo = true;
        }
    }
} // Dalmeria.Arrow.Menu.Unit
