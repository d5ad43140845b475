/*
 * Shows a one-shot battle HUD text sprite for either a buff or a message and reports when its
 * animation has played through. Setup stores the sprite tables and then calls SetBuffText or
 * SetMessage. Each of those picks a sprite by enum index and restarts an Animator clip from its
 * beginning. The base class's awake and update hooks move FuncState from NONE to ACT, then to
 * FINISH once isEndAnimation sees the playing clip complete, so callers can poll FuncState to know
 * when the text is done.
 */
namespace Dalmeria.Arrow.Battle.Hud
{
    public class BuffText : BattleObject
    {
        public enum State : int
        {
            NONE = -1,

            ACT = 0,
            FINISH,

            NUM
        }

        public enum BuffEffectType : int
        {
            UP = 0,
            DOWN,

            NUM
        }

        public UnityEngine.Animator m_animator;
        public UnityEngine.SpriteRenderer m_sprite_renderer;
        private BattleHudBuffIcons.BuffID m_buff_id;
        private BattleHudBuffIcons.MessageID m_message_id;
        private BuffTextLocalizeData m_localize_data;

        /// <summary>
        /// Indexed by buff id to choose the up or down clip; it has 16 entries, matching
        /// buff_sprites in the localize data.
        /// </summary>
        [UnityEngine.SerializeField]
        public BuffEffectType[] bull_effect_type = new BuffEffectType[16];

        private State m_state = State.NONE;

        public State FuncState
        {
            get { return m_state; }
        }

        public void Setup(BuffTextLocalizeData localize_data, BattleHudBuffIcons.BuffID id)
        {
            m_localize_data = localize_data;
            SetBuffText(id);
        }

        public void Setup(BuffTextLocalizeData localize_data, BattleHudBuffIcons.MessageID id)
        {
            m_localize_data = localize_data;
            SetMessage(id);
        }

        public void SetBuffText(BattleHudBuffIcons.BuffID id)
        {
            m_buff_id = id;
            // Only one of the two ids is meaningful at a time, so the other is reset to NONE.
            m_message_id = BattleHudBuffIcons.MessageID.NONE;

            m_sprite_renderer.sprite = m_localize_data.buff_sprites[(int)m_buff_id];
            if (bull_effect_type[(int)m_buff_id] == BuffEffectType.UP)
            {
                m_animator.Play("BattleHUD_StateTXT_UP", 0, 0.0f);
            }
            else
            {
                m_animator.Play("BattleHUD_StateTXT_DOWN", 0, 0.0f);
            }
        }

        public void SetMessage(BattleHudBuffIcons.MessageID id)
        {
            m_message_id = id;
            m_buff_id = BattleHudBuffIcons.BuffID.NONE;

            m_sprite_renderer.sprite = m_localize_data.message_sprites[(int)m_message_id];
            m_animator.Play("BattleHUD_StateTXT_Occurrence", 0, 0.0f);
        }
        protected override void onAwake()
        {
            base.onAwake();
            m_state = State.ACT;
        }

        protected override void onUpdate()
        {
            base.onUpdate();
            switch (m_state)
            {
                case State.ACT:
                    if (isEndAnimation())
                    {
                        m_state = State.FINISH;
                    }
                    break;
            }
        }

        private bool isEndAnimation()
        {
            // While a transition is in progress, the next state's info has a nonzero nameHash and
            // is checked instead, so the text finishes on the clip it is moving into.
            UnityEngine.AnimatorStateInfo info = m_animator.GetNextAnimatorStateInfo(0);
            if (info.nameHash == 0)
            {
                info = m_animator.GetCurrentAnimatorStateInfo(0);
            }
            // normalizedTime reaches 1.0 at the end of the first play of the clip.
            if (info.normalizedTime >= 1.0f)
            {
                return true;
            }
            return false;
        }
    }
}
