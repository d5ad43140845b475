/*
 * Drives the startup download screen as a chain of procedures: each is an iterator handed to
 * SetProcedure, and each moves on by scheduling the next one, either at its own end or from a
 * callback. The order is: start the title music, ask the server for master-data versions and fetch
 * any newer than the local maximum, load the asset file list, download missing assets, load assets
 * into memory, then close the progress bar and route to the first tutorial battle, the second
 * tutorial battle or the home scene. A failed master-data sync still continues to the asset steps,
 * while an asset error stops polling. m_progress_bar is created in the sync step and shared by
 * every later step until its close finishes.
 */
using Boomlagoon.JSON;
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Menu.Title;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Effect;
using Dalmeria.Arrow.Utility.Linq.ForEach;
using Dalmeria.Arrow.Utility.Lib.JSON;
using Dalmeria.Arrow.Utility.Network;
using Dalmeria.Arrow.Utility.Residence;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Dalmeria.Arrow.Utility.Miscellaneous;
namespace Dalmeria.Arrow.Menu.ResourceDownload
{

    /// <summary>
    /// RequireComponent makes Unity add the listener whenever this component is added, so the
    /// GetComponent call in Awake always finds one.
    /// </summary>
    [RequireComponent( typeof( SceneChangeEventListener ) )]
    public class MenuResourceDownloadManager : Common.ProceduralMonoBehaviour
    {

        /// <summary>
        /// Created in procSyncMasterDataListup and set back to null once its closing sequence
        /// reports finished; it is hidden from the Inspector because it is only assigned at run
        /// time.
        /// </summary>
        [HideInInspector, SerializeField]
        private MenuResourceDownloadProgressBar m_progress_bar = null;

        /// <summary>
        /// Filled only in procTouchScreen, which runs when the first tutorial battle is not yet
        /// complete.
        /// </summary>
        [HideInInspector, SerializeField]
        private MenuResourceDownloadTouchScreen m_touch_screen = null;

        /// <summary>
        /// Optional; finishedDownloadData calls Apply on it only when it is assigned.
        /// </summary>
        [SerializeField]
        private MenuTitleRomVersion m_rom_version = null;

        /// <summary>
        /// Optional tips panel, destroyed when the touch screen appears.
        /// </summary>
        [SerializeField]
        private MenuResourceDownloadTips m_tips = null;

        public override void Awake()
        {
            base.Awake();

            // 自身がシーンにいることを保証している
            SceneChangeEventListener listener = GetComponent<SceneChangeEventListener>();
            // Registers the fade-out of the title music so it runs before any requested scene
            // change.
            listener.OnSceneChangeRequest.AddListener( SceneChangeRequest );
        }

        public void Start()
        {
            SetProcedure( procInit() );
        }

        /// <summary>
        /// Restarts the whole chain from procInit when a cached scene is resumed, so master data
        /// and assets are checked again.
        /// </summary>
        public void OnResumeCacheScene()
        {
            SetProcedure( procInit() );
        }

        public void SceneChangeRequest( string next_scene_name )
        {
            // Stops the title BGM with a 2.5 argument and releases its clip, pairing with the load
            // in procInit.
            AudioManager.StopBGM( 2.5f );
            AudioManager.ClearClipBGM( "BGM_TITLE" );
        }

        private bool MinimumDownload
        {
            // True until tutorial BEGINNERS_BATTLE2_D is complete; while true, both asset steps
            // add MINIMUM_CACHE to their setup flags.
            get { return ( TutorialManager.IsComplete( TutorialManager.Id.BEGINNERS_BATTLE2_D ) == false ); }
        }


        // --------------------------------------------------


        private System.Collections.Generic.IEnumerator<object> procInit()
        {
            // The clip loaded here is released again in SceneChangeRequest.
            AudioManager.LoadClipBGM( "BGM_TITLE" );
            AudioManager.PlayBGM( "BGM_TITLE", 0 );

            // Waits one frame before starting the network step.
            yield return null;

            SetProcedure( procSyncMasterDataListup() );
        }


        // --------------------------------------------------


        private System.Collections.Generic.IEnumerator<object> procSyncMasterDataListup()
        {
            // The bar is parented to this object's RectTransform and is reused by every later step
            // for its progress text.
            m_progress_bar = MenuResourceDownloadProgressBar.Instantiate(
                new MenuResourceDownloadProgressBar.Arg()
                    .SetParent( GetComponent<RectTransform>() )
                    );
            m_progress_bar.SetInfoText( LocalizeTable.GetText( "TITLE_UPDATING" ), 0.0f );

            // Results arrive through the listeners below; this iterator ends at once, and the next
            // procedure is set from whichever callback fires.
            HTTPConnection http = HTTPConnection.Run( "parameter/version", null, null );
            HTTPUtility.IgnoreErrorOfOldDataAndOldResource( http );
            http.OnSuccess.AddListener(
                delegate ( HTTPConnection x )
                {
                    JSONObject obj = x.ResponceJson;

                    int threshold_version = GameConstParameter.GetInstance().MaxVersion;
                    string[] targets = null;
                    // Keeps the names of entries whose version is above the local maximum; e.g.
                    // with MaxVersion 5 and entries a:4, b:6, c:7 the targets are ["b", "c"], and
                    // with none newer the sync counts as finished at once.
                    targets
                        = obj
                        .GetArray( "version" )
                        .Select( y => y.Obj )
                        .Where( y => threshold_version < y.GetInt( "version" ) )
                        .Select( y => y.GetString( "name" ) )
                        .ToArray();

                    if ( 0 < targets.Length )
                    {
                        SetProcedure( procSyncMasterDataUpdate( targets ) );
                    }
                    else
                    {
                        successSyncMasterData();
                    }
                }
                );

            http.OnError.AddListener(
                delegate ( HTTPConnection x )
                {
                    // An error takes the same path as success, so the asset steps still run.
                    this.errorSyncMasterData();
                }
                );

            yield break;
        }

        private System.Collections.Generic.IEnumerator<object> procSyncMasterDataUpdate( string[] targets )
        {
            // Waits for any update already in progress before asking for more data.
            while ( GameConstParameter.GetInstance().IsUpdating == true )
            {
                yield return null;
            }

            JSONArray targets_json = new JSONArray();
            targets.ForEach(
                x =>
                {
                    targets_json.Add( x );
                }
                );
            JSONObject send = new JSONObject();
            send.Add( "targets", targets_json );

            // Sends {"targets": [names]}; each buffered JSON object in the response is passed to
            // GameParameter.UpdateMasterData as it arrives.
            HTTPConnection http = HTTPConnection.Run( "parameter/get", send );
            HTTPUtility.IgnoreErrorOfOldDataAndOldResource( http );
            http.OnJSONBufferedObjectCallback
                = delegate ( JSONBufferedObject json_buffered_object )
                {
                    GameParameter.GetInstance().UpdateMasterData( json_buffered_object );
                }
                ;

            while ( http.IsComplete == false )
            {
                yield return null;
            }

            // On error the procedure jumps to the shared finish, so the asset steps still run.
            if ( http.IsError == true )
            {
                this.errorSyncMasterData();
                yield break;
            }

            // Waits until GameConstParameter no longer reports an update before declaring success.
            while ( GameConstParameter.GetInstance().IsUpdating == true )
            {
                yield return null;
            }

            this.successSyncMasterData();

            yield break;
        }

        /// <summary>
        /// Success and error both end in finishedSyncMasterData, which moves on to the asset file
        /// list.
        /// </summary>
        private void successSyncMasterData()
        {
            this.finishedSyncMasterData();
        }

        private void errorSyncMasterData()
        {
            this.finishedSyncMasterData();
        }

        private void finishedSyncMasterData()
        {
            SetProcedure( procDownloadList() );
        }


        // --------------------------------------------------


        private System.Collections.Generic.IEnumerator<object> procDownloadList()
        {
            yield return null;

            // The chain continues in the completion callback of LoadFileInfoJson, not when this
            // iterator ends.
            AssetCacheManager.LoadFileInfoJson(
                delegate ()
                {
                    SetProcedure( procDownloadData() );
                }
                );
        }

        private System.Collections.Generic.IEnumerator<object> procDownloadData()
        {
            AssetCacheManager.SetupCacheFlag setup_flags = AssetCacheManager.SetupCacheFlag.NONE;
            if ( MinimumDownload == true )
            {
                setup_flags |= AssetCacheManager.SetupCacheFlag.MINIMUM_CACHE;
            }

            // The returned list holds what needs downloading; an empty list skips straight to the
            // loading step after one frame.
            var dl_list = AssetCacheManager.SetupCacheAll( setup_flags );
            if ( dl_list.Count == 0 )
            {
                yield return null;

                SetProcedure( procSetupData() );
            }
            else
            {
                while ( true )
                {
                    var cache = AssetCacheManager.GetSetupCacheAllProgress();
                    // On error polling stops here and no next procedure is set.
                    if ( cache.Error == true )
                    {
                        yield break;
                    }
                    // The fourth argument becomes the bar's scale; it is CountProgress times
                    // TotalCount minus DownloadCount, e.g. 0.5, 10 and 4 give 1.0.
                    m_progress_bar.SetDownloadCountProgress( "TITLE_DOWNLOADING", cache.TotalCount, cache.DownloadCount, cache.CountProgress * cache.TotalCount - cache.DownloadCount );

                    if ( cache.Ready == true )
                    {
                        SetProcedure( procSetupData() );
                        break;
                    }

                    yield return null;
                }
            }
        }

        private System.Collections.Generic.IEnumerator<object> procSetupData()
        {
            // Clears the caches, then sets them up again with ON_MEMORY added to the same flags
            // the download step used.
            AssetCacheManager.ClearCacheAll();

            {
                AssetCacheManager.SetupCacheFlag setup_flags = AssetCacheManager.SetupCacheFlag.NONE;
                if ( MinimumDownload == true )
                {
                    setup_flags |= AssetCacheManager.SetupCacheFlag.MINIMUM_CACHE;
                }
                setup_flags |= AssetCacheManager.SetupCacheFlag.ON_MEMORY;
                AssetCacheManager.SetupCacheAll( setup_flags );
            }

            while ( true )
            {
                var cache = AssetCacheManager.GetSetupCacheAllProgress();
                if ( cache.Error == true )
                {
                    yield break;
                }

                // Here CountProgress is passed to the bar directly.
                m_progress_bar.SetDownloadCountProgress( "TITLE_LOADING", cache.TotalCount, cache.DownloadCount, cache.CountProgress );

                if ( cache.Ready == true )
                {
                    // Even once loading is ready, waits for any running parameter update before
                    // finishing.
                    while ( GameConstParameter.GetInstance().IsUpdating == true )
                    {
                        yield return null;
                    }

                    this.finishedDownloadData();
                    break;
                }

                yield return null;
            }
        }

        private void finishedDownloadData()
        {
            // Runs once all assets are loaded: readies effects, refreshes localized assets and
            // applies the optional version label.
            EffectManager.Ready();
            LocalizeTable.RefleshAssets();

            if ( m_rom_version != null )
            {
                m_rom_version.Apply();
            }

            // The listener must be added before DestructionRequest, because OnFinished fires from
            // the bar's OnDestroy after its close completes; it then picks the touch screen for
            // players who have not finished BEGINNERS_BATTLE1_A and procNext for the rest.
            m_progress_bar.OnFinished.AddListener(
                delegate ()
                {
                    if ( TutorialManager.IsComplete( TutorialManager.Id.BEGINNERS_BATTLE1_A ) == true )
                    {
                        SetProcedure( procNext() );
                    }
                    else
                    {
                        SetProcedure( procTouchScreen() );
                    }
                    m_progress_bar = null;
                }
                );
            m_progress_bar.DestructionRequest();
        }


        // --------------------------------------------------


        private System.Collections.Generic.IEnumerator<object> procTouchScreen()
        {
            // The tips are removed so that only the touch screen shows.
            if ( m_tips != null )
            {
                GameObject.Destroy( m_tips.gameObject );
            }

            {
                var arg = new MenuResourceDownloadTouchScreen.Arg();
                arg.SetParent( GetComponent<RectTransform>() );

                m_touch_screen = MenuResourceDownloadTouchScreen.Instantiate( arg );
                m_touch_screen.OnTouchScreenButton.AddListener(
                    delegate ()
                    {
                        // Disables the screen's canvas group so that further taps are ignored
                        // while the scene moves on.
                        m_touch_screen.Interactive = false;
                        SetProcedure( procNext() );
                    }
                    );
            }

            yield break;
        }

        private System.Collections.Generic.IEnumerator<object> procNext()
        {
            // Routes by tutorial progress: first the tutorial battle scene, then the second
            // tutorial battle with id 100101, then Home with OpenHomeWindow set.
            if ( TutorialManager.IsComplete( TutorialManager.Id.BEGINNERS_BATTLE1_A ) == false )
            {
                SceneManager.ChangeScene( "BattleFirstTutorial" );
            }
            else
            if ( TutorialManager.IsComplete( TutorialManager.Id.BEGINNERS_BATTLE2_D ) == false )
            {
                TutorialUtility.GotoBattle(100101);
            }
            else
            {
                var game_parameter = GameParameter.GetInstance();
                // GameParameter may be null here, so the home window is only set when it exists.
                if ( game_parameter != null )
                {
                    game_parameter.OpenHomeWindow = "!FirstVisitToHome";
                }

                SceneManager.ChangeScene( "Home" );
            }

            yield break;
        }


        // --------------------------------------------------


        private void LogicalError()
        {
            SceneManager.ChangeScene( "Title" );
        }


        // --------------------------------------------------

    }

}
