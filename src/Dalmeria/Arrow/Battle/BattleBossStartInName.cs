/*
 * Shows a boss's name banner during the boss-entry camera shot, together with radial lines
 * attached to the camera. Create loads the banner prefab from Resources, parents it, fills in the
 * name, base and effect sprites, and leaves it inactive. BossStartInNameStart activates it and
 * starts a small state machine in onUpdate: after RADIAL_LINE_WAIT_TIME it shows the radial lines,
 * then waits for the camera to leave BOSS_START mode, hides everything and moves to END, which
 * callers poll through IsEnd.
 */
using Dalmeria.Arrow.Utility.Debug;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle
{
    public class BattleBossStartInName : BattleObject
    {
        /// <summary>
        /// Seconds counted in RADIAL_LINE_WAIT before the lines appear; at a steady 60 fps, about
        /// 0.0167 s per frame, the tenth frame reaches it.
        /// </summary>
        private const float RADIAL_LINE_WAIT_TIME = 0.16f;

        public class SetupData
        {
            public enum EffectType
            {
                FLASH_STAR,
                STAR,
                STAR_S,

                NUM
            };

            public Sprite spr_name;
            public Sprite spr_name_base;
            /// <summary>
            /// Indexed by EffectType; NUM only supplies the length, three.
            /// </summary>
            public Sprite[] spr_effect = new Sprite[(int)EffectType.NUM];
        }

        private enum State
        {
            /// <summary>
            /// Before BossStartInNameStart, onUpdate matches no case and does nothing.
            /// </summary>
            NONE = -1,

            RADIAL_LINE_WAIT,
            ACT,
            END
        }
        private State m_state = State.NONE;

        [SerializeField]
        private Image m_name_image = null;
        [SerializeField]
        private Image m_name_base_image = null;
        [SerializeField]
        private Animator m_animator = null;

        [SerializeField]
        private GameObject m_radial_lines_prefab = null;
        private GameObject m_radial_lines = null;
        private float m_timer = 0.0f;

        [SerializeField]
        private BattleBossStartInEffTexSupport[] m_effect_tex_support = new BattleBossStartInEffTexSupport[BattleBossStartInName.SetupData.EffectType.NUM.GetHashCode()];

        public static BattleBossStartInName Create(GameObject parent, SetupData setup_data)
        {
            GameObject go = Instantiate(Resources.Load("Battle/Boss/BossStartInName")) as GameObject;
            BattleBossStartInName component = go.GetComponent<BattleBossStartInName>();
            // Strips the (Clone) suffix that Unity appends to instantiated objects.
            go.name = go.name.Replace("(Clone)", string.Empty);
            component.setup(parent, setup_data);
            // Kept hidden until BossStartInNameStart activates it.
            go.SetActive(false);
            return component;
        }

        public void BossStartInNameStart()
        {
            gameObject.SetActive(true);

            //射線エフェクトを一定時間後に表示
            m_timer = 0f;
            m_state = State.RADIAL_LINE_WAIT;
        }

        public bool IsEnd()
        {
            return m_state == State.END ? true : false;
        }

        protected override void onAwake()
        {
            if(m_radial_lines_prefab != null && m_radial_lines == null)
            {
                // The lines are a separate object under the main camera rather than under this
                // banner, so they stay fixed in view and onDestroy has to destroy them explicitly.
                m_radial_lines = (GameObject)Instantiate(m_radial_lines_prefab);
                m_radial_lines.transform.SetParent(BattleSystemManager.GetInstance().battle_camera.main_camera.transform);
                // Placed 0.3 in front of the camera with negative x and y scale, and hidden until
                // the wait ends.
                m_radial_lines.transform.localPosition = new Vector3(0, 0, 0.3f);
                m_radial_lines.transform.localEulerAngles = Vector3.zero;
                m_radial_lines.transform.localScale = new Vector3(-0.37f, -0.27f, 1f);
                m_radial_lines.SetActive(false);
            }
        }

        protected override void onUpdate()
        {
            switch(m_state)
            {
                case State.RADIAL_LINE_WAIT:
                    m_timer += BattleObjectManager.DeltaTime;
                    if(m_timer >= RADIAL_LINE_WAIT_TIME)
                    {
                        m_radial_lines.SetActive(true);
                        m_state = State.ACT;
                    }
                    break;
                case State.ACT:
                    // Ends as soon as the battle camera leaves BOSS_START mode, hiding both the
                    // lines and the banner, after which IsEnd reports true.
                    if(BattleSystemManager.GetInstance().battle_camera.CameraMode != BattleCamera.CAMERA_MODE.BOSS_START)
                    {
                        m_radial_lines.SetActive(false);
                        gameObject.SetActive(false);
                        m_state = State.END;
                    }
                    break;
                case State.END:
                    break;
            }
        }

        protected override void onDestroy()
        {
            Destroy(m_radial_lines);
        }

        private void setup(GameObject parent, SetupData setup_data)
        {
            // Passing false keeps the prefab's local layout relative to the new parent instead of
            // its world position.
            transform.SetParent(parent.transform, false);
            // A null sprite leaves the prefab's own image in place.
            if(setup_data.spr_name != null)
            {
                m_name_image.sprite = setup_data.spr_name;
            }
            if(setup_data.spr_name_base != null)
            {
                m_name_base_image.sprite = setup_data.spr_name_base;
            }
            for (int i = 0; i < m_effect_tex_support.Length; i++)
            {
                // Copies only as many entries as the shorter of the two arrays holds.
                if(i >= setup_data.spr_effect.Length)
                {
                    break;
                }
                m_effect_tex_support[i].SetSprite(setup_data.spr_effect[i]);
            }
        }
    }
}
