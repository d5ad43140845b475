/*
 * Runs the debug option boot screen. Awake shows a cover, and while the cover is active Update
 * counts elapsed time and shrinks the progress bar from full to empty over ReceptionTime. When the
 * bar empties it loads the Splash scene. OnFirstTap stops that countdown by hiding the cover,
 * destroys the scene's EventSystem object and spawns the resident-check prefab; the other handlers
 * load a scene or block input.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Diagnostics;

using Dalmeria.Arrow.Utility.Miscellaneous;


namespace Dalmeria.Arrow.DebugOptionScene
{
    /// <summary>
    /// @Brief:DebugOptionSceneのUI状態を管理するクラス
    /// </summary>
    public class DebugOptionSceneManager : MonoBehaviour
    {
        #region Member Parameter

        /// <summary>@Brief:プログレスバーが減っていく速さ:3秒</summary>
        [SerializeField]
        private float m_reception_time = 3.0f;
        
        /// <summary>@Brief:タッチ受付時間計測用の時間</summary>
        [SerializeField]
        private float m_progress_time = 0.0f;
        
        /// <summary>@Brief:オプション</summary>
        [SerializeField]
        private RectTransform m_option;
        
        /// <summary>@Brief:カバー</summary>
        [SerializeField]
        private RectTransform m_cover;
        
        /// <summary>@Brief:プログレスバー</summary>
        [SerializeField]
        private RectTransform m_progress_bar;

        /// <summary>@Brief:常駐チェックシーン用Prefab</summary>
        [SerializeField]
        private GameObject m_check_regident_prefab;

        /// <summary>@Brief:EventSystem</summary>
        [SerializeField]
        private EventSystem m_event_system;

        /// <summary>@Brief:CanvasGroup</summary>
        [SerializeField]
        private CanvasGroup m_canvas_group;

        #endregion // Member Parameter

        #region Pram Func

        /// <summary>@Brief:タッチ受付時間</summary>
        public float ReceptionTime
        {
            get
            {
                return this.m_reception_time;
            }
            set
            {
                this.m_reception_time = value;
            }
        }

        /// <summary>@Brief:タッチ受付時間計測用の時間</summary>
        public float ProgressTime
        {
            get
            {
                // Elapsed countdown time; a nonzero value serialized in the Inspector starts the
                // bar partly drained.
                return this.m_progress_time;
            }
            set
            {
                this.m_progress_time = value;
            }
        }

        /// <summary>@Brief:オプション</summary>
        public RectTransform Option
        {
            get
            {
                return this.m_option;
            }
            set
            {
                this.m_option = value;
            }
        }

        /// <summary>@Brief:カバー</summary>
        public RectTransform Cover
        {
            get
            {
                return this.m_cover;
            }
            set
            {
                this.m_cover = value;
            }
        }

        /// <summary>@Brief:プログレスバー</summary>
        public RectTransform ProgressBar
        {
            get
            {
                return this.m_progress_bar;
            }
            set
            {
                this.m_progress_bar = value;
            }
        }

        /// <summary>@Brief:常駐チェックシーン用Prefab</summary>
        public GameObject CheckRegidentPrefab
        {
            get
            {
                return this.m_check_regident_prefab;
            }
            set
            {
                this.m_check_regident_prefab = value;
            }
        }

        /// <summary>@Brief:EventSystem</summary>
        public EventSystem EventSystem
        {
            get
            {
                return this.m_event_system;
            }
            set
            {
                this.m_event_system = value;
            }
        }
        #endregion // Pram Func

        #region Member Function

        /// <summary>@Brief:起動通知</summary>
        public void Awake()
        {
            // The cover's active state gates the countdown in Update, so turning it on here starts
            // the countdown with the scene.
            Cover.gameObject.SetActive(true);
        }

        /// <summary>@Brief:初期化処理</summary>
        public void Start()
        {
            
        }

        /// <summary>@Brief:通知:初回タッチ処理 膜削除開始</summary>
        public void OnFirstTap()
        {
            // Hiding the cover stops the countdown, so the automatic load of Splash no longer
            // happens.
            Cover.gameObject.SetActive(false);
            // Destroys the whole GameObject that holds the EventSystem, not just the component.
            Destroy(this.EventSystem.gameObject);
            Instantiate(this.CheckRegidentPrefab);
        }

        /// <summary>@Brief:通知:スプラッシュシーン開始</summary>
        public void OnStartSplash()
        {
            Application.LoadLevel("Splash");
        }
        
        /// <summary>@Brief:通知:タイトルシーン開始</summary>
        public void OnStartTitle()
        {
            Application.LoadLevel("Title");
        }

        /// <summary>@Brief:通知:ホームシーン開始</summary>
        public void OnStartHome()
        {
            // Only blocks input on the canvas group; no scene is loaded here.
            m_canvas_group.interactable = false;
        }

        /// <summary>@Brief:更新処理</summary>
        public void Update()
        {
            // タッチ受付条件を満たしているか
            if (Cover.gameObject.activeSelf)
            {
                // 受付時間を経過
                ProgressTime += Time.deltaTime;

                // Progress Barの表示スケールを0.0～1.0の値で線形スケールさせる
                float progress_bar_scale = ( 1.0f - Mathf.Clamp01( ProgressTime / ReceptionTime ) );

                // Progress Bar用のスケールを更新する
                this.m_progress_bar.localScale = new Vector3(progress_bar_scale, 1.0f, 1.0f);

                // Clamp01 returns exactly 1 once ProgressTime reaches ReceptionTime, so the scale
                // becomes exactly 0 and this equality holds; with ReceptionTime 3 and 1.5 s
                // elapsed, the bar is at 0.5. A ReceptionTime of 0 makes the ratio infinite after
                // the first nonzero frame, which clamps to 1 and loads Splash at once.
                if (progress_bar_scale == 0.0f)
                {
                    Application.LoadLevel("Splash");
                }
            }
        }

        [System.Diagnostics.Conditional("UNITY_DEBUG")]
        public static void ForceBootOfHome(MonoBehaviour mb, string scene_name = null)
        {
        }

        #endregion // Member Function
    }
}
