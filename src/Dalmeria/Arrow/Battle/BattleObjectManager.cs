/*
 * Singleton component that owns the list of registered BattleObjects, per-frame timing values and
 * a staged pause level that battle objects poll. CreateManager adds the component, whose Awake
 * sets the static instance, and DestroyManager removes it. The static getters and PauseRequest
 * read s_instance directly, so they need the manager to exist, while the IsPause overloads and
 * Attach/Detach return early without one.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Battle
{
    public class BattleObjectManager : MonoBehaviour
    {
        public enum UpdateType
        {
            UPDATE = 0,
            LATE_UPDATE,
            NUM,
        }

        /// <summary>
        /// Objects start at this level, and a pause affects an object only when the level exceeds
        /// its PauseLevel; any request at 256 or lower leaves default objects running.
        /// </summary>
        public const int DEFAULT_PAUSE_LEVEL = 256;

        private const string ROOT_OBJ_NAME = "GCObjecyManagerRoot";

        static private BattleObjectManager s_instance = null;

        /// <summary>
        /// True only when CreateManager made the host GameObject itself; this tells DestroyManager
        /// to destroy that whole GameObject instead of only this component.
        /// </summary>
        private bool m_create_parent_obj = false;
        /// <summary>
        /// Pause stages: PauseRequest writes the request, LateUpdate copies it into
        /// m_pre_pause_level (read by objects' Update), and Update copies that into m_pause_level
        /// (read by objects' LateUpdate).
        /// </summary>
        private int m_pause_request_level = 0;
        private int m_pause_level=0;
        private int m_pre_pause_level = 0;
        private GameObject m_root;
        private LinkedList<BattleObject> m_gc_object_list;

        public static float CourseTime
        {
            get
            {
                return s_instance.m_course_time;
            }
        }

        public static float DeltaTime
        {
            get { return s_instance.m_delta_time; }
        }

        // 1フレーム60Fで割ったとき一フレーム辺りの時間
        public static float DeltaFramePer
        {
            get { return s_instance.m_delta_frame_per; }
        }

        public static int PrePauseLevel {
            get{ return s_instance.m_pre_pause_level; }
        }

        // ポーズしているレベルのゲッター
        public static int PauseLevel
        {
            get { return s_instance.m_pause_level; }
        }


        //--------------------------------------
        // Static Member Function
        //-------------------------------------- 
        static public void CreateManager( GameObject parent )
        {
            //まだ作っていない場合次の処理を行う
            if (s_instance == null)
            {
                bool create_parent = false;

                // 作った親が居ない場合作る
                if( parent == null )
                {
                    parent = new GameObject( "BattleObjectManager" );
                    parent.transform.position = Vector3.zero;
                    parent.transform.eulerAngles = Vector3.zero;

                    create_parent = true;
                }

			    // AddComponent runs the new component's Awake when the parent is active, and that
			    // Awake sets s_instance; the ownership flag is stored afterwards.
			    BattleObjectManager inc = parent.AddComponent<BattleObjectManager>();
			    inc.m_create_parent_obj = create_parent;
            }
            else
            {
                DebugLog.System("BattleObjectManager::CreateManager() warning already created", DebugLog.Level.WARNING);
            }
        }

        static public void DestroyManager()
        {
            if (s_instance == null) return;

            //親を作っていたならDestroyする
            if( s_instance.m_create_parent_obj == true )
            {
                GameObject.Destroy( s_instance.gameObject );
            }
			else
			{
                GameObject.Destroy(s_instance);
            }

            // Cleared at once because Destroy is deferred; the component's later OnDestroy then
            // sees s_instance differ from itself and leaves it alone.
            s_instance = null;
        }


        /// <summary>
        /// Requests replace rather than stack: the last call before LateUpdate wins, and
        /// pause=false resets to 0 whatever level was set.
        /// </summary>
        static public void PauseRequest(bool pause, int level=1)
        {
            if( pause == true )
            {
                s_instance.m_pause_request_level = level;
            }else
            {
                s_instance.m_pause_request_level = 0;
            }
        }

        // ポーズしているかゲッター
        public static bool IsPause()
        {
            //インスタンスが生成されていない場合は処理しない
            if (s_instance == null) return false;

            if (s_instance.m_pre_pause_level > 0 || s_instance.m_pause_level > 0)
            {
                return true;
            }
            return false;
        }
        // 指定タイプがポーズしているかゲッター
        public static bool IsPause(UpdateType type)
        {
            //インスタンスが生成されていない場合は処理しない
            if (s_instance == null) return false;

            if ( type == UpdateType.UPDATE )
            {
                if (s_instance.m_pre_pause_level > 0)
                {
                    return true;
                }
            }else
            {
                if (s_instance.m_pause_level > 0)
                {
                    return true;
                }
            }

            return false;
        }
        // 指定タイプの指定ポーズレベルからポーズしているかゲッター
        public static bool IsPause(UpdateType type, int pause_level)
        {
            //インスタンスが生成されていない場合は処理しない
            if (s_instance == null) return false;

            // Any type other than UPDATE, NUM included, is checked against the LateUpdate-side
            // stage.
            if (type == UpdateType.UPDATE)
            {
                if (s_instance.m_pre_pause_level > pause_level)
                {
                    return true;
                }
            }
            else
            {
                if (s_instance.m_pause_level > pause_level)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool AttachObject( BattleObject gc_obj )
        {
            //インスタンスが生成されていない場合は処理しない
            if (s_instance == null) return false;

            //リストに自分を登録する
            LinkedListNode<BattleObject> node = new LinkedListNode<BattleObject>(gc_obj);

            gc_obj.SetNode(node);
            s_instance.m_gc_object_list.AddLast(node);


            return true;
        }

        public static void DetachObject( BattleObject gc_obj)
        {
            //インスタンスが生成されていない場合は処理しない
            if (s_instance == null) return;

            // リストから自分を除去する
            if (gc_obj.GetNode() != null)
            {
                s_instance.m_gc_object_list.Remove(gc_obj.GetNode());
                gc_obj.SetNode(null);
            }
        }

        //--------------------------------------
        // Unity MonoBehaviour
        //--------------------------------------
        private float m_course_time;
        private float m_delta_time = 0.0f;
        private float m_delta_frame_per = 0.0f;
      
        // Awake
        private void Awake()
        {
            // A second manager component leaves itself unregistered with no list or root; its
            // OnDestroy handles those nulls and does not clear the existing instance.
            if (s_instance != null)
            {
                DebugLog.Common("GameObjectManager Instance exists", DebugLog.Level.INFO);
                return;
            }
            s_instance = this;

            // ルートのオブジェクトを作る
            m_root = new GameObject( ROOT_OBJ_NAME );
            m_root.transform.position = new Vector3(0, 0, 0);
            m_root.transform.eulerAngles = new Vector3(0, 0, 0);
            m_root.transform.localPosition = new Vector3(0, 0, 0);
            m_root.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            m_root.transform.localScale = new Vector3(1, 1, 1);

            m_gc_object_list = new LinkedList<BattleObject>();

            m_delta_time = Time.deltaTime;
        }

        // Start()
        private void Start()
        {
        }

        // Update
        private void Update()
        {
            m_delta_time = Time.deltaTime;

            // Sum of frame times since this manager's Awake; it keeps growing while paused.
            m_course_time += Time.deltaTime;

            // At 60 fps, 0.0167 s × 60 ≈ 1.0; with vSyncCount 2 at 30 fps, 0.0333 s × 30 ≈ 1.0, so
            // a value near 1 means one target frame elapsed.
            m_delta_frame_per = m_delta_time * VSyncCount;

            m_pause_level = m_pre_pause_level;
        }

        private void LateUpdate()
        {
            // pause更新は最後に
            m_pre_pause_level = m_pause_request_level;
        }
        
        // フレーム更新数を取得（60か30がデフォ）
        public static float VSyncCount
        {
            get
            {
                switch( QualitySettings.vSyncCount)
                {
                    case 0:
                    case 1: return 60.0f;
                    case 2: return 30.0f;
                }
                return 60.0f;
            }
        }


        // OnDestroy
        private void OnDestroy()
        {
            // ルートのオブジェクト（GCObjecyManagerRoot）を破棄する
            if( m_root != null)
            {
                GameObject.Destroy(m_root);
                m_root = null;
            }

            // ゲームオブジェクトの管理リストを削除する
            if (m_gc_object_list != null)
            {
                m_gc_object_list.Clear();
                m_gc_object_list = null;
            }

            //シングルトンの登録を解除する
            if (s_instance == this)
            {
                s_instance = null;
            }
        }

    }
}
