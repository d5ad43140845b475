/*
 * Moves a battle object's transform each update by Speed along MoveFront, with an optional
 * gravity-driven jump that lands on a plane and an optional "flow" push over a fixed distance.
 * UpdatePosition measures movement against the transform snapshot taken in onSystemUpdatePreFunc,
 * so the snapshot must be taken before it runs. A flag makes UpdatePosition act once per update
 * cycle, whether it is called from onSystemUpdatePostFunc or directly. The pause hooks stop child
 * animations and make child rigidbodies kinematic, and the cancel hook undoes both. MoveVec,
 * PrevSpeed and RotationDiff expose the results of the last position update.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Battle
{
	public class BattleGameObject : BattleObject
	{
        public bool     AutoAnimationPause  { get { return auto_anime_pause; } set { auto_anime_pause = value; } }
        public bool     AutoKinematicPause  { get { return auto_kinematic_pause; } set { auto_kinematic_pause = value; } }
        public bool     AutoPositionUpdate  { get { return auto_position_update; } set { auto_position_update = value; } }

        public bool     GroundHit           { get { return ground_hit; } set { ground_hit = value; } }
        public float    GroundLevel         { get { return ground_level; } set { ground_level = value; } }
        public float    Gravity             { get { return gravity; } set { gravity = value; } }
        /// <summary>
        /// The setter normalizes, but assigning gravity_vec directly does not, and a non-unit
        /// vector then scales the jump step in UpdatePosition by its length.
        /// </summary>
        public Vector3  GravityVec          { get { return gravity_vec; } set { gravity_vec = value.normalized; } }

        public Vector3  Front               { get { return transform.forward; } set { transform.forward = value; } }
        /// <summary>
        /// The getter normalizes, so a step in UpdatePosition is Speed times DeltaTime whatever the
        /// length of move_front; a zero move_front gives no step.
        /// </summary>
        public Vector3  MoveFront           { get { return move_front.normalized; } set { move_front = value; } }
        public float    Speed               { get { return speed; } set { speed = value; } }

        public bool     auto_anime_pause    = true;
        public bool     auto_kinematic_pause= true;
        public bool     auto_position_update= true;

        public bool     auto_direction;
        public bool     auto_front          = true;

        public Vector3  gravity_vec         = Vector3.down;
        public bool     ground_hit          = true;

	    public Vector3  PrevPos             { get { return m_prev_pos; } }
        public Vector3  PrevLocalPos        { get { return m_prev_local_pos; } }
        public Vector3  PrevEularAngle      { get { return m_prev_eular_angle; } }
        public Vector3  MoveVec             { get { return m_move; } }
        public float    MoveDist            { get { return m_move.magnitude; } }

        public Vector3  move_front;
        public float    speed;

        public float    ground_level;
        public float    gravity;
        protected bool  m_jump;
        protected bool  m_landing_auto_adjust;
        protected bool  m_landing_auto_adjust_no_move_adjust;
        protected float m_gravity_speed;
        protected float m_jump_speed;

        public Vector3  PrevSpeed           { get { return m_prev_speed; } }
        public Vector3  RotationDiff        { get { return m_rotation_diff; } }
        public Vector3  FlowDir             { get { return flow_dir; } }
        public float    FlowSpeed           { get { return flow_speed; } }
        public float    FlowDist            { get { return flow_dist; } }
        public float    FlowedDist          { get { return flowed_dist; } }

        public Vector3  flow_dir;
        public float    flow_speed;
        public float    flow_dist;
        public float    flowed_dist;

        public void AccSpeed(float acc) { speed += acc; }

        /// <summary>
        /// The sign of max is ignored, and the result is clamped on its own side of zero. Example:
        /// speed 4, acc 3, max -5 gives max 5 and speed 7, clamped to 5.
        /// </summary>
        public void AccSpeed(float acc, float max)
        {
            if(max < 0.0f)
            { max = -max; }
            speed += acc;
            if(speed > 0.0f)
            {
                if(speed > max)
                { speed = max; }
            }
            else
            {
                if(speed < -max)
                { speed = -max; }
            }
        }

        /// <summary>
        /// Brings speed toward zero by the absolute value of dec without crossing it. Example:
        /// speed -5, dec 2 gives -3; speed -1.5, dec 2 gives 0.
        /// </summary>
        public void DecSpeed(float dec)
        {
            if(dec < 0.0f)
            { dec = -dec; }
            if(Mathf.Abs(speed) <= dec)
            { speed = 0.0f; }
            else if(speed > 0.0f)
            { speed -= dec; }
            else
            { speed += dec; }
        }

        public void RotateFront(Vector3 angle) { Front = Quaternion.Euler(angle) * Front; }
        /// <summary>
        /// Goes through the normalizing getter, so move_front is stored as a unit vector
        /// afterwards.
        /// </summary>
        public void RotateMoveFront(Vector3 angle) { MoveFront = Quaternion.Euler(angle) * MoveFront; }

        /// <summary>
        /// Leaves auto_direction as it is, so the object can still turn toward its movement if that
        /// flag is set.
        /// </summary>
        public void SetNoMove()
        {
            auto_anime_pause    = false;
            auto_kinematic_pause= false;
            auto_position_update= false;
            auto_front          = false;
        }

        /// <summary>
        /// Keeps the current m_jump_speed, which is zero after awake, JumpClear or a landing.
        /// </summary>
        public void JumpStart(bool landing_auto_adjust, bool landing_auto_adjust_no_move_adjust = false)
        {
            ground_hit                              = false;
	        m_jump                                  = true;
	        m_landing_auto_adjust                   = landing_auto_adjust;
            m_landing_auto_adjust_no_move_adjust    = landing_auto_adjust_no_move_adjust;
        }

        /// <summary>
        /// jump_speed is added to the accumulated gravity speed and applied along gravity_vec, so
        /// the object moves against gravity_vec only while that sum is negative.
        /// </summary>
        public void JumpStart(bool landing_auto_adjust, float jump_speed, bool landing_auto_adjust_no_move_adjust = false)
        {
            ground_hit                              = false;
	        m_jump                                  = true;
	        m_jump_speed                            = jump_speed;
	        m_landing_auto_adjust                   = landing_auto_adjust;
            m_landing_auto_adjust_no_move_adjust    = landing_auto_adjust_no_move_adjust;
        }

        /// <summary>
        /// Also zeroes Speed, but ground_hit is left as it is.
        /// </summary>
        public void JumpClear() { m_jump = false; m_gravity_speed = 0.0f; m_jump_speed = 0.0f; Speed = 0.0f; }

        /// <summary>
        /// Restarting a flow resets flowed_dist; IsFlow stays false unless both speed and dist are
        /// positive.
        /// </summary>
        public void SetFlow(Vector3 dir, float speed, float dist)
        {
            flow_dir    = dir;
            flow_speed  = speed;
            flow_dist   = dist;
            flowed_dist = 0.0f;
        }

        /// <summary>
        /// flow_dir and flowed_dist are kept; zeroing the speed and distance is enough to make
        /// IsFlow false.
        /// </summary>
        public void ClearFlow()
        {
            flow_speed      = 0.0f;
            flow_dist       = 0.0f;            
        }

        public bool IsFlow() { return flow_speed > 0.0f && flow_dist > 0.0f ? true : false; }

        /// <summary>
        /// Seeds the previous-frame snapshots so that PrevPos and the rest are valid before the
        /// first pre-update snapshot, and aims movement along the current facing.
        /// </summary>
        protected override void onSystemAwake()
        {
            m_prev_pos          = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            m_prev_local_pos    = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            m_prev_eular_angle  = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
            m_move              = Vector3.zero;
            move_front          = transform.forward;
            speed               = 0.0f;

            m_jump_speed        = 0.0f;
        }

        protected override void onSystemStart()
        {
        }

        protected override void onSystemUpdate()
        {
        }

        protected override void onSystemLateUpdate()
        {
        }

        /// <summary>
        /// Each flag is checked before acting, so repeated pause updates stop the animations and
        /// switch the rigidbodies only once per pause. Rigidbodies are looked up when the pause
        /// begins.
        /// </summary>
        protected override void onSystemPauseUpdate()
        {
            if(auto_anime_pause)
            {
                if(!m_anime_pause)
                {
                    animationPause(true);
                }
            }
            if(auto_kinematic_pause)
            {
                if(!m_kinematic_pause)
                {
                    Rigidbody[] bodys = gameObject.GetComponentsInChildren<Rigidbody>();
                    if(bodys != null)
                    {
                        foreach(Rigidbody body in bodys)
                        { body.isKinematic = true; }
                    }
                    m_kinematic_pause = true;
                }
            }
        }

        protected override void onSystemPauseLateUpdate()
        {
        }

        protected override void onSetSystemPauseUpdate()
        {
        }

        /// <summary>
        /// Each step runs only if the matching pause was applied. Every child rigidbody found now
        /// is set non-kinematic, whatever its setting was before the pause.
        /// </summary>
        protected override void onCancelSystemPauseUpdate()
        {
            if(auto_anime_pause)
            {
                if(m_anime_pause)
                {
                    animationPause(false);
                }
            }
            if(auto_kinematic_pause)
            {
                if(m_kinematic_pause)
                {
                    Rigidbody[] bodys = gameObject.GetComponentsInChildren<Rigidbody>();
                    if(bodys != null)
                    {
                        foreach(Rigidbody body in bodys)
                        { body.isKinematic = false; }
                    }
                    m_kinematic_pause = false;
                }
            }
        }

        /// <summary>
        /// Clearing the flag allows one UpdatePosition this cycle, and the snapshot becomes the
        /// reference for MoveVec, landing tests and RotationDiff.
        /// </summary>
        protected override void onSystemUpdatePreFunc()
        {
            m_update_position = false;
            m_prev_pos.Set(transform.position.x, transform.position.y, transform.position.z);
            m_prev_local_pos.Set(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            m_prev_eular_angle.Set(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }

        protected override void onSystemUpdatePostFunc()
        {
            if(auto_position_update)
            {
                UpdatePosition();
            }
        }

        protected override void onSetSystemPauseLateUpdate()
        {
        }

        protected override void onCancelSystemPauseLateUpdate()
        {
        }

        /// <summary>
        /// Applies the speed step, then gravity and landing when jumping, then flow, writes the
        /// transform, and turns the object to face its movement.
        /// </summary>
        protected void UpdatePosition()
        {
            if(!m_update_position)
            {
                Vector3 pos = transform.position;
                // pos is kept so that auto_direction can face the displacement from the position
                // at the start of this call.
                float deltaTime     = BattleObjectManager.DeltaTime;
                float dist          = Speed * deltaTime;
                // PrevSpeed holds this frame's speed step, plus the gravity step while jumping.
                m_prev_speed        = MoveFront * dist;
                Vector3 nextPos     = transform.position + m_prev_speed;

                Vector3 sub;
                if(m_jump)
                {
                    float deltaFramePer = BattleObjectManager.DeltaFramePer;
                    // Gravity speed grows by gravity times the frame fraction each update, and the
                    // combined speed is scaled by the frame fraction again to give the step.
                    m_gravity_speed     += gravity * deltaFramePer;
                    Vector3 gr  = gravity_vec * (m_gravity_speed + m_jump_speed) * deltaFramePer;
	                m_prev_speed        += gr;
                    nextPos             += gr;

                    sub                 = nextPos - PrevPos;
                    // The ground is tested only when the total step goes along gravity_vec, so a
                    // rising jump never lands.
                    if(Vector3.Dot(sub.normalized, gravity_vec) >= 0f)
                    {
	                    Vector3 prevPos     = PrevPos;
	                    Vector3 nor         = -gravity_vec;
                        // The ground is the plane through nor times ground_level, perpendicular to
                        // nor, and a level is a signed height above it. Example: gravity down,
                        // ground_level 0, PrevPos.y 2 gives prevLevel 2.
                        Vector3 start       = nor * ground_level;
                        Vector3 subStart    = PrevPos - start;
                        float prevLevel     = Vector3.Dot(subStart, nor);
                        // If the object already starts below the ground, it is lifted to one unit
                        // above the plane and steps down to its old position. Example: PrevPos.y
                        // -0.5 gives prevPos.y 1.5, nextLevel -0.5 and a crossing.
                        if(prevLevel < 0)
                        {
                            prevPos     = PrevPos + nor * (-prevLevel + 1f);
                            nextPos     = PrevPos;
                            sub         = nextPos - prevPos;
                            subStart    = prevPos - start;
                            prevLevel   = Vector3.Dot(subStart, nor);
                        }
                        Vector3 subEnd      = nextPos - start;
                        float nextLevel     = Vector3.Dot(subEnd, nor);

                        // A crossing or touch of the plane, meaning levels of opposite sign or a
                        // zero level, counts as a landing.
                        if(prevLevel * nextLevel <= 0)
                        {
	                        if(m_landing_auto_adjust)
                            {
		                        prevLevel       = Mathf.Abs(prevLevel);
		                        nextLevel       = Mathf.Abs(nextLevel);
		                        // The step is cut at the plane by the fraction prevLevel over the
		                        // total. Example: prevLevel 2 and nextLevel -1 give 2/3 of sub,
		                        // ending at level 0.
		                        float diffLevel = prevLevel + nextLevel;
                                if(diffLevel > 0)
                                {
                                    if(m_landing_auto_adjust_no_move_adjust)
                                    {
                                        // With gravity down, nor is (0,1,0), front is (0,0,1),
                                        // horz is (1,0,0) and vert is (1,0,1). Only the y part of
                                        // the step is cut, and the x and z parts are kept in full.
                                        Vector3 front   = Quaternion.Euler(90.0f, 0.0f, 0.0f) * nor;
			                            Vector3 horz    = Quaternion.Euler(0.0f, 0.0f, -90.0f) * nor;
			                            Vector3 vert    = front + horz;
		                                nextPos         = prevPos + Vector3.Scale(sub, nor) * (prevLevel / diffLevel);
		                                nextPos         += Vector3.Scale(sub, vert);
                                    }
                                    else
                                    { nextPos = prevPos + sub * (prevLevel / diffLevel); }
                                }
                                else
                                { nextPos = prevPos + sub; }
                                // Flow is applied on landing only when auto adjust is on; without
                                // it, the unadjusted position is used and this frame's flow is
                                // skipped.
                                nextPos = updateFlow(nextPos);
                                sub     = nextPos - PrevPos;
                            }
                            // Every landing ends the jump and zeroes Speed, whether or not the
                            // position was adjusted.
                            ground_hit          = true;
                            m_jump              = false;
                            m_gravity_speed     = 0.0f;
                            m_jump_speed        = 0.0f;
                            Speed               = 0.0f;
                        }
                    }
                    else
                    {
                        nextPos = updateFlow(nextPos);
                        sub     = nextPos - PrevPos;
                    }
                }
                else
                {
                    nextPos = updateFlow(nextPos);
                    sub     = nextPos - PrevPos;
                }

                transform.position  = nextPos;
                // MoveVec is the actual displacement from the snapshot, including gravity, landing
                // adjustment and flow.
                m_move              = sub;
                if(auto_front)
                {
                    // auto_front takes priority and faces move_front; auto_direction instead faces
                    // the displacement made during this call.
                    transform.LookAt(transform.position + move_front);        
                }
                else if(auto_direction)
                {
                    Vector3 dir = transform.position - pos;
                    transform.LookAt(transform.position + dir);
                }
                // Each axis of the angle change is wrapped into -180 to 180. Example: a previous y
                // of 350 and a current y of 10 give -340, stored as 20.
                m_rotation_diff     = transform.localEulerAngles - PrevEularAngle;
                if(m_rotation_diff.x > 180.0f)
                { m_rotation_diff.x -= 360.0f; }
                else if(m_rotation_diff.x < -180.0f)
                { m_rotation_diff.x += 360.0f; }
                if(m_rotation_diff.y > 180.0f)
                { m_rotation_diff.y -= 360.0f; }
                else if(m_rotation_diff.y < -180.0f)
                { m_rotation_diff.y += 360.0f; }
                if(m_rotation_diff.z > 180.0f)
                { m_rotation_diff.z -= 360.0f; }
                else if(m_rotation_diff.z < -180.0f)
                { m_rotation_diff.z += 360.0f; }
            }
            // Set even when nothing moved, so later calls in the same cycle do nothing until the
            // pre-update clears it.
            m_update_position = true;
        }

        private bool m_anime_pause;
        /// <summary>
        /// Legacy Animation components are stopped or played, while the first Animator found is
        /// paused by setting its speed to zero. Its prior speed is saved for the resume.
        /// </summary>
        private void animationPause(bool set)
        {
            Animation[] animes = gameObject.GetComponentsInChildren<Animation>();
            if(animes != null)
            {
                if(set)
                {
                    foreach(Animation anime in animes)
                    { anime.Stop(); }
                }
                else
                {
                    foreach(Animation anime in animes)
                    { anime.Play(); }
                }
            }
            Animator mecanim = gameObject.GetComponentInChildren<Animator>();
            if(mecanim != null)
            {
                if(set)
                {
                    m_pause_anime_speed_save    = mecanim.speed;
                    mecanim.speed               = 0.0f;
                }
                else
                {
                    mecanim.speed = m_pause_anime_speed_save;
                }
            }
            m_anime_pause = set;
        }

        private bool m_kinematic_pause;
        private LinkedListNode<BattleObject> m_node;

        private bool    m_update_position;
        private Vector3 m_prev_pos;
        private Vector3 m_prev_local_pos;
        private Vector3 m_prev_eular_angle;
        private Vector3 m_move;
        private Vector3 m_rotation_diff;
        private Vector3 m_prev_speed;
        /// <summary>
        /// Starts at 1 so that resuming without a saved pause speed plays the Animator at normal
        /// speed.
        /// </summary>
        private float   m_pause_anime_speed_save = 1.0f;
        
        /// <summary>
        /// Adds flow_speed times DeltaTime along flow_dir, limited to the distance that is left,
        /// and ends the flow when that distance runs out. Example: dist 5, flowed 4.5, speed 2,
        /// DeltaTime 0.5 gives a step of 0.5 and clears the flow. flow_dir is not normalized, so
        /// its length scales the step.
        /// </summary>
        private Vector3 updateFlow(Vector3 pos)
        {
            if(!IsFlow()) return pos;
            float moveDist  = flow_speed * BattleObjectManager.DeltaTime;
            if(flow_dist - flowed_dist <= moveDist)
            {
                moveDist    = flow_dist - flowed_dist;
                flow_speed  = 0.0f;
                flow_dist   = 0.0f;
            }
            flowed_dist += moveDist;
            Vector3 rtnPos = pos + flow_dir * moveDist;

            return rtnPos;
        }
	}
}
