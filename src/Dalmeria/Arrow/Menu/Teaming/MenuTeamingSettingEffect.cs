/*
 * Plays a moving effect. StartAnimation sets the Animator's "IsStart" bool and starts a coroutine
 * that slides the object's local position from prev_pos to next_pos, one equal step per frame over
 * time frames. OnFinished with ON_ANIM is raised only by the private EndEffectAnimation, which the
 * coroutine does not call. For that reason, the end of the slide is not reported through the
 * event.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingSettingEffect : MonoBehaviour
    {
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();

        private OnFinishedEvent m_on_animation_finished = new OnFinishedEvent();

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

        public void StartAnimation(Vector2 prev_pos, Vector2 next_pos, int time)
        {
            startEffectAnimation();
            StartCoroutine(startSettingAnimation(prev_pos, next_pos, time));
        }

        private void startEffectAnimation()
        {
            gameObject.GetComponent<Animator>().SetBool("IsStart", true);
        }

        private void EndEffectAnimation()
        {
            OnFinished.Invoke(ResultType.ON_ANIM);
        }

        private IEnumerator startSettingAnimation(Vector2 prev_pos, Vector2 next_pos,int time)
        {
            float sub_x = next_pos.x - prev_pos.x;
            float sub_y = next_pos.y - prev_pos.y;

            Vector2 now_pos = prev_pos;

            // Counting starts at 1, so the first frame already moves and the last step lands
            // exactly on next_pos. With time 4 and x going from 0 to 100, x becomes 25, 50, 75,
            // then 100. If time is 0 or less, the loop is skipped and the object stays where it
            // was.
            for (int i = 1; i <= time; i++)
            {
                // sub_x * i is a float, so the division by the int time is done in floating point.
                now_pos.x = prev_pos.x + (sub_x * i / time);
                now_pos.y = prev_pos.y + (sub_y * i / time);
                // Assigning a Vector2 to localPosition sets z to 0.
                gameObject.transform.localPosition = now_pos;
                yield return null;
            }

            yield break;
        }
    }
}
