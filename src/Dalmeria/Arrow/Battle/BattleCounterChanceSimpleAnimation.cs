/*
 * Toggles an object holding an Animator: StartAnimation and EndAnimation show and hide it, and
 * IsEnd reports when playback has finished.
 */
namespace Dalmeria.Arrow.Battle
{
    using UnityEngine;

    public class BattleCounterChanceSimpleAnimation : MonoBehaviour
    {
        [SerializeField]
        private Animator m_animator;

        public void EndAnimation()
        {
            base.gameObject.SetActive(false);
        }

        public bool IsEnd()
        {
            // Uses the incoming state during a transition, otherwise the current one;
            // normalizedTime of 1 or more counts as finished.
            AnimatorStateInfo nextAnimatorStateInfo = this.m_animator.GetNextAnimatorStateInfo(0);
            if (nextAnimatorStateInfo.nameHash == 0)
            {
                nextAnimatorStateInfo = this.m_animator.GetCurrentAnimatorStateInfo(0);
            }
            if (nextAnimatorStateInfo.normalizedTime >= 1f)
            {
                return true;
            }
            return false;
        }

        public void StartAnimation()
        {
            base.gameObject.SetActive(true);
        }
    }
}
