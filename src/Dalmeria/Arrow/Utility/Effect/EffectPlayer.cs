/*
 * Watches the ParticleSystem and TrailRenderer components under an effect object and destroys the
 * object when they finish. It also offers pause, a smooth fade-out and a fixed world rotation.
 * Initalize stores the setting data and management type and enables Update's checks. Start records
 * whether any particle system or trail renderer exists, and those two flags gate every check.
 * Update destroys the object at once when auto-destroy finds everything stopped, or, after
 * DestroyPlayer(true), when particle counts reach zero and the trail is stopped. OnDestroy passes
 * the player to EffectManager.DetachPlayer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalmeria.Arrow.Utility.Effect
{
    public class EffectPlayer : MonoBehaviour
    {
        /// <summary>
        /// On a smooth destroy, trail life_time and life_fade_time are cut to this many seconds.
        /// </summary>
        public const float TRAIL_SMOOTH_DEATH_TIME = 0.1f;
        /// <summary>
        /// On a smooth destroy, any live particle with more remaining lifetime than this is clamped
        /// to it, so a particle with 2.5 seconds left gets 0.1.
        /// </summary>
        public const float PARTICLE_SMOOTH_DEATH_TIME = 0.1f;

        /// <summary>
        /// Stored by Initalize and read through ManageType. NUM and MAX equal 15, the count of
        /// categories from STANDARD to ENEMY_4. GAME_USER0 and GAME_ENEMY0 alias PLAYER_0 and
        /// ENEMY_0, and NONE is -1, outside that range.
        /// </summary>
        public enum ManagementType
        {
            STANDARD,
            DECORATION,
            GIMMICK,
            PLAYER,
            PLAYER_0,
            PLAYER_1,
            PLAYER_2,
            PLAYER_3,
            PLAYER_4,
            ENEMY,
            ENEMY_0,
            ENEMY_1,
            ENEMY_2,
            ENEMY_3,
            ENEMY_4,
            NUM,
            MAX = NUM,
            GAME_USER0 = PLAYER_0,
            GAME_ENEMY0 = ENEMY_0,
            NONE = -1,
        }

        //--------

        bool m_initialize = false;

        /// <summary>
        /// Set only by Initalize and may stay null, in which case m_function_type stays NONE.
        /// </summary>
        EffectSettings.EffectSettingData m_effect_setting_data = null;
        /// <summary>
        /// While true, which is the default, Update destroys the object as soon as every particle
        /// system and the trail report stopped.
        /// </summary>
        bool m_auto_destroy = true;
        /// <summary>
        /// Set by DestroyPlayer(true); Update then waits for live particle counts to reach zero
        /// instead of for emitters to report stopped.
        /// </summary>
        bool m_smooth_destroy = false;

        /// <summary>
        /// Copied from the setting data in Initalize and switched on in Update.
        /// </summary>
        EffectSettings.FunctionType m_function_type = EffectSettings.FunctionType.NONE;

        // 固有custom func用
        bool m_use_particle = false;
        /// <summary>
        /// Both flags are set in Start and gate the particle and trail checks; with neither set,
        /// the effect counts as stopped and not visible.
        /// </summary>
        bool m_use_trail = false;

        /// <summary>
        /// Holds the state last applied by SetPause, so a repeated call with the same value returns
        /// early.
        /// </summary>
        bool m_pause = false;

        // rotationを固定するか否か
        bool m_fix_rotation = false;
        /// <summary>
        /// While m_fix_rotation is true, LateUpdate applies this as world Euler angles.
        /// </summary>
        Vector3 m_fix_rotation_angle = Vector3.zero;

        /// <summary>
        /// Held for whoever keeps this player in a linked list; this class only stores and returns
        /// it.
        /// </summary>
        LinkedListNode<EffectPlayer> m_node = null;
        ManagementType m_management_type;

        //----
        // 初期化
        public void Initalize( EffectSettings.EffectSettingData effect_setting_data, ManagementType management_type = ManagementType.STANDARD )
        {
            // Until this runs, Update returns early, so the effect is never auto-destroyed.
            m_effect_setting_data = effect_setting_data;
            if( m_effect_setting_data != null )
            {
                m_function_type = m_effect_setting_data.function_type;
            }
            m_initialize = true;

            m_management_type = management_type;
        }
        // 破棄する
        public void DestroyPlayer( bool smooth )
        {
            // The smooth path does not destroy anything here: it stops emission and shortens
            // lifetimes, and Update destroys the object once particles and trail have drained.
            if( smooth )
            {
                m_smooth_destroy = true;

                //-----
                // 残像を消す
                if( m_use_particle )
                {
                    setSmoothDestroyAllLevels( transform );
                }
                if( m_use_trail )
                {
                    // Each TrailSupport gets its lifetimes shortened and life_loop and
                    // life_auto_destruct cleared, leaving removal to this object's own destruction
                    // in Update.
                    TrailSupport[] childs = gameObject.GetComponentsInChildren<TrailSupport>();
                    // 初期値になるまで死なない場合には、強制的にlife_timeを減らして、trailを消す
                    if ( childs != null )
                    {
                        foreach( var child in childs )
                        {
                            child.life_time = TRAIL_SMOOTH_DEATH_TIME;
                            child.life_fade_time = TRAIL_SMOOTH_DEATH_TIME;
                            child.life_loop = false;
                            child.life_auto_destruct = false;
                        }
                    }
                }
            }
            else
            {
                // OnDestroy then detaches this player from EffectManager.
                Destroy( this.gameObject );
            }
        }
        // 動作が終了しているかをチェックする
        public bool IsStoped()
        {
            // Starts true, so an effect with neither particles nor trail counts as stopped; the
            // trail is checked only when every particle system is stopped.
            bool ret = true;

            if( m_use_particle )
            {
                ret = checkParticleStopedAllLevels( transform );
            }
            if( ret && m_use_trail )
            {
                ret = checkTrailStoped();
            }

            return ret;
        }
        // レンダリングが有効かをチェックする
        public bool IsRendererVisible()
        {
            // Starts false; the trail is checked only when no particle renderer is visible.
            bool ret = false;
            
            if( m_use_particle )
            {
                ret = checkParticleRendererVisibleAllLevels( transform );
            }
            if( !ret && m_use_trail )
            {
                ret = checkTrailRendererVisible();
            }

            return ret;
        }

        //----
        public bool IsPause()
        {
            return m_pause;
        }
        public void SetPause( bool pause )
        {
            if( m_pause == pause )
            {
                return;
            }

            // GetComponentsInChildren without arguments skips inactive children, so their systems
            // are not paused or resumed.
            ParticleSystem[] particle_systems = this.gameObject.GetComponentsInChildren<ParticleSystem>();
            if( pause )
            {
                foreach( ParticleSystem particle_system in particle_systems )
                {
                    if( particle_system.isPaused == false )
                    {
                        particle_system.Pause();
                    }
                }
            }
            else
            {
                foreach( ParticleSystem particle_system in particle_systems )
                {
                    // Resuming plays every system that is not playing, including ones that had
                    // stopped, not only paused ones.
                    if( particle_system.isPlaying == false )
                    {
                        particle_system.Play();
                    }
                }
            }

            //particle自作
            ParticleField[] particle_fields = this.gameObject.GetComponentsInChildren<ParticleField>();
            // The ParticleField and TrailSupport components are paused or resumed together with
            // the built-in systems.
            foreach( ParticleField field in particle_fields )
            {
                field.SetPause( pause );
            }

            //trail自作
            TrailSupport[] trail_supports = this.gameObject.GetComponentsInChildren<TrailSupport>();
            foreach( TrailSupport trail in trail_supports )
            {
                trail.SetPause( pause );
            }

            m_pause = pause;
        }

        //----
        public void SetFixRotation( Vector3 fix_rotation_angle )
        {
            m_fix_rotation = true;
            // Setting the angle also enables fixing; the FixRotation property can turn it off
            // while keeping the angle.
            m_fix_rotation_angle.Set( fix_rotation_angle.x, fix_rotation_angle.y, fix_rotation_angle.z );
        }
        public bool FixRotation
        {
            get { return m_fix_rotation; }
            set { m_fix_rotation = value; }
        }
        public Vector3 FixRotationAngle
        {
            get { return m_fix_rotation_angle; }
            set { m_fix_rotation_angle = value; }
        }

        //----
        public void SetNode( LinkedListNode<EffectPlayer> node )
        {
            m_node = node;
        }
        public LinkedListNode<EffectPlayer> GetNode()
        {
            return m_node;
        }
        public bool AutoDestroy
        {
            get { return m_auto_destroy; }
            set { m_auto_destroy = value; }
        }
        public ManagementType ManageType
        {
            get { return m_management_type; }
        }
        public EffectSettings.EffectSettingData SettingData
        {
            get { return m_effect_setting_data; }
        }

        //----
        // method
        void Start()
        {
            // 初期化
            m_use_particle = false;
            // Component presence is sampled once, so particle systems or trails added after Start
            // are ignored by every check.
            m_use_trail = false;

            // 構成要素チェック
            ParticleSystem ps_com = gameObject.GetComponentInChildren<ParticleSystem>();
            TrailRenderer tr_com = gameObject.GetComponentInChildren<TrailRenderer>();
            if( ps_com != null ) m_use_particle = true;
            if( tr_com != null ) m_use_trail = true;
        }
        void Update()
        {
            if( !m_initialize )
            {
                return;
            }

            //----
            // 自動消去チェック
            if( m_auto_destroy )
            {
                // どれか一つでもアクティブであれば消さない
                bool ret = true;

                // particle System
                if( m_use_particle )
                {
                    // Auto-destroy needs every particle system to report isStopped and, if there
                    // is a trail, a trail time of zero or less.
                    ret = checkParticleStopedAllLevels( transform );
                }
                if( ret && m_use_trail )
                {
                    ret = checkTrailStoped();
                }

                if( ret )
                {
                    // Returning skips the smooth-destroy and function checks for this frame.
                    DestroyPlayer( false );
                    return;
                }
            }

            //----
            if( m_smooth_destroy )
            {
                bool ret = true;

                // particle System
                if( m_use_particle )
                {
                    // The smooth path checks the live particle count across the whole hierarchy,
                    // so it finishes once the clamped particles have died.
                    ret = checkParticleCountZeroAllLevels( transform );
                }
                if( ret && m_use_trail )
                {
                    ret = checkTrailStoped();
                }

                if( ret )
                {
                    DestroyPlayer( false );
                    return;
                }
            }

            //----
            switch( m_function_type )
            {
                case EffectSettings.FunctionType.NONE: break;
            }
        }

        void LateUpdate()
        {
            //---
            if( m_fix_rotation )
            {
                // LateUpdate runs after every Update, so this overrides any rotation inherited
                // from a parent for the rendered frame.
                transform.eulerAngles = m_fix_rotation_angle;
            }
        }

        void OnDestroy()
        {
            // Runs on both destroy paths and also when other code destroys the object.
            EffectManager.DetachPlayer( this );
        }

        bool checkParticleStopedAllLevels( Transform obj_transform )
        {
            ParticleSystem[] particle_systems = obj_transform.gameObject.GetComponentsInChildren<ParticleSystem>();
            
            // particle systemがひとつも無ければ、動作終了とみなす
            if( particle_systems.Length == 0 )
            {
                return true;
            }

            foreach( ParticleSystem particle in particle_systems )
            {
                // A single system that is still running keeps the whole effect alive.
                if( particle.isStopped == false )
                {
                    return false;
                }
            }
            return true;
        }
        bool checkParticleRendererVisibleAllLevels( Transform obj_transform )
        {
            ParticleSystem[] particle_systems = obj_transform.gameObject.GetComponentsInChildren<ParticleSystem>();

            // particle systemがひとつも無ければ、レンダリング終了
            if( particle_systems.Length == 0 )
            {
                // With no particle systems, visibility falls to the trail check in
                // IsRendererVisible.
                return false;
            }

            foreach( ParticleSystem particle in particle_systems )
            {
                // Renderer.isVisible is true when any camera renders it, so one visible system is
                // enough.
                if( particle.renderer.isVisible )
                {
                    return true;
                }
            }
            return false;
        }
        // すべての子Objが表示しているカウントがゼロかどうかをチェックします
        bool checkParticleCountZeroAllLevels( Transform obj_transform )
        {
            // Walks the transforms by hand; GetChild lists inactive children too, unlike the
            // GetComponentsInChildren calls in the other checks.
            ParticleSystem particle = obj_transform.gameObject.GetComponent<ParticleSystem>();
            // チェック
            if( particle != null )
            {
                // パーティクルが１つでも残っていたらfalse
                if( particle.particleCount > 0 )
                {
                    return false;
                }
            }
            
            // ツリー表現を使って子供もチェックする
            for( int i = 0; i < obj_transform.childCount; ++i )
            {
                // Stops at the first child subtree that still holds a live particle.
                if( !checkParticleCountZeroAllLevels( obj_transform.GetChild( i ) ) )
                {
                    return false;
                }
            }

            return true;
        }
        // すべての子Objが表示しているカウントのEmitterを止める
        void setSmoothDestroyAllLevels( Transform obj_transform )
        {
            ParticleSystem[] particle_systems = obj_transform.gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach( ParticleSystem particle_system in particle_systems )
            {
                // emission変更
                particle_system.emissionRate = 0.0f;
                particle_system.loop = false;

                // パーティクルの死期を早める
                ParticleSystem.Particle[] array = new ParticleSystem.Particle[particle_system.particleCount];
                particle_system.GetParticles( array );
                // 死期を0.1秒
                for ( int i=0; i<array.Length; ++i )
                {
                    if ( array[i].lifetime > PARTICLE_SMOOTH_DEATH_TIME )
                    {
                        array[i].lifetime = PARTICLE_SMOOTH_DEATH_TIME;
                    }
                }
                particle_system.SetParticles( array, particle_system.particleCount );
            }
        }
        // Trailの死亡チェック
        bool checkTrailStoped()
        {
            // The TrailRenderer is looked up on this object and its active children, as in Start.
            TrailRenderer trail = GetComponentInChildren<TrailRenderer>();
            // Any positive trail time keeps the effect alive.
            if( trail.time > 0.0f )
            {
                return false;
            }
            return true;
        }
        // Trailのレンダリングチェック
        bool checkTrailRendererVisible()
        {
            TrailRenderer trail = GetComponentInChildren<TrailRenderer>();
            // Only the first TrailRenderer found is considered.
            return trail.renderer.isVisible;
        }
    }
}
