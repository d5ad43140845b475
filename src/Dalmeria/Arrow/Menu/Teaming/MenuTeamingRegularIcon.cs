/*
 * Holds the state of one regular team-slot icon: a unit id, a user id and a world value set by the
 * caller. A tap is reported through OnFinished. Appearance changes are driven through bools on the
 * GameObject's Animator: SettingAnimation raises "IsFadeIn" and ResettingAnimation raises
 * "IsFadeOut". The private end methods clear those bools, and endFadeOut also destroys the icon.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingRegularIcon : MonoBehaviour
    {
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();

        private OnFinishedEvent m_on_animation_finished = new OnFinishedEvent();

        private int m_unit_id;
        private long m_user_id;

        private int m_world;

        public OnFinishedEvent OnFinished
        {
            get { return m_on_finished; }
            set { m_on_finished = value; }
        }

        public OnFinishedEvent OnAnimationFinished
        {
            get { return m_on_animation_finished; }
            set { m_on_animation_finished = value; }
        }

        public int UnitId
        {
            get { return m_unit_id; }
            set { m_unit_id = value; }
        }

        public long UserId
        {
            get { return m_user_id; }
            set { m_user_id = value; }
        }

        public int World
        {
            get { return m_world; }
            set { m_world = value; }
        }


        [Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType>
        {

        }

        public enum ResultType
        {
            ON_ICON = 0,
            ON_ANIM,
            NUM,
        }

        public void Awake()
        {

        }

        public void OnIcon()
        {
            // Only ON_ICON is raised here; OnAnimationFinished is never invoked by this class.
            OnFinished.Invoke(ResultType.ON_ICON);
        }

        public void SettingAnimation()
        {
            startFadeIn();
        }

        /// <summary>
        /// The time argument is ignored, so the fade-out length comes entirely from the Animator.
        /// </summary>
        public void ResettingAnimation(int time)
        {
            startFadeOut();
        }

        private void startFadeIn()
        {
            // The Animator is looked up again on each call; without one, GetComponent returns null
            // and SetBool throws.
            gameObject.GetComponent<Animator>().SetBool("IsFadeIn", true);
        }

        private void startFadeOut()
        {
            gameObject.GetComponent<Animator>().SetBool("IsFadeOut", true);
        }

        private void endFadeIn()
        {
            gameObject.GetComponent<Animator>().SetBool("IsFadeIn", false);
        }

        private void endFadeOut()
        {
            gameObject.GetComponent<Animator>().SetBool("IsFadeOut", false);
            // Unity defers Destroy until the end of the current frame, so callers holding this
            // icon must drop their reference after the fade-out ends.
            Destroy(gameObject);
        }
        
    }
}
