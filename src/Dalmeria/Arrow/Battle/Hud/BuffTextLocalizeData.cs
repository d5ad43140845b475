/*
 * Holds the sprite tables for buff texts and message texts, indexed by the integer value of the
 * buff or message id; the buff table has 16 slots and the message table has 6.
 */
namespace Dalmeria.Arrow.Battle.Hud
{
    public class BuffTextLocalizeData : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Sprite[] buff_sprites = new UnityEngine.Sprite[16];
        public UnityEngine.Sprite[] message_sprites = new UnityEngine.Sprite[6];

        public UnityEngine.Sprite GetBuffSprite(BattleHudBuffIcons.BuffID id)
        {
            return buff_sprites[(int)id];
        }

        public UnityEngine.Sprite GetMessageSprite(BattleHudBuffIcons.MessageID id)
        {
            return message_sprites[(int)id];
        }
    }
}
