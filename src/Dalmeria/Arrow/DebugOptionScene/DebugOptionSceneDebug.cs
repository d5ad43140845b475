/*
 * Backs the debug option screen's controls. Update looks for a DebugFPS in the scene until one is
 * found and matches the FPS toggle to it. It then enables each clear button only while the data
 * that button deletes exists. The static IsExist and Clear pairs check and delete local files
 * through FileIO and Unity's asset bundle cache, and both the save data pair and the asset bundle
 * pair cover cl.dat.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Miscellaneous;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.DebugOptionScene
{
    public class DebugOptionSceneDebug : MonoBehaviour
    {
        #region Member Parameter

        /// <summary>
        /// Hidden in the Inspector; updateDebugFps fills it by searching the scene.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private DebugFPS m_debug_fps;

        [SerializeField]
        private Toggle m_debug_fps_check_box;

        [SerializeField]
        private Button m_save_data_button;

        [SerializeField]
        private Button m_master_data_button;

        [SerializeField]
        private Button m_asset_bundle_data_button;

        [SerializeField]
        private Toggle m_tutorial_disable_check_box;

        #endregion // Member Parameter

        #region Pram Func

        /// <summary>@Brief:FPS Debug</summary>
        public DebugFPS DebugFps
        {
            get
            {
                return this.m_debug_fps;
            }
            set
            {
                // Assigning here does not sync the toggle; only a DebugFPS found by updateDebugFps
                // is synced.
                this.m_debug_fps = value;
            }
        }

        /// <summary>@Brief:FPS Debug チェックボックス</summary>
        public Toggle DebugFpsCheckBox
        {
            get
            {
                return this.m_debug_fps_check_box;
            }
            set
            {
                this.m_debug_fps_check_box = value;
            }
        }

        /// <summary>@Brief:セーブデータクリアボタン</summary>
        public Button SaveDataButton
        {
            get
            {
                return this.m_save_data_button;
            }
            set
            {
                this.m_save_data_button = value;
            }
        }

        /// <summary>@Brief:マスターデータクリアボタン</summary>
        public Button MasterDataButton
        {
            get
            {
                return this.m_master_data_button;
            }
            set
            {
                this.m_master_data_button = value;
            }
        }

        /// <summary>@Brief:アセットバンドルデータクリアボタン</summary>
        public Button AssetBundleDataButton
        {
            get
            {
                return this.m_asset_bundle_data_button;
            }
            set
            {
                this.m_asset_bundle_data_button = value;
            }
        }

        /// <summary>@Brief:チュートリアル無効チェックボックス</summary>
        public Toggle TutorialDisableCheckBox
        {
            get
            {
                return this.m_tutorial_disable_check_box;
            }
            set
            {
                this.m_tutorial_disable_check_box = value;
            }
        }

        #endregion // Pram Func

        #region Member Function

        /// <summary>@Brief:コンストラクタ</summary>
        public DebugOptionSceneDebug()
        {

        }

        /// <summary>@Brief:OnDebugFpsCheckBox</summary>
        public void OnDebugFpsCheckBox()
        {
            // Copies the toggle state onto the DebugFPS component's enabled flag.
            DebugFps.enabled = this.m_debug_fps_check_box.isOn;
        }

        /// <summary>@Brief:OnSaveDataClear</summary>
        public void OnSaveDataClear()
        {
            // The handlers call the static clear methods directly, and the button states catch up
            // on the next Update.
            ClearSaveData();
        }

        /// <summary>@Brief:OnMasterDataClear</summary>
        public void OnMasterDataClear()
        {
            ClearMasterData();
        }

        /// <summary>@Brief:OnAssetBundleDataClear</summary>
        public void OnAssetBundleDataClear()
        {
            ClearAssetBundleData();
        }

        /// <summary>@Brief:OnTutorialDisableCheckBox</summary>
        public void OnTutorialDisableCheckBox()
        {
        }

        /// <summary>@Brief:Update</summary>
        public void Update()
        {
            // Both run every frame: the FPS lookup keeps searching until a DebugFPS is found, and
            // the file checks repeat on every frame.
            updateDebugFps();
            updateClearLocalData();
        }

        #endregion // Member Function

        #region Intarface

        /// <summary>@Brief:セーブデータが存在するか</summary>
        public static bool IsExistSaveData()
        {
            // flag
            bool is_exist = false;

            // option
            is_exist |= FileIO.IsExistFile("option");             // option

            // challenge
            is_exist |= FileIO.IsExistFile("cl.dat");          // cl.dat

            // True if either file exists. ClearAssetBundleData also deletes cl.dat, so after it
            // only option can keep this true.
            return is_exist;
        }

        /// <summary>@Brief:セーブデータをクリアする</summary>
        public static void ClearSaveData()
        {
            // option
            FileIO.DeleteFile("option");

            // cl
            FileIO.DeleteFile("cl.dat");
        }

        /// <summary>@Brief:マスターデータが存在するか</summary>
        public static bool IsExistMasterData()
        {
            // flag
            bool is_exist = false;

            // cp
            is_exist |= FileIO.IsExistFile("cp.dat");

            return is_exist;
        }

        /// <summary>@Brief:マスターデータをクリアする</summary>
        public static void ClearMasterData()
        {
            // cp
            FileIO.DeleteFile("cp.dat");
        }

        /// <summary>@Brief:アセットバンドルデータが存在するか</summary>
        public static bool IsExistAssetBundleData()
        {
            // flag
            bool is_exist = false;

            // asset bundle
            is_exist |= (0 < Caching.spaceOccupied);

            // quest library
            is_exist |= FileIO.IsExistFile("cl.dat");

            // Any space used in Unity's asset bundle cache, or the cl.dat file, counts as asset
            // bundle data.
            return is_exist;
        }

        /// <summary>@Brief:アセットバンドルデータをクリアする</summary>
        public static void ClearAssetBundleData()
        {
            // asset bundle
            Caching.CleanCache();

            // cl
            FileIO.DeleteFile("cl.dat");
        }

        #endregion // Intarface

        #region private function : update

        /// <summary>@Brief:デバッグ情報の更新</summary>
        private void updateDebugFps()
        {
            // Searches only while no DebugFPS is held; Unity's overloaded equality also reports a
            // destroyed one as null, so the search resumes then.
            if (this.DebugFps == null)
            {
                DebugFPS debug_fps = FindObjectOfType<DebugFPS>();

                if (debug_fps != null)
                {
                    DebugFps = debug_fps;

                    // The toggle is synced once, when a DebugFPS is first found.
                    connectDebugFps();
                }
            }
        }

        /// <summary>@Brief:デバッグ情報の接続処理</summary>
        private void connectDebugFps()
        {
            // The toggle takes the component's current state, not the other way round.
            DebugFpsCheckBox.isOn = DebugFps.enabled;
        }

        /// <summary>@Brief:UI上にあるセーブデータのクリアボタンを更新する</summary>
        private void updateClearLocalData()
        {
            // セーブデータ
            this.SaveDataButton.interactable = IsExistSaveData();

            // マスターデータ
            this.MasterDataButton.interactable = IsExistMasterData();

            // アセットバンドル
            this.AssetBundleDataButton.interactable = IsExistAssetBundleData();
        }

        #endregion // private function
    }
}
