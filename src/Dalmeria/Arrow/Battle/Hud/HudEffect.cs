/*
 * Places a HUD effect over a given display object, then moves it onto the battle HUD's effect
 * canvas while keeping its on-screen position. The effect destroys itself when OnComplete is
 * called.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud {
    /// <summary>
    /// HUD上に表示するエフェクト。
    /// アニメ終了時に自身を破棄する。
    /// </summary>
    public class HudEffect : MonoBehaviour
    {
        /// <summary>アニメが終了</summary>
        public void OnComplete()
        {
            // Destroys the whole effect object, not just this component.
            Destroy( this.gameObject );
        }

        /// <summary>
        /// 初期化する
        /// </summary>
        /// <param name="parent">エフェクトを配置する表示物</param>
        public void Initialize( Transform parent )
        {
            // 表示物の位置に合わせてから、エフェクト用キャンバスへ付け替える
            RectTransform rectTf = GetComponent<RectTransform>();
            // The effect is first parented under the display object, centered on it at unit scale,
            // to pick up its position.
            rectTf.SetParent( parent );
            rectTf.anchoredPosition = Vector2.zero;
            rectTf.localScale = Vector3.one;
            {
                // Passing true keeps the world position just taken from parent, so the effect
                // stays over the display object while drawn on the effect canvas.
                rectTf.SetParent( BattleHud.GetInstance().effect_canvas.GetComponent<RectTransform>(), true );
            }

            // 表示を有効にする
            gameObject.SetActive( true );
        }
    }
}
