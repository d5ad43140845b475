/*
 * Fades a mesh in and out by setting the alpha of its material colour from a timer advanced by
 * BattleObjectManager.DeltaTime. ActStart and ActEnd choose the fade length and switch a
 * four-state machine. onUpdate then moves the shared timer toward the fade length or toward zero
 * and writes alpha as timer divided by length. The object deactivates itself when a fade-out
 * reaches zero. Callers poll IsActive to see that a fade-out has finished and IsFullDisp to see
 * that a fade-in is complete.
 */
namespace Dalmeria.Arrow.Battle
{
    using UnityEngine;

    public class BattleCounterAttackSky : BattleObject
    {
        /// <summary>
        /// Default fade length, used when a caller passes zero or less; if this is also zero or
        /// less, 1 is used instead.
        /// </summary>
        public float frame = 1f;
        public MeshRenderer mesh;
        /// <summary>
        /// Starts at OFF_WAIT, the enum's first value, because the field defaults to zero.
        /// </summary>
        private State m_state;
        /// <summary>
        /// Counts up from 0 to m_frame while fading in and back down while fading out; each fade
        /// step sets alpha to m_timer / m_frame.
        /// </summary>
        private float m_timer;
        private float m_frame;

        public void ActEnd(float fade_frame = 0f)
        {
            // Ignored while already fading out or hidden. During a fade-in the timer is kept, so
            // the fade-out starts from the current timer measured against the new length: timer
            // 0.5 with a new length of 2 gives alpha 0.25.
            if ((this.m_state != State.FADE_OUT) && (this.m_state != State.OFF_WAIT))
            {
                this.m_frame = fade_frame;
                if (this.m_frame <= 0f)
                {
                    this.m_frame = this.frame;
                }
                if (this.m_frame <= 0f)
                {
                    this.m_frame = 1f;
                }
                // From full display the timer starts at the whole length, so alpha counts down
                // from exactly 1.
                if (this.m_state == State.ON_WAIT)
                {
                    this.setAlpha(1f);
                    this.m_timer = this.m_frame;
                }
                this.m_state = State.FADE_OUT;
                base.gameObject.SetActive(true);
            }
        }

        public void ActStart(float fade_frame = 0f)
        {
            if ((this.m_state != State.FADE_IN) && (this.m_state != State.ON_WAIT))
            {
                this.m_frame = fade_frame;
                if (this.m_frame <= 0f)
                {
                    this.m_frame = this.frame;
                }
                if (this.m_frame <= 0f)
                {
                    this.m_frame = 1f;
                }
                // From OFF_WAIT, alpha and timer restart at 0; from FADE_OUT the timer is kept, so
                // the fade-in resumes from the current level.
                if (this.m_state == State.OFF_WAIT)
                {
                    this.setAlpha(0f);
                    this.m_timer = 0f;
                }
                this.m_state = State.FADE_IN;
                base.gameObject.SetActive(true);
                base.PauseLevel = 267;
            }
        }

        public bool IsActive() => 
            base.gameObject.activeSelf;

        /// <summary>
        /// True only when the object is active and the material alpha has reached at least 1.
        /// </summary>
        public bool IsFullDisp()
        {
            if (base.gameObject.activeSelf && (this.mesh.material.color.a >= 1f))
            {
                return true;
            }
            return false;
        }

        protected override void onAwake()
        {
        }

        protected override void onLateUpdate()
        {
            // Zeroes the world rotation after the other updates, so the mesh keeps a fixed
            // orientation whatever its parent does.
            base.transform.eulerAngles = Vector3.zero;
        }

        protected override void onSystemPauseLateUpdate()
        {
            // The same reset while the system is paused.
            base.transform.eulerAngles = Vector3.zero;
        }

        protected override void onUpdate()
        {
            switch (this.m_state)
            {
                case State.FADE_IN:
                    this.m_timer += BattleObjectManager.DeltaTime;
                    // Clamps the timer, so length 1 and timer 1.02 become 1 and alpha never
                    // exceeds 1.
                    if (this.m_timer >= this.m_frame)
                    {
                        this.m_timer = this.m_frame;
                        this.m_state = State.ON_WAIT;
                    }
                    this.setAlpha(this.m_timer / this.m_frame);
                    break;

                case State.FADE_OUT:
                    this.m_timer -= BattleObjectManager.DeltaTime;
                    if (this.m_timer <= 0f)
                    {
                        this.m_timer = 0f;
                        this.m_state = State.OFF_WAIT;
                        // Deactivating here is the signal that IsActive callers wait for.
                        base.gameObject.SetActive(false);
                    }
                    this.setAlpha(this.m_timer / this.m_frame);
                    break;
            }
        }

        private void setAlpha(float a)
        {
            Color color = this.mesh.material.color;
            // Color is a struct, so a new one is built that keeps RGB and replaces only alpha; in
            // Unity, reading mesh.material gives the renderer its own material instance.
            this.mesh.material.color = new Color(color.r, color.g, color.b, a);
        }

        private enum State
        {
            OFF_WAIT,
            ON_WAIT,
            FADE_IN,
            FADE_OUT
        }
    }
}
