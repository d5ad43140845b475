/*
 * Applies one sprite to every UI Image on this object and its active children; a null sprite only
 * logs a warning and leaves all the images unchanged.
 */
using Dalmeria.Arrow.Utility.Debug;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Battle
{
    public class BattleBossStartInEffTexSupport : MonoBehaviour
    {
        public void SetSprite(Sprite sprite)
        {
            Image[] arr_image = gameObject.GetComponentsInChildren<Image>();
            if(sprite == null)
            {
                DebugLog.System("BattleBossStartInEffTexSupport no sprite", DebugLog.Level.WARNING);
                return;
            }
            for (int i = 0; i < arr_image.Length; i++)
            {
                arr_image[i].sprite = sprite;
            }
        }
    }
}
