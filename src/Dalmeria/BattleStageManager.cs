/*
 * Builds and runs the battle backdrop from a per-quest JSON description and the stage asset
 * bundles it names. A small state machine, driven from Update and switched through setState,
 * parses the JSON, loads the ns, fs and bs bundles, and builds inactive templates under a data
 * root. StageStart then enters either the scrolling normal state or the boss state. The normal
 * state clones near blocks in a chain picked at random from each block's connection list, scrolls
 * the near root by an accelerated speed, and adds and drops blocks so at most four are alive; the
 * boss state places one fixed block. Stage effect sets share the "B_STG" slot in EffectManager, so
 * a set is registered only once that slot is free, and it is released on StageEnd or destruction;
 * StartDataSetup must have run before StageStart or any color or light getter is used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Effect;
using Dalmeria.Arrow.Utility.Debug;
using Dalmeria.Arrow.Utility.Miscellaneous;

using Boomlagoon.JSON;

namespace Dalmeria
{
    namespace Arrow
    {
        namespace Battle
        {
            /// <summary>
            /// Unity component that owns the stage roots, templates and state machine.
            /// CreateStageManager creates one, and its AddComponent call runs Awake before the
            /// object is parented.
            /// </summary>
            public class BattleStageManager : MonoBehaviour
            {
                /// <summary>
                /// Chosen by StageStart: NORMAL enters the scrolling near-block state, and any
                /// other value enters the boss state.
                /// </summary>
                public enum StageType
                {
                    NORMAL = 0,
                    BOSS,
                }

                /// <summary>
                /// Parsed form of the stage JSON, filled by createDataInfo. ns data feeds the
                /// scrolling near root, fs_block is placed once under the far root in the normal
                /// state, and bs_block takes its place under the far root in the boss state.
                /// </summary>
                public class DataInfo
                {
                    /// <summary>
                    /// One ns_blocks entry: a template name plus the names of the templates allowed
                    /// to follow it.
                    /// </summary>
                    public class BlockInfo
                    {
                        public string           block = null;
                        /// <summary>
                        /// Names that may come next after this block; createNearBlock picks one at
                        /// random. Each name must match a child of the data root or Find fails, and
                        /// a name missing from ns_blocks_dic makes the following step fall back to
                        /// entry 0.
                        /// </summary>
                        public string[]         connection = null;
                        /// <summary>
                        /// Index of this entry in ns_blocks, kept so getNearBlockNo can map a block
                        /// name back to its position through ns_blocks_dic.
                        /// </summary>
                        public int              no;
                    }

                    public string               ns_ab;
                    public string               fs_ab;
                    public string               bs_ab;
                    public BlockInfo[]          ns_blocks;
                    public Dictionary<string, BlockInfo>    ns_blocks_dic;
                    public string               fs_block;
                    public string               bs_block;
                    /// <summary>
                    /// Colors hold JSON components divided by 255. All four channels are -1 when
                    /// the JSON omits the key or gives a negative first value, and the *ColorEnable
                    /// properties test the red channel against that sentinel.
                    /// </summary>
                    public Color                stage_ns_mat_col;
                    public Color                stage_fs_mat_col;
                    public Color                stage_bs_mat_col;
                    public Color                chara_ns_mat_col;
                    public Color                chara_bs_mat_col;
                    /// <summary>
                    /// createDataInfo overwrites all four light values in every case, using
                    /// Vector3.one or -Vector3.one when a key is absent, so these initial values
                    /// are never what the getters return.
                    /// </summary>
                    public Vector3              stage_ns_light_pos = Vector3.zero;
                    public Vector3              stage_ns_light_vec = new Vector3( 1.0f, 1.0f, -1.0f );
                    public Vector3              stage_bs_light_pos = Vector3.zero;
                    public Vector3              stage_bs_light_vec = new Vector3( 1.0f, 1.0f, -1.0f );
                }

                /// <summary>
                /// IDs for the state objects. Awake registers objects for WAIT, DATA_SETUP,
                /// STAGE_NORMAL and STAGE_BOSS, and setState looks the ID up in that table.
                /// </summary>
                private enum StateID
                {
                    WAIT = 0,
                    DATA_SETUP,
                    STAGE_NORMAL,
                    STAGE_BOSS,
                    MOVE,
                }

                //ステート基底クラス
                public abstract class StateObj
                {
                    /// <summary>
                    /// Each state keeps its manager and works directly on the manager's private
                    /// fields, which a nested class is allowed to reach.
                    /// </summary>
                    protected BattleStageManager    m_manager;

                    public StateObj( BattleStageManager manager )
                    {
                        m_manager = manager;
                    }

                    /// <summary>
                    /// setState calls End on the outgoing state and then Start on the incoming one.
                    /// The manager calls Update once per frame, but only while the battle menu is
                    /// not paused.
                    /// </summary>
                    public abstract void Start();
                    public abstract void Update();
                    public abstract void End();
                }

                //待機状態
                private class StateObjWait : StateObj
                {
                    /// <summary>
                    /// Idle state with no per-frame work. The manager sits here after Awake and
                    /// again after data setup finishes.
                    /// </summary>
                    public StateObjWait( BattleStageManager manager )
                        : base( manager )
                    {
                    }

                    public override void Start()
                    {
                    }

                    public override void Update()
                    {
                    }

                    public override void End()
                    {
                    }
                }

                //データセットアップ状態
                private class StateObjDataSetUp : StateObj
                {
                    /// <summary>
                    /// Step counter for Update. Step 0 waits one frame, step 1 parses the JSON and
                    /// requests loads, and step 2 polls until every requested bundle has finished
                    /// or failed.
                    /// </summary>
                    private int     m_state = 0;

                    /// <summary>
                    /// True while a load was requested for that bundle and has not yet reported
                    /// DONE or ERROR. A bundle with an empty or null name is never requested, so
                    /// its flag stays false.
                    /// </summary>
                    private bool    m_ns_ab_loading = false;
                    private bool    m_fs_ab_loading = false;
                    private bool    m_bs_ab_loading = false;
                    
                    public StateObjDataSetUp( BattleStageManager manager )
                        : base( manager )
                    {
                    }

                    /// <summary>
                    /// Resets every step and flag, so a second StartDataSetup restarts from step 0
                    /// instead of continuing an earlier run.
                    /// </summary>
                    public override void Start()
                    {
                        m_state = 0;
                        m_ns_ab_loading = false;
                        m_fs_ab_loading = false;
                        m_bs_ab_loading = false;
                    }

                    public override void Update()
                    {
                        switch( m_state )
                        {
                        // Step 0 only advances, so parsing begins on the following Update.
                        case 0:
                            m_state++;
                            break;
                        // createDataInfo must run first, because the bundle names tested below are
                        // read from the m_data_info it builds.
                        case 1:
                            //データ情報作成
                            m_manager.createDataInfo( m_manager.m_stage_json.text );

                            //アセットバンドルロード開始
                            if( m_manager.m_data_info.ns_ab != null && m_manager.m_data_info.ns_ab.Length > 0 )
                            {
                                // Each bundle name gets the "Stages/" prefix. The same prefixed
                                // key is used for the load request, the status poll, the fetch and
                                // the unload, so all four must stay in step.
                                AssetCacheManager.RequestLoad( AssetCacheManager.GroupID.NONE, "Stages/" + m_manager.m_data_info.ns_ab, string.Empty, false, true );
                                m_ns_ab_loading = true;
                            }

                            if( m_manager.m_data_info.fs_ab != null && m_manager.m_data_info.fs_ab.Length > 0 )
                            {
                                AssetCacheManager.RequestLoad( AssetCacheManager.GroupID.NONE, "Stages/" + m_manager.m_data_info.fs_ab, string.Empty, false, true );
                                m_fs_ab_loading = true;
                            }

                            if( m_manager.m_data_info.bs_ab != null && m_manager.m_data_info.bs_ab.Length > 0 )
                            {
                                AssetCacheManager.RequestLoad( AssetCacheManager.GroupID.NONE, "Stages/" + m_manager.m_data_info.bs_ab, string.Empty, false, true );
                                m_bs_ab_loading = true;
                            }
                            
                            // Moves to polling in the same frame the requests go out, so the first
                            // status check happens on the next Update.
                            m_state++;
                            break;
                        // Polls each pending bundle every frame. ERROR clears the flag just as
                        // DONE does, so a failed bundle does not stall setup, and the build below
                        // then works with whatever GetAssetBundle returns for it.
                        case 2:
                            //ロードチェック
                            AssetCacheManager.DLStatus  d_stts;

                            if( m_ns_ab_loading )
                            {
                                d_stts = AssetCacheManager.GetAssetBundleDLStatus( "Stages/" + m_manager.m_data_info.ns_ab );

                                if( d_stts == AssetCacheManager.DLStatus.DONE )
                                {
                                    m_ns_ab_loading = false;
                                }

                                if( d_stts == AssetCacheManager.DLStatus.ERROR )
                                {
                                    m_ns_ab_loading = false;

                                    DebugLog.System( "Stage asset bundle load error : Stages/" + m_manager.m_data_info.ns_ab, DebugLog.Level.ERROR );
                                }
                            }

                            if( m_fs_ab_loading )
                            {
                                d_stts = AssetCacheManager.GetAssetBundleDLStatus( "Stages/" + m_manager.m_data_info.fs_ab );

                                if( d_stts == AssetCacheManager.DLStatus.DONE )
                                {
                                    m_fs_ab_loading = false;
                                }

                                if( d_stts == AssetCacheManager.DLStatus.ERROR )
                                {
                                    m_fs_ab_loading = false;
                                    
                                    DebugLog.System( "Stage asset bundle load error : Stages/" + m_manager.m_data_info.fs_ab, DebugLog.Level.ERROR );
                                }
                            }

                            if( m_bs_ab_loading )
                            {
                                d_stts = AssetCacheManager.GetAssetBundleDLStatus( "Stages/" + m_manager.m_data_info.bs_ab );

                                if( d_stts == AssetCacheManager.DLStatus.DONE )
                                {
                                    m_bs_ab_loading = false;
                                }

                                if( d_stts == AssetCacheManager.DLStatus.ERROR )
                                {
                                    m_bs_ab_loading = false;
                                    
                                    DebugLog.System( "Stage asset bundle load error : Stages/" + m_manager.m_data_info.bs_ab, DebugLog.Level.ERROR );
                                }
                            }

                            // Entered on the first frame in which no flag remains set. The branch
                            // ends by leaving this state, so the templates are built once per
                            // setup.
                            if( !m_ns_ab_loading && !m_fs_ab_loading && !m_bs_ab_loading )
                            {
                                //ロード完了
                                AssetBundle ns_ab = null;
                                AssetBundle fs_ab = null;
                                AssetBundle bs_ab = null;
                                
                                // Fetched even for bundles that were never requested. A section
                                // below runs only when its bundle is non-null.
                                ns_ab = AssetCacheManager.GetAssetBundle( "Stages/" + m_manager.m_data_info.ns_ab );
                                fs_ab = AssetCacheManager.GetAssetBundle( "Stages/" + m_manager.m_data_info.fs_ab );
                                bs_ab = AssetCacheManager.GetAssetBundle( "Stages/" + m_manager.m_data_info.bs_ab );
                                
                                //近景オブジェクトを作成
                                if( ns_ab != null )
                                {
                                    // One template per ns_blocks entry, in the same order, so
                                    // m_ns_objs[i] matches ns_blocks[i].
                                    m_manager.m_ns_objs = new GameObject[ m_manager.m_data_info.ns_blocks.Length ];
                                    
                                    for( int i=0; i<m_manager.m_ns_objs.Length; i++ )
                                    {
                                        // The asset is named by the entry's block field and loaded
                                        // as a GameObject, and the cast expects that asset to
                                        // exist in the ns bundle.
                                        m_manager.m_ns_objs[i] = (GameObject)GameObject.Instantiate( ns_ab.Load( m_manager.m_data_info.ns_blocks[i].block, typeof( GameObject ) ) );
                                        // Removing "(Clone)" makes the template name equal to the
                                        // block name, so createNearBlock can find it with
                                        // Transform.Find. Clones made later get the same
                                        // treatment, which lets getNearBlockNo match them.
                                        m_manager.m_ns_objs[i].name = m_manager.m_ns_objs[i].name.Replace( "(Clone)", string.Empty );
                                        GraphicsUtility.ResetAllMaterialsShader( m_manager.m_ns_objs[i] );
                                        // Templates live under the data root and are deactivated,
                                        // so they are never shown, and any clone of them starts
                                        // inactive until createNearBlock activates it.
                                        m_manager.m_ns_objs[i].transform.SetParent( m_manager.m_data_root.transform );
                                        m_manager.m_ns_objs[i].SetActive( false );
                                    }

                                    //近景エフェクトセットがあるかチェック
                                    if( ns_ab.Contains( m_manager.m_data_info.ns_ab + "_effect_setting" ) )
                                    {
                                        // The effect-setting prefab is named after the ns bundle
                                        // plus "_effect_setting". It is parented to the manager
                                        // itself rather than the data root, and its EffectSettings
                                        // is kept for StageStart to register under "B_STG".
                                        m_manager.m_ns_effect_obj = (GameObject)GameObject.Instantiate( ns_ab.Load( m_manager.m_data_info.ns_ab + "_effect_setting", typeof( GameObject ) ) );
                                        m_manager.m_ns_effect_obj.name = m_manager.m_ns_effect_obj.name.Replace( "(Clone)", string.Empty );
                                        m_manager.m_ns_effect_obj.transform.SetParent( m_manager.transform );
                                        m_manager.m_ns_effect_setting = m_manager.m_ns_effect_obj.GetComponent<EffectSettings>();
                                        m_manager.m_ns_effect_setting.DataBuild();
                                    }
                                }

                                // Bundle that supplies the fs_block template: the fs bundle when
                                // it loaded, otherwise the ns bundle when fs_block is named. It
                                // stays null when neither applies, and the far template is then
                                // skipped.
                                AssetBundle grp_ab = null;

                                //遠景オブジェクトを作成
                                if( fs_ab != null )
                                {
                                    grp_ab = fs_ab;
                                }
                                else if( m_manager.m_data_info.fs_block != null && m_manager.m_data_info.fs_block.Length > 0 )
                                {
                                    grp_ab = ns_ab;
                                }

                                if( grp_ab != null )
                                {
                                    // Always a single far template. With the ns fallback, fs_block
                                    // must name an asset inside the ns bundle.
                                    m_manager.m_fs_objs = new GameObject[ 1 ];
                                    
                                    for( int i=0; i<m_manager.m_fs_objs.Length; i++ )
                                    {
                                        m_manager.m_fs_objs[i] = (GameObject)GameObject.Instantiate( grp_ab.Load( m_manager.m_data_info.fs_block, typeof( GameObject ) ) );
                                        m_manager.m_fs_objs[i].name = m_manager.m_fs_objs[i].name.Replace( "(Clone)", string.Empty );
                                        GraphicsUtility.ResetAllMaterialsShader( m_manager.m_fs_objs[i] );
                                        m_manager.m_fs_objs[i].transform.SetParent( m_manager.m_data_root.transform );
                                        m_manager.m_fs_objs[i].SetActive( false );
                                    }
                                }
                                
                                //ボス戦背景オブジェクトを作成
                                if( bs_ab != null )
                                {
                                    // A single boss template loaded by the bs_block name. The boss
                                    // effect set and camera controller below are only read when
                                    // the bs bundle is present.
                                    m_manager.m_bs_objs = new GameObject[ 1 ];
                                    
                                    for( int i=0; i<m_manager.m_bs_objs.Length; i++ )
                                    {
                                        m_manager.m_bs_objs[i] = (GameObject)GameObject.Instantiate( bs_ab.Load( m_manager.m_data_info.bs_block, typeof( GameObject ) ) );
                                        m_manager.m_bs_objs[i].name = m_manager.m_bs_objs[i].name.Replace( "(Clone)", string.Empty );
                                        GraphicsUtility.ResetAllMaterialsShader( m_manager.m_bs_objs[i] );
                                        m_manager.m_bs_objs[i].transform.SetParent( m_manager.m_data_root.transform );
                                        m_manager.m_bs_objs[i].SetActive( false );
                                    }

                                    //ボス戦エフェクトセットがあるかチェック
                                    if( bs_ab.Contains( m_manager.m_data_info.bs_ab + "_effect_setting" ) )
                                    {
                                        m_manager.m_bs_effect_obj = (GameObject)GameObject.Instantiate( bs_ab.Load( m_manager.m_data_info.bs_ab + "_effect_setting", typeof( GameObject ) ) );
                                        m_manager.m_bs_effect_obj.name = m_manager.m_bs_effect_obj.name.Replace( "(Clone)", string.Empty );
                                        m_manager.m_bs_effect_obj.transform.SetParent( m_manager.transform );
                                        m_manager.m_bs_effect_setting = m_manager.m_bs_effect_obj.GetComponent<EffectSettings>();
                                        m_manager.m_bs_effect_setting.DataBuild();
                                    }

                                    //カメラアニメーション作成
                                    m_manager.m_bs_camera_runtime_controller = (RuntimeAnimatorController)GameObject.Instantiate( bs_ab.Load( m_manager.m_data_info.bs_ab + "_Camera" ) );
                                    m_manager.m_bs_camera_runtime_controller.name = m_manager.m_bs_camera_runtime_controller.name.Replace( "(Clone)", string.Empty );
                                }

                                //アセットアンロード
                                if( ns_ab != null )
                                {
                                    // Unload is requested only after every Load and Instantiate
                                    // above has read from these bundles.
                                    AssetCacheManager.RequestUnload( AssetCacheManager.GroupID.NONE, "Stages/" + m_manager.m_data_info.ns_ab, true, 0.0f );
                                }

                                if( fs_ab != null )
                                {
                                    AssetCacheManager.RequestUnload( AssetCacheManager.GroupID.NONE, "Stages/" + m_manager.m_data_info.fs_ab, true, 0.0f );
                                }
                                
                                if( bs_ab != null )
                                {
                                    AssetCacheManager.RequestUnload( AssetCacheManager.GroupID.NONE, "Stages/" + m_manager.m_data_info.bs_ab, true, 0.0f );
                                }
                                
                                //ロード完了
                                m_manager.m_loaded = true;
                                // m_loaded is set before returning to WAIT, so IsLoaded turns true
                                // in the same frame the templates become available.
                                m_manager.setState( StateID.WAIT );
                            }
                            break;
                        }
                    }

                    public override void End()
                    {
                    }
                }

                //ステージ平常状態
                private class StateObjStageNormal : StateObj
                {
                    public StateObjStageNormal( BattleStageManager manager )
                        : base( manager )
                    {
                    }

                    /// <summary>
                    /// Entering the normal state rebuilds the scene from scratch. It clears both
                    /// roots, returns the near root to the origin, lays out NEAR_STAGE_DISP_NUM
                    /// near blocks and adds the far block.
                    /// </summary>
                    public override void Start()
                    {
                        //ブロック削除
                        m_manager.deleteStageBlock();
                        
                        //近景ルートをゼロ座標にもどす
                        m_manager.m_stage_near_root.transform.position = Vector3.zero;

                        //ブロック配置
                        for( int i=0; i<NEAR_STAGE_DISP_NUM; i++ )
                        {
                            // With an empty list, the four calls place blocks at local z -37.5,
                            // -12.5, 12.5 and 37.5. The cap of four is reached but not exceeded,
                            // so no block is dropped.
                            m_manager.createNearBlock();
                        }
                        
                        //遠景作成
                        m_manager.createFarBlock();
                    }

                    /// <summary>
                    /// Each frame this registers a pending effect set once "B_STG" is free,
                    /// advances and clamps the scroll speed, moves the near root, and then tops up
                    /// blocks.
                    /// </summary>
                    public override void Update()
                    {
                        //エフェクトロードチェック
                        if( m_manager.m_stage_effect_load_wait )
                        {
                            // The slot is polled every frame while m_stage_effect_load_wait is
                            // set. Once it is free, the ns set is registered and the wait flag is
                            // cleared, so this runs once.
                            if( !EffectManager.IsLoaded( "B_STG" ) )
                            {
                                EffectManager.SetEffectData( m_manager.m_ns_effect_setting, "B_STG", false );
                                m_manager.m_stage_effect_enable = true;
                                m_manager.m_stage_effect_load_wait = false;
                            }
                        }

                        //移動処理
                        m_manager.m_near_stage_speed += m_manager.m_near_stage_acc_speed;

                        // After acceleration the speed is clamped to the range 0 to
                        // NearStageMaxSpeed. For example, speed 0.3 with acceleration -0.5 gives
                        // -0.2, which becomes 0, so a negative acceleration stops the scroll but
                        // never reverses it.
                        if( m_manager.m_near_stage_speed < 0.0f )
                        {
                            m_manager.m_near_stage_speed = 0.0f;
                        }
                        else if( m_manager.m_near_stage_speed > m_manager.m_near_stage_max_speed )
                        {
                            m_manager.m_near_stage_speed = m_manager.m_near_stage_max_speed;
                        }

                        // Movement is applied per frame and is not scaled by Time.deltaTime, so
                        // speed is in units per frame. The root moves toward negative z.
                        if( m_manager.m_near_stage_speed > 0.0f )
                        {
                            Vector3 pos = m_manager.m_stage_near_root.transform.localPosition;
                            m_manager.m_stage_near_root.transform.localPosition = new Vector3( pos.x, pos.y, pos.z - m_manager.m_near_stage_speed );
                        }

                        //ブロック削除チェック
                        GameObject obj;

                        // Only the oldest block decides whether new blocks are needed.
                        obj = m_manager.getNearBlockFirst();

                        if( obj != null )
                        {
                            // Subtracting the size of the root offset turns the block's local z
                            // into its distance behind the origin, while the root sits at zero or
                            // below. For example, the oldest block at -37.5 with the root at -25.1
                            // gives -62.6.
                            float    delete_pos = obj.transform.localPosition.z - Mathf.Abs( m_manager.m_stage_near_root.transform.localPosition.z );
                            // While the oldest block is more than 2.5 widths (62.5) behind, a
                            // block is appended ahead, and once four are alive each append drops
                            // the oldest. delete_pos therefore advances one width per pass instead
                            // of being read again. In the example, -62.6 creates a block at 62.5
                            // and removes the one at -37.5, and -37.6 ends the loop.
                            while( delete_pos < NEAR_STAGE_NEW_CREATE_DIST )
                            {
                                m_manager.createNearBlock();
                                
                                delete_pos += NEAR_STAGE_WIDTH;
                            }
                        }
                    }

                    public override void End()
                    {
                    }
                }

                //ステージボス状態
                private class StateObjStageBoss : StateObj
                {
                    public StateObjStageBoss( BattleStageManager manager )
                        : base( manager )
                    {
                    }

                    /// <summary>
                    /// Entering the boss state retries a pending bs effect registration once,
                    /// clears both roots, and resets the near root. It then places the single boss
                    /// block under the far root and creates no near blocks.
                    /// </summary>
                    public override void Start()
                    {
                        //エフェクトロードチェック
                        if( m_manager.m_stage_effect_load_wait )
                        {
                            if( !EffectManager.IsLoaded( "B_STG" ) )
                            {
                                EffectManager.SetEffectData( m_manager.m_bs_effect_setting, "B_STG", false );
                                m_manager.m_stage_effect_enable = true;
                                m_manager.m_stage_effect_load_wait = false;
                            }
                        }
                        
                        //ブロック削除
                        m_manager.deleteStageBlock();
                        
                        //近景ルートをゼロ座標にもどす
                        m_manager.m_stage_near_root.transform.position = Vector3.zero;
                        
                        //ボスブロック配置
                        m_manager.createBossBlock();
                    }

                    /// <summary>
                    /// Only keeps polling for the "B_STG" slot, because the boss backdrop does not
                    /// scroll.
                    /// </summary>
                    public override void Update()
                    {
                        //エフェクトロードチェック
                        if( m_manager.m_stage_effect_load_wait )
                        {
                            if( !EffectManager.IsLoaded( "B_STG" ) )
                            {
                                EffectManager.SetEffectData( m_manager.m_bs_effect_setting, "B_STG", false );
                                m_manager.m_stage_effect_enable = true;
                                m_manager.m_stage_effect_load_wait = false;
                            }
                        }
                    }

                    public override void End()
                    {
                    }
                }                

                //ステージブロック幅
                private static   float   NEAR_STAGE_WIDTH = 25.0f;
                //ステージブロック表示数
                private static  int NEAR_STAGE_DISP_NUM = 4;
                //ステージブロック作成の基準位置
                private static  float   NEAR_STAGE_CREATE_Z_OFFSET = -NEAR_STAGE_WIDTH * 1.5f;
                //ステージブロックの作成位置
                private static  float   NEAR_STAGE_NEW_CREATE_DIST = -NEAR_STAGE_WIDTH * 2.5f;

                //表示中の近景ブロックリスト
                private List<GameObject>    m_near_block_list = new List<GameObject>();

                /// <summary>
                /// Set once data setup finishes, and nothing in this class sets it back to false.
                /// IsLoaded reports this value.
                /// </summary>
                private bool                m_loaded = false;
                /// <summary>
                /// Null until createDataInfo runs during data setup. Every color and light property
                /// and all block helpers read through it.
                /// </summary>
                private DataInfo            m_data_info = null;

                //オブジェクト
                private GameObject[]        m_ns_objs = null;
                /// <summary>
                /// Template arrays under the data root. m_fs_objs and m_bs_objs hold one element
                /// and stay null when their section was skipped.
                /// </summary>
                private GameObject[]        m_fs_objs = null;
                private GameObject[]        m_bs_objs = null;
                //ボス戦用カメラアニメーションコントローラ
                private RuntimeAnimatorController   m_bs_camera_runtime_controller = null;

                //データオブジェクト
                //ステージ近景エフェクトセット
                private GameObject          m_ns_effect_obj = null;
                //ボス戦ステージ背景エフェクトセット
                private GameObject          m_bs_effect_obj = null;
                //ステージ近景エフェクトセット
                private EffectSettings      m_ns_effect_setting = null;
                //ボス戦ステージ背景エフェクトセット
                private EffectSettings      m_bs_effect_setting = null;

                //データルートオブジェクト
                private GameObject          m_data_root = null;
                //近景ブロックルート
                private GameObject          m_stage_near_root = null;
                //遠景ブロックルート
                private GameObject          m_stage_far_root = null;
                //エフェクトルート
                private GameObject          m_effect_root = null;
                //近景追従ルートにぶら下げているエフェクトルート
                private GameObject          m_attach_near_root_effect_root = null;

                /// <summary>
                /// Last type passed to StageStart.
                /// </summary>
                private StageType           m_stage_type;
                
                //ステート
                private StateID             m_cur_state_id;
                /// <summary>
                /// Current state object. Awake sets it to WAIT before any setState call, which
                /// setState needs because it calls End on the current object.
                /// </summary>
                private StateObj            m_cur_state_obj;
                private Dictionary<StateID,StateObj>    m_state_obj_dic;

                //移動制御データ
                private float               m_near_stage_acc_speed = 0.0f;
                /// <summary>
                /// Scroll speed in units per frame, kept between 0 and m_near_stage_max_speed by
                /// the normal state's Update. All three values start at 0, so nothing scrolls until
                /// a maximum and a speed or acceleration are set.
                /// </summary>
                private float               m_near_stage_speed = 0.0f;
                private float               m_near_stage_max_speed = 0.0f;

                //エフェクトロード待ち
                private bool                    m_stage_effect_load_wait = false;
                //ステージエフェクト可能
                private bool                    m_stage_effect_enable = false;

                //ステージJSONデータ
                private TextAsset               m_stage_json = null;

                /// <summary>
                /// Added to NearStageSpeed on every normal-state frame, and it may be negative to
                /// slow down.
                /// </summary>
                public float                NearStageAccSpeed
                {
                    get{ return m_near_stage_acc_speed; }
                    set{ m_near_stage_acc_speed = value; }
                }

                /// <summary>
                /// A value set here above the maximum is clamped on the next normal-state Update,
                /// after the acceleration is added.
                /// </summary>
                public float                NearStageSpeed
                {
                    get{ return m_near_stage_speed; }
                    set{ m_near_stage_speed = value; }
                }

                public float                NearStageMaxSpeed
                {
                    get{ return m_near_stage_max_speed; }
                    set{ m_near_stage_max_speed = value; }
                }

                /// <summary>
                /// Valid only after data setup has parsed the JSON; before that m_data_info is null
                /// and the getter throws.
                /// </summary>
                public Color                StageNSMatColor
                {
                    get{ return m_data_info.stage_ns_mat_col; }
                }

                public Color                StageFSMatColor
                {
                    get{ return m_data_info.stage_fs_mat_col; }
                }

                public Color                StageBSMatColor
                {
                    get{ return m_data_info.stage_bs_mat_col; }
                }

                public Color                CharaNSMatColor
                {
                    get{ return m_data_info.chara_ns_mat_col; }
                }

                public Color                CharaBSMatColor
                {
                    get{ return m_data_info.chara_bs_mat_col; }
                }

                /// <summary>
                /// Returns stage_ns_light_pos from the JSON, or Vector3.one when it is absent. The
                /// getters below read the stage_ns_light_vec and stage_bs_ fields the same way.
                /// </summary>
                public Vector3              CharaNSLightPos
                {
                    get{ return m_data_info.stage_ns_light_pos; }
                }

                public Vector3              CharaNSLightVec
                {
                    get{ return m_data_info.stage_ns_light_vec; }
                }

                public Vector3              CharaBSLightPos
                {
                    get{ return m_data_info.stage_bs_light_pos; }
                }

                public Vector3              CharaBSLightVec
                {
                    get{ return m_data_info.stage_bs_light_vec; }
                }

                /// <summary>
                /// True when the JSON gave this color with a non-negative first component. A red
                /// channel of -1 marks the unset sentinel.
                /// </summary>
                public bool                 StageNSMatColorEnable
                {
                    get{ return m_data_info.stage_ns_mat_col.r >= 0.0f ? true : false; }
                }

                public bool                 StageFSMatColorEnable
                {
                    get{ return m_data_info.stage_fs_mat_col.r >= 0.0f ? true : false; }
                }

                public bool                 StageBSMatColorEnable
                {
                    get{ return m_data_info.stage_bs_mat_col.r >= 0.0f ? true : false; }
                }

                public bool                 CharaNSMatColorEnable
                {
                    get{ return m_data_info.chara_ns_mat_col.r >= 0.0f ? true : false; }
                }
                
                public bool                 CharaBSMatColorEnable
                {
                    get{ return m_data_info.chara_bs_mat_col.r >= 0.0f ? true : false; }
                }

                /*
                インスタンス
                */
                //システムスタート時のロード
                static public void LoadStartStageSetting()
                {
                    // Requests the shared setting bundle only when its status is NONE. Repeated
                    // calls while it loads, or after it is done, issue no new request.
                    AssetCacheManager.DLStatus d_stts;

                    //ダウンロードステータス取得
                    d_stts = AssetCacheManager.GetAssetBundleDLStatus( "Stages/BattleStageSetting" );

                    if( d_stts == AssetCacheManager.DLStatus.NONE )
                    {
                        //常駐テキストリソースアセットバンドルロードリクエスト
                        AssetCacheManager.RequestLoad( AssetCacheManager.GroupID.NONE, "Stages/BattleStageSetting", string.Empty, false, true );
                    }
                }

                //設定リソースファイルロードチェック
                static public bool IsStageSettingLoaded()
                {
                    AssetCacheManager.DLStatus d_stts;

                    //ダウンロードステータス取得
                    d_stts = AssetCacheManager.GetAssetBundleDLStatus( "Stages/BattleStageSetting" );

                    // Only DONE counts as loaded; an ERROR status returns false, just like a load
                    // still in progress.
                    if( d_stts == AssetCacheManager.DLStatus.DONE )
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                //ステージJSONを取得する
                static public TextAsset GetStageJson( string quest_id )
                {
                    // Returns null when the setting bundle is not available or holds no TextAsset
                    // with the built name.
                    TextAsset   result = null;

                    AssetBundle setting_ab;

                    //設定アセットバンドル取得
                    setting_ab = AssetCacheManager.GetAssetBundle( "Stages/BattleStageSetting" );

                    if( setting_ab != null )
                    {
                        // The asset name is "S" followed by the quest id, so quest id "12" looks
                        // up "S12".
                        result = setting_ab.Load( "S" + quest_id.ToString(), typeof(TextAsset) ) as TextAsset;
                    }

                    return result;
                }

                public bool IsStageEffectEnable()
                {
                    // True once a stage effect set is registered under "B_STG", either by
                    // StageStart or by a state's deferred retry. StageEnd clears it.
                    return m_stage_effect_enable;
                }

                static public BattleStageManager CreateStageManager( GameObject parent )
                {
                    // AddComponent runs Awake at once on this new active object, so the roots and
                    // the state machine exist before the manager is returned.
                    GameObject      obj = new GameObject( "BattleStageManager" );
                    BattleStageManager      manager = obj.AddComponent<BattleStageManager>();

                    // SetParent keeps the world position, and the lines below then force it to the
                    // origin with zero rotation.
                    obj.transform.SetParent( parent.transform );

                    obj.transform.position = Vector3.zero;
                    obj.transform.eulerAngles = Vector3.zero;

                    return manager;
                }


                /*
                メソッド
                */
                //オブジェクトの生成
                public void StartDataSetup( TextAsset stage_json )
                {
                    // The JSON is only stored here and is parsed on a later Update of the
                    // data-setup state, which reads it through m_stage_json.
                    m_stage_json = stage_json;

                    //バトル開始に必要なデータ生成
                    setState( StateID.DATA_SETUP );
                }

                //ステージ表示開始
                public void StageStart( BattleStageManager.StageType stage_type )
                {
                    // Clears both effect flags, then registers the matching effect set or defers
                    // it, and only then switches state, so the state's Start sees the flags
                    // already set.
                    m_stage_type = stage_type;

                    m_stage_effect_load_wait = false;
                    m_stage_effect_enable = false;

                    if( m_stage_type == StageType.NORMAL )
                    {
                        //ステージ近景エフェクトのロードリクエスト
                        if( m_ns_effect_setting != null )
                        {
                            // When another set already holds "B_STG", registration waits, and the
                            // normal or boss state retries until IsLoaded reports the slot free.
                            if( EffectManager.IsLoaded( "B_STG" ) )
                            {
                                //エフェクトがあるので、あけるまでリクエストできない
                                m_stage_effect_load_wait = true;
                            }
                            else
                            {
                                // Registered at once, so IsStageEffectEnable is already true when
                                // StageStart returns.
                                EffectManager.SetEffectData( m_ns_effect_setting, "B_STG", false );
                                m_stage_effect_enable = true;
                            }
                        }

                        // With no ns effect set, neither flag is set, and the state change still
                        // happens.
                        setState( StateID.STAGE_NORMAL );
                    }
                    else
                    {
                        //ボス戦ステージ背景エフェクトのロードリクエスト
                        if( m_bs_effect_setting != null )
                        {
                            if( EffectManager.IsLoaded( "B_STG" ) )
                            {
                                //エフェクトがあるので、あけるまでリクエストできない
                                m_stage_effect_load_wait = true;
                            }
                            else
                            {
                                EffectManager.SetEffectData( m_bs_effect_setting, "B_STG", false );
                                m_stage_effect_enable = true;
                            }
                        }

                        setState( StateID.STAGE_BOSS );
                    }
                }

                //ステージ表示終了
                public void StageEnd()
                {
                    //ステージ背景エフェクトアンロード
                    if( EffectManager.IsLoaded( "B_STG" ) )
                    {
                        // Releases "B_STG" whatever set holds it. The current state is left as it
                        // is, so IsStageStarted stays true and the normal state keeps scrolling.
                        EffectManager.UnLoadRequest( "B_STG" );
                    }
                    m_stage_effect_enable = false;
                }

                //エフェクトルートを近景ルートにつけちゃう
                public void MoveEffectRootToNearRoot()
                {
                    //とりあえず前のは削除する
                    DestroyNearRootEffectRoot();

                    // The current effect root moves onto the near root, keeping its world
                    // position, so its effects travel with the scroll. A fresh effect_root is then
                    // created, so GetEffectRoot keeps returning a root fixed to the manager. Only
                    // one attached root is tracked, which is why any earlier one is destroyed
                    // first.
                    m_attach_near_root_effect_root = m_effect_root;
                    m_effect_root.transform.SetParent( m_stage_near_root.transform, true );

                    //残すステートだった場合に備えて再度作成する
                    createEffectRoot();
                }

                //近景ルートにぶら下げたエフェクトルートを削除する
                public void DestroyNearRootEffectRoot()
                {
                    // Destroy is deferred to the end of the frame, but the reference is cleared at
                    // once. A root already destroyed, for example when deleteStageBlock cleared
                    // the near root's children, compares equal to null under Unity's equality and
                    // is skipped.
                    if( m_attach_near_root_effect_root != null )
                    {
                        Destroy( m_attach_near_root_effect_root.gameObject );
                        m_attach_near_root_effect_root = null;
                    }
                }

                public bool IsLoaded()
                {
                    return m_loaded;
                }

                /// <summary>
                /// True while in STAGE_NORMAL or STAGE_BOSS; WAIT and DATA_SETUP report false.
                /// </summary>
                public bool IsStageStarted()
                {
                    if( m_cur_state_id == StateID.STAGE_NORMAL || m_cur_state_id == StateID.STAGE_BOSS )
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                //データルート取得
                public GameObject GetDataRoot()
                {
                    // Parent of the inactive templates built during data setup.
                    return m_data_root;
                }

                //近景ルート取得
                public GameObject GetNearRoot()
                {
                    // Scrolling parent of the near blocks. Its z goes negative as the stage
                    // advances, and it is reset to zero whenever the normal or boss state is
                    // entered.
                    return m_stage_near_root;
                }

                //エフェクトルート取得
                public GameObject GetEffectRoot()
                {
                    // Returns a different object after each MoveEffectRootToNearRoot call.
                    return m_effect_root;
                }

                //ボス戦カメラアニメーションコントローラ取得
                public RuntimeAnimatorController GetBossCameraAnimatorRuntimeController()
                {
                    // Null unless data setup found a bs bundle.
                    return m_bs_camera_runtime_controller;
                }

                /// <summary>
                /// Creates the data, near, far and effect roots at the origin under the manager and
                /// builds the state table. It then enters WAIT directly instead of through
                /// setState, because there is no previous state to End.
                /// </summary>
                void Awake()
                {
                    //データルートオブジェクト
                    m_data_root = new GameObject( "data_root" );
                    m_data_root.transform.SetParent( this.transform );
                    m_data_root.transform.position = Vector3.zero;
                    m_data_root.transform.eulerAngles = Vector3.zero;

                    //近景ルートを作成
                    m_stage_near_root = new GameObject( "stage_near_root" );
                    m_stage_near_root.transform.SetParent( this.transform );
                    m_stage_near_root.transform.position = Vector3.zero;
                    m_stage_near_root.transform.eulerAngles = Vector3.zero;

                    //遠景ルートを作成
                    m_stage_far_root = new GameObject( "stage_far_root" );
                    m_stage_far_root.transform.SetParent( this.transform );
                    m_stage_far_root.transform.position = Vector3.zero;
                    m_stage_far_root.transform.eulerAngles = Vector3.zero;

                    //エフェクトルート作成
                    createEffectRoot();
                    

                    //ステートマシン作成
                    m_state_obj_dic = new Dictionary<StateID,StateObj>();
                    m_state_obj_dic.Add( StateID.WAIT, new StateObjWait( this ) );
                    m_state_obj_dic.Add( StateID.DATA_SETUP, new StateObjDataSetUp( this ) );
                    m_state_obj_dic.Add( StateID.STAGE_NORMAL, new StateObjStageNormal( this ) );
                    m_state_obj_dic.Add( StateID.STAGE_BOSS, new StateObjStageBoss( this ) );

                    //待機状態に設定
                    m_cur_state_id = StateID.WAIT;
                    m_cur_state_obj = m_state_obj_dic[ StateID.WAIT ];
                    m_cur_state_obj.Start();
                }
                
                void Update()
                {
                    // While the battle menu is paused no state runs, so data setup, scrolling,
                    // block creation and effect retries all freeze.
                    if( BattleSystemManager.GetInstance().IsMenuPause() ) return;
                    
                    m_cur_state_obj.Update();
                }

                /// <summary>
                /// Destroys the effect-setting objects created during data setup and releases
                /// "B_STG" if any set holds it.
                /// </summary>
                void OnDestroy()
                {
                    //近景エフェクトオブジェクトを削除する
                    if( m_ns_effect_obj != null )
                    {
                        Destroy( m_ns_effect_obj );
                        m_ns_effect_obj = null;
                        m_ns_effect_setting = null;
                    }
                    
                    //ボス戦ステージ背景エフェクトオブジェクトを削除する
                    if( m_bs_effect_obj != null )
                    {
                        Destroy( m_bs_effect_obj );
                        m_bs_effect_obj = null;
                        m_bs_effect_setting = null;
                    }
                    
                    //ステージ背景エフェクトをアンロードしてあげる
                    if( EffectManager.IsLoaded( "B_STG" ) )
                    {
                        EffectManager.UnLoadRequest( "B_STG" );
                    }
                }

                //ステート変更
                private void setState( StateID new_state )
                {
                    // The ID changes before End runs on the old object, so an End method that
                    // reads m_cur_state_id sees the new state. The dictionary indexer throws for
                    // an ID that has no registered object.
                    m_cur_state_id = new_state;
                    m_cur_state_obj.End();
                    m_cur_state_obj = m_state_obj_dic[ m_cur_state_id ];
                    m_cur_state_obj.Start();
                }

                /// <summary>
                /// Builds a new DataInfo and assigns m_data_info only at the end, so an exception
                /// during parsing leaves any earlier data in place.
                /// </summary>
                private void createDataInfo( string json_str )
                {
                    //スペース、タブ、改行、を削除する
                    string jsonstr = json_str.Replace( " ", string.Empty ).Replace( "\t", string.Empty ).Replace( "\r", string.Empty ).Replace( "\n", string.Empty ).Replace( "\u3000", string.Empty );

                    //json 読み込んでデータを作る
                    JSONObject  obj = JSONObject.Parse( jsonstr );

                    // The JSON was stripped of spaces, tabs, CR, LF and U+3000 before parsing. Any
                    // such character inside a block or bundle name is removed as well, so names
                    // must be written without them.
                    DataInfo    data_info = new DataInfo();

                    // Bundle names may be empty or null, and data setup skips loading any that
                    // are.
                    data_info.ns_ab = obj.GetString( "ns_ab" );
                    data_info.fs_ab = obj.GetString( "fs_ab" );
                    data_info.bs_ab = obj.GetString( "bs_ab" );

                    JSONArray   ns_blocks = obj.GetArray( "ns_blocks" );

                    // The order of blocks in the JSON fixes each entry's no. Entry 0 is always the
                    // first near block of a normal stage.
                    data_info.ns_blocks = new DataInfo.BlockInfo[ ns_blocks.Length ];
                    data_info.ns_blocks_dic = new Dictionary<string, DataInfo.BlockInfo>();

                    JSONArray   connection;
                    JSONObject  block;

                    for( int i=0; i<ns_blocks.Length; i++ )
                    {
                        data_info.ns_blocks[i] = new DataInfo.BlockInfo();

                        block = ns_blocks[ i ].Obj;

                        data_info.ns_blocks[i].block = block.GetString( "block" );
                        
                        connection = block.GetArray( "connection" );
                        
                        data_info.ns_blocks[i].connection = new string[ connection.Length ];

                        data_info.ns_blocks[i].no = i;

                        for( int j=0; j<connection.Length; j++ )
                        {
                            data_info.ns_blocks[i].connection[j] = connection[j].Str;
                        }

                        // Dictionary.Add throws on a repeated key, so every ns_blocks entry needs
                        // a distinct block name.
                        data_info.ns_blocks_dic.Add( data_info.ns_blocks[ i ].block, data_info.ns_blocks[ i ] );
                    }

                    //遠景ブロック
                    data_info.fs_block = obj.GetString( "fs_block" );

                    //ボス戦ステージブロック
                    data_info.bs_block = obj.GetString( "bs_block" );

                    JSONArray   color_array = null;
                    //近景背景色
                    if( obj.ContainsKey( "stage_ns_mat_col" ) )
                    {
                        color_array = obj.GetArray( "stage_ns_mat_col" );
                    }
                    
                    // Same rule as jsonToColor, written inline. For example, [255, 128, 0, 255]
                    // becomes (1, 0.502, 0, 1), while [-1, 0, 0, 0] or a missing key gives the all
                    // -1 sentinel.
                    if( color_array != null && color_array[0].Number >= 0.0d )
                    {
                        data_info.stage_ns_mat_col = new Color( (float)color_array[0].Number / 255.0f, (float)color_array[1].Number / 255.0f, (float)color_array[2].Number / 255.0f, (float)color_array[3].Number / 255.0f );
                    }
                    else
                    {
                        data_info.stage_ns_mat_col = new Color( -1.0f, -1.0f, -1.0f, -1.0f );
                    }
                    
                    color_array = null;
                    //遠景背景色
                    if( obj.ContainsKey( "stage_fs_mat_col" ) )
                    {
                        color_array = obj.GetArray( "stage_fs_mat_col" );
                    }
                    // The remaining colors go through jsonToColor, which receives null when the
                    // key is absent.
                    data_info.stage_fs_mat_col = jsonToColor( color_array );

                    color_array = null;
                    //ボス戦ステージ背景色
                    if( obj.ContainsKey( "stage_bs_mat_col" ) )
                    {
                        color_array = obj.GetArray( "stage_bs_mat_col" );
                    }
                    data_info.stage_bs_mat_col = jsonToColor( color_array );

                    color_array = null;
                    //近景キャラ背景色
                    if( obj.ContainsKey( "chara_ns_mat_col" ) )
                    {
                        color_array = obj.GetArray( "chara_ns_mat_col" );
                    }
                    data_info.chara_ns_mat_col = jsonToColor( color_array );

                    color_array = null;
                    //ボス戦キャラ背景色
                    if( obj.ContainsKey( "chara_bs_mat_col" ) )
                    {
                        color_array = obj.GetArray( "chara_bs_mat_col" );
                    }
                    data_info.chara_bs_mat_col = jsonToColor( color_array );

                    // Light keys are read as three numbers. An absent key gives Vector3.one for
                    // positions and (-1, -1, -1) for directions.
                    JSONArray   vector_array = null;
                    if( obj.ContainsKey( "stage_ns_light_pos" ) )
                    {
                        vector_array = obj.GetArray( "stage_ns_light_pos" );
                        data_info.stage_ns_light_pos = jsonToVector3( vector_array );
                    }
                    else
                    {
                        data_info.stage_ns_light_pos = Vector3.one;
                    }

                    vector_array = null;
                    if( obj.ContainsKey( "stage_ns_light_vec" ) )
                    {
                        vector_array = obj.GetArray( "stage_ns_light_vec" );
                        data_info.stage_ns_light_vec = jsonToVector3( vector_array );
                    }
                    else
                    {
                        data_info.stage_ns_light_vec = -Vector3.one;
                    }

                    vector_array = null;
                    if( obj.ContainsKey( "stage_bs_light_pos" ) )
                    {
                        vector_array = obj.GetArray( "stage_bs_light_pos" );
                        data_info.stage_bs_light_pos = jsonToVector3( vector_array );
                    }
                    else
                    {
                        data_info.stage_bs_light_pos = Vector3.one;
                    }

                    vector_array = null;
                    if( obj.ContainsKey( "stage_bs_light_vec" ) )
                    {
                        vector_array = obj.GetArray( "stage_bs_light_vec" );
                        data_info.stage_bs_light_vec = jsonToVector3( vector_array );
                    }
                    else
                    {
                        data_info.stage_bs_light_vec = -Vector3.one;
                    }

                    m_data_info = data_info;
                }

                /// <summary>
                /// Turns a four-element array of 0 to 255 values into a Color by dividing each by
                /// 255. A null array or a negative first value gives (-1, -1, -1, -1). Only the
                /// first element is tested, so negative values in later positions come through as
                /// negative components.
                /// </summary>
                private Color jsonToColor( JSONArray array )
                {
                    Color   result;

                    if( array != null && array[0].Number >= 0.0d )
                    {
                        result = new Color( (float)array[0].Number / 255.0f, (float)array[1].Number / 255.0f, (float)array[2].Number / 255.0f, (float)array[3].Number / 255.0f );
                    }
                    else
                    {
                        result = new Color( -1.0f, -1.0f, -1.0f, -1.0f );
                    }

                    return result;
                }

                /// <summary>
                /// Reads the first three numbers without scaling; a null array gives Vector3.zero.
                /// </summary>
                private Vector3 jsonToVector3( JSONArray array )
                {
                    Vector3 result;

                    if( array != null )
                    {
                        result = new Vector3( (float)array[0].Number, (float)array[1].Number, (float)array[2].Number );
                    }
                    else
                    {
                        result = Vector3.zero;
                    }

                    return result;
                }

                //近景ブロックの数を取得
                private int getNearBleckNum()
                {
                    // Number of ns_blocks entries.
                    return m_data_info.ns_blocks.Length;
                }
                
                //近景ブロック名取得
                private string getNearBlockName( int block_no )
                {
                    // An index at or past the end logs a warning and falls back to entry 0 instead
                    // of throwing.
                    if( block_no >= m_data_info.ns_blocks.Length )
                    {
                        DebugLog.System( "BattleSystemManager::getNearBlockName() block_no warning", DebugLog.Level.WARNING );
                        block_no = 0;
                    }

                    return m_data_info.ns_blocks[ block_no ].block;
                }
                
                //近景ブロックナンバー取得
                private int getNearBlockNo( string block_name )
                {
                    // Maps a block name, such as a placed block's name after "(Clone)" is removed,
                    // to its ns_blocks index. An unknown name logs a warning and returns 0, which
                    // restarts the chain from the first entry.
                    if( m_data_info.ns_blocks_dic.ContainsKey( block_name ) )
                    {
                        return m_data_info.ns_blocks_dic[ block_name ].no;
                    }
                    else
                    {
                        DebugLog.System( "BattleSystemManager::getNearBlockNo() no block_name", DebugLog.Level.WARNING );
                        return 0;
                    }
                }
                
                //近景ブロックの次のブロック数取得
                private int getNearBlockNextBlockNum( int block_no )
                {
                    // An index past the end falls back to entry 0 with a warning. The result is
                    // how many successors that entry lists.
                    if( block_no >= m_data_info.ns_blocks.Length )
                    {
                        DebugLog.System( "BattleSystemManager::getNearBlockNextBlockNum() block_no warning", DebugLog.Level.WARNING );
                        block_no = 0;
                    }

                    return m_data_info.ns_blocks[ block_no ].connection.Length;
                }

                //近景ブロックのランダム次ブロックナンバー取得
                private int getNearBlockNextRandomBlockNo( int block_no )
                {
                    // Random.Range with int arguments excludes the upper bound, so three
                    // connections give 0, 1 or 2.
                    return UnityEngine.Random.Range( 0, getNearBlockNextBlockNum( block_no ) );
                }

                //近景ブロックのランダム次ブロック名取得
                private string getNearBlockNextRandomBlockName( int block_no )
                {
                    // Uses block_no directly as an index, while the count comes from
                    // getNearBlockNextBlockNum. createNearBlock passes values from getNearBlockNo,
                    // which are in range whenever ns_blocks is non-empty.
                    return m_data_info.ns_blocks[ block_no ].connection[ UnityEngine.Random.Range( 0, getNearBlockNextBlockNum( block_no ) ) ];
                }

                //次に表示するブロック名を取得
                private string getNearBlockNextBlockName( int block_no, int next_no )
                {
                    // Fixed-choice counterpart of the random lookup. Each index that reaches past
                    // its array is reset to 0 with a warning.
                    if( block_no >= m_data_info.ns_blocks.Length )
                    {
                        DebugLog.System( "BattleSystemManager::getNearBlockNextBlockName() block_no warning", DebugLog.Level.WARNING );
                        block_no = 0;
                    }

                    if( next_no >= m_data_info.ns_blocks[ block_no ].connection.Length )
                    {
                        DebugLog.System( "BattleSystemManager::getNearBlockNextBlockName() next_no warning", DebugLog.Level.WARNING );
                        next_no = 0;
                    }

                    return m_data_info.ns_blocks[ block_no ].connection[ next_no ];
                }

                //次の近景ブロックを作成
                private GameObject createNearBlock()
                {
                    // Appends one near block one width past the current last block and picks its
                    // template at random from the last block's connections. It then drops the
                    // oldest block once more than four exist.
                    float   create_pos;

                    string  block_name;

                    if( m_near_block_list.Count > 0 )
                    {
                        GameObject   last_block = m_near_block_list[ m_near_block_list.Count - 1 ];

                        // For example, a last block at 12.5 gives a new block at 37.5.
                        create_pos = last_block.transform.localPosition.z + NEAR_STAGE_WIDTH;

                        // The last block's name, cleared of "(Clone)" when it was created, is how
                        // its ns_blocks entry is found again.
                        block_name = getNearBlockNextRandomBlockName( getNearBlockNo( last_block.name ) );
                    }
                    else
                    {
                        // The first block starts 1.5 widths back, at -37.5. That constant is
                        // computed from NEAR_STAGE_WIDTH, which works because static initializers
                        // run in textual order and NEAR_STAGE_WIDTH is declared first.
                        create_pos = NEAR_STAGE_CREATE_Z_OFFSET;
                        
                        // A fresh chain always begins with ns_blocks entry 0.
                        block_name = getNearBlockName( 0 );
                    }

                    // Transform.Find searches the data root's children by name, so a block name
                    // with no matching template makes Find return null and the .gameObject access
                    // throw.
                    GameObject original = m_data_root.transform.Find( block_name ).gameObject;

                    GameObject new_block = (GameObject)GameObject.Instantiate( original );

                    new_block.name = new_block.name.Replace( "(Clone)", string.Empty );

                    // Assigning parent keeps the world position, which is why localPosition is set
                    // afterwards.
                    new_block.transform.parent = m_stage_near_root.transform;

                    new_block.transform.localPosition = new Vector3( 0, 0, create_pos );
                    // Needed because the template is inactive, so its clone starts inactive too.
                    new_block.SetActive( true );

                    m_near_block_list.Add( new_block );

                    //表示数を超えていたら古いやつを消す
                    if( m_near_block_list.Count > NEAR_STAGE_DISP_NUM )
                    {
                        // Removing from the front keeps the list ordered oldest to newest, which
                        // getNearBlockFirst and the normal state's creation check rely on.
                        GameObject   delete_block = m_near_block_list[ 0 ];

                        m_near_block_list.RemoveAt( 0 );

                        // Destroy is deferred to the end of the frame, but the list already no
                        // longer refers to the block.
                        Destroy( delete_block );
                    }

                    return new_block;
                }

                //遠景オブジェクトを作成する
                private GameObject createFarBlock()
                {
                    // Returns null with an info log when no fs_block is named; otherwise it clones
                    // the far template at the far root's origin.
                    if( m_data_info.fs_block == null || m_data_info.fs_block.Length <= 0 )
                    {
                        DebugLog.System( "BattleStagemanager::createFarBlock no fs_block", DebugLog.Level.INFO );
                        return null;
                    }
                    
                    GameObject original = m_data_root.transform.Find( m_data_info.fs_block ).gameObject;

                    GameObject new_block = (GameObject)GameObject.Instantiate( original );
                    
                    new_block.name = new_block.name.Replace( "(Clone)", string.Empty );
                    
                    new_block.transform.parent = m_stage_far_root.transform;
                    
                    new_block.transform.localPosition = Vector3.zero;
                    new_block.SetActive( true );

                    return new_block;
                }

                //ボスブロックを作成する
                private GameObject createBossBlock()
                {
                    // The boss block clone goes under the far root, the same root the far block
                    // uses. An empty bs_block logs and returns null.
                    if( m_data_info.bs_block == null || m_data_info.bs_block.Length <= 0 )
                    {
                        DebugLog.System( "BattleStagemanager::createBossBlock no bs_block", DebugLog.Level.INFO );
                        return null;
                    }

                    GameObject original = m_data_root.transform.Find( m_data_info.bs_block ).gameObject;
                    
                    GameObject new_block = (GameObject)GameObject.Instantiate( original );
                    
                    new_block.name = new_block.name.Replace( "(Clone)", string.Empty );
                    
                    new_block.transform.parent = m_stage_far_root.transform;
                    
                    new_block.transform.localPosition = Vector3.zero;
                    new_block.SetActive( true );

                    return new_block;
                }

                //全ステージブロックを削除する
                private void deleteStageBlock()
                {
                    // Removes every child of the near and far roots, not just the tracked blocks,
                    // so an effect root attached by MoveEffectRootToNearRoot is destroyed as well.
                    GameObject  destroy;
                    
                    //近景ブロック
                    for( int i=m_stage_near_root.transform.childCount-1; i>=0; i-- )
                    {
                        destroy = m_stage_near_root.transform.GetChild( i ).gameObject;
                        
                        Destroy( destroy );
                    }

                    //遠景ブロック
                    for( int i=m_stage_far_root.transform.childCount-1; i>=0; i-- )
                    {
                        destroy = m_stage_far_root.transform.GetChild( i ).gameObject;
                        
                        Destroy( destroy );
                    }
                    
                    // The list is cleared at once, so a createNearBlock in the same frame starts
                    // again at -37.5 from entry 0, even though the old blocks exist until the
                    // frame ends.
                    m_near_block_list.Clear();
                }

                //近景ブロック最後尾要素取得
                private GameObject getNearBlockLast()
                {
                    // Newest block, or null when none is placed.
                    if( m_near_block_list.Count > 0 )
                    {
                        return m_near_block_list[ m_near_block_list.Count - 1 ];
                    }
                    
                    return null;
                }

                //近景ブロック先頭要素取得
                private GameObject getNearBlockFirst()
                {
                    // Oldest block, or null when the list is empty; the normal state's Update
                    // skips the creation check in that case.
                    if( m_near_block_list.Count > 0 )
                    {
                        return m_near_block_list[ 0 ];
                    }
                    
                    return null;
                }

                //エフェクトルート作成
                private void createEffectRoot()
                {
                    // Each call creates a new effect_root at the origin under the manager and
                    // replaces m_effect_root. The previous object stays reachable only if the
                    // caller kept it, as MoveEffectRootToNearRoot does.
                    m_effect_root = new GameObject( "effect_root" );
                    m_effect_root.transform.SetParent( this.transform );
                    m_effect_root.transform.position = Vector3.zero;
                    m_effect_root.transform.eulerAngles = Vector3.zero;
                }
            }
        }
    }
}
