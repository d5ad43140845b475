/*
 * Plays a character's counter cut-in: Setup assigns the character and sprite, OnCallVoice plays
 * that character's counter voice, and IsEnd polls the animator.
 */
namespace Dalmeria.Arrow.Battle
{
    using UnityEngine;
    using UnityEngine.UI;

    public class BattleCounterChanceCutin : MonoBehaviour
    {
        [SerializeField]
        private Animator m_animator;
        [SerializeField]
        private Image m_chara_cutin_image;
        private BattleCharacter m_character;

        public bool IsEnd()
        {
            // nameHash 0 means no transition is under way, so the current state is used; otherwise
            // the incoming state is used. normalizedTime at or above 1 means one full play.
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

        public void OnCallVoice()
        {
            // Does nothing before Setup; a CharacterName of X gives the voice VO_B_X_COUNTER_00.
            if (this.m_character != null)
            {
                this.m_character.PlayVoice("VO_B_" + this.m_character.CharacterName + "_COUNTER_00", true);
            }
        }

        public void Setup(BattleCharacter character, Sprite cutin)
        {
            this.m_character = character;
            this.m_chara_cutin_image.sprite = cutin;
        }
    }
}
