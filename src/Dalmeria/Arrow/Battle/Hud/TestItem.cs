/*
 * Each frame moves this UI element over the screen position of character index 2 in the party from
 * GetParty(false). It turns the character's world position into viewport coordinates and scales
 * them by the parent canvas size.
 */
using UnityEngine;

namespace Dalmeria.Arrow.Battle.Hud {
    public class TestItem : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // The character is looked up every frame, and nothing moves while it is null.
            BattleCharacter c = BattleSystemManager.GetInstance().GetParty( false ).GetCharacter( 2 );

            if( c != null )
            {
                Transform target = c.gameObject.transform;
                Camera camera = BattleSystemManager.GetInstance().MainCamera.GetComponent<Camera>();
                Canvas canvas = GetComponentInParent<Canvas>();
                Vector2 parentSize = canvas.GetComponent<RectTransform>().sizeDelta;

                Vector3 tgtVPoint = camera.WorldToViewportPoint( target.position );

                {
                    RectTransform rt = GetComponent<RectTransform>();
                    rt.anchorMax = Vector2.zero;
                    rt.anchorMin = Vector2.zero;
                    // Both anchors sit at the parent's bottom-left, so anchoredPosition is
                    // measured from that corner: viewport (0.5, 0.25) on a 1280x720 canvas gives
                    // (640, 180).
                    rt.anchoredPosition = new Vector2( parentSize.x * tgtVPoint.x, parentSize.y * tgtVPoint.y );
                }


            }
        }
    }
}
