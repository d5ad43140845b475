/*
 * Base component for battle objects. It splits Unity's Update and LateUpdate into overridable
 * system and user hooks, and picks normal or pause hooks each frame from BattleObjectManager's
 * shared pause state. On Awake it registers in the manager's linked list and keeps its node, so
 * OnDestroy can unlink it directly. Each object compares the manager's level with its own
 * PauseLevel, so one request can freeze some objects while others keep running. Subclasses set
 * ObjType and ObjAttr and override the on* hooks, not Unity's message methods.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalmeria.Arrow.Utility;
using Dalmeria.Arrow.Utility.Debug;

namespace Dalmeria.Arrow.Battle
{
    public class BattleObject : MonoBehaviour
    {
        public enum ObjectType
        {
            SYSTEM = 0,
            CHARACTER,
            EFFECT,
            GIMMICK,
            /// <summary>
            /// NUM is a count sentinel; m_object_type starts at NUM, so an object whose subclass
            /// never sets ObjType reports NUM rather than a real kind.
            /// </summary>
            NUM,
        }

        public enum ObjectAttr
        {
            NONE = 0,
            PLAYER,
            ENEMY,
            NUM,
        }


        protected BattleObject m_parent = null;


        private ObjectType m_object_type = ObjectType.NUM;
        private ObjectAttr m_object_attr = ObjectAttr.NONE;


        /// <summary>
        /// Stays null when AttachObject ran before any manager existed; DetachObject checks for
        /// that case.
        /// </summary>
        private LinkedListNode<BattleObject> m_node = null;
        /// <summary>
        /// These flags remember the pause state seen by the previous Update and LateUpdate, so the
        /// set and cancel hooks fire only on the frame the state changes.
        /// </summary>
        private bool m_pause = false;
        private bool m_pause_late = false;

        /// <summary>
        /// The object pauses only when the manager's level is strictly greater than this value.
        /// With the default 256, PauseRequest(true) at its default level 1 leaves the object
        /// running, while a request at level 300 pauses it.
        /// </summary>
        private int m_pause_level = BattleObjectManager.DEFAULT_PAUSE_LEVEL;


        public void SetNode(LinkedListNode<BattleObject> node)
        {
            m_node = node;
        }

        public LinkedListNode<BattleObject> GetNode()
        {
            return m_node;
        }

        public BattleObject ParentBattleObj
        {
            set { m_parent = value; }
            get { return m_parent; }
        }

        public int PauseLevel
        {
            get { return m_pause_level; }
            set { m_pause_level = value; }
        }

        public ObjectType ObjType
        {
            get { return m_object_type; }
            protected set { m_object_type = value; }
        }

        public ObjectAttr ObjAttr
        {
            get { return m_object_attr; }
            protected set { m_object_attr = value; }
        }




        //--------------------------------------
        // Unity MonoBehaviour
        //--------------------------------------
        protected virtual void onAwake() {}
        protected virtual void onStart() {}
        protected virtual void onUpdate() {}
        protected virtual void onLateUpdate() {}
        protected virtual void onPauseUpdate() {}
        protected virtual void onPauseLateUpdate() {}

        protected virtual void onSetPauseUpdate() {}
        protected virtual void onCancelPauseUpdate() {}
        protected virtual void onSetPauseLateUpdate() {}
        protected virtual void onCancelPauseLateUpdate() {}

        protected virtual void onSystemAwake() {}
        protected virtual void onSystemStart() {}
        protected virtual void onSystemUpdate() {}
        protected virtual void onSystemLateUpdate() {}
        protected virtual void onSystemPauseUpdate() {}
        protected virtual void onSystemPauseLateUpdate() {}
        protected virtual void onSetSystemPauseUpdate() {}
        protected virtual void onCancelSystemPauseUpdate() {}
        protected virtual void onSystemUpdatePreFunc() {}
        protected virtual void onSystemUpdatePostFunc() {}
        protected virtual void onSetSystemPauseLateUpdate() {}
        protected virtual void onCancelSystemPauseLateUpdate() {}

        protected virtual void onDestroy() {}

        //--------------------------------------
        // Unity MonoBehaviour Override
        //--------------------------------------
        private void Awake()
        {
            // Registration fails and leaves the node null if no manager exists yet, so the manager
            // must be created before battle objects awake if they are to be tracked.
            BattleObjectManager.AttachObject(this);
			onSystemAwake();
            onAwake();
        }

        private void Start()
        {
		    onSystemStart();
            onStart();
        }


        private void Update()
        {
            // The pre hook runs every frame, paused or not, whereas the post hook below runs only
            // on unpaused frames.
            onSystemUpdatePreFunc();
            //ポーズ中の処理
            if (BattleObjectManager.IsPause(BattleObjectManager.UpdateType.UPDATE, m_pause_level))
            {
                //ポーズ開始時の処理
                if (m_pause == false)
                {
                    m_pause = true;
                    onSetSystemPauseUpdate();
                    onSetPauseUpdate();
                }
                onSystemPauseUpdate();
                onPauseUpdate();
            }
            //通常の処理
            else
            {
                //ポーズ終了時の処理
                if (m_pause == true)
                {
                    m_pause = false;
                    onCancelPauseUpdate();
                    onCancelSystemPauseUpdate();
                }
                onSystemUpdate();
                onUpdate();
                onSystemUpdatePostFunc();
            }


        }

        /// <summary>
        /// Same edge-detected switch as Update, but checked against the LateUpdate-side level,
        /// which the manager copies from the Update-side level during its own Update.
        /// </summary>
        private void LateUpdate()
        {

            //ポーズ中の処理
            if (BattleObjectManager.IsPause(BattleObjectManager.UpdateType.LATE_UPDATE, m_pause_level))
            {
                //ポーズ開始時の処理
                if (m_pause_late == false)
                {
                    m_pause_late = true;
                    onSetSystemPauseLateUpdate();
                    onSetPauseLateUpdate();
                }
                onSystemPauseLateUpdate();
                onPauseLateUpdate();
            }
            //通常の処理
            else
            {
                //ポーズ終了時の処理
                if (m_pause_late == true)
                {
                    m_pause_late = false;
                    onCancelSystemPauseLateUpdate();
                    onCancelPauseLateUpdate();
                }
                onSystemLateUpdate();
                onLateUpdate();
            }

        }

        private void OnDestroy()
        {
            // The user hook runs while the object is still listed; detaching then clears the node,
            // so a second detach does nothing.
            onDestroy();

            //オブジェクトリストから抜けさせる
            BattleObjectManager.DetachObject(this);
        }
    }
}
