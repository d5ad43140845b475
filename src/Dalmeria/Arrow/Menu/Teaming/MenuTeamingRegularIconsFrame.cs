/*
 * Gives the world or local position of one frame slot from the inspector-assigned array, selected
 * by index (0 by default); an index outside the array throws, and the z component is dropped by
 * the Vector2 conversion.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingRegularIconsFrame : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] m_icon_frames;

        public void Awake()
        {

        }

        public Vector2 GetPosition(int num = 0)
        {
            return m_icon_frames[num].transform.position;
        }

        public Vector2 GetLocalPosition(int num = 0)
        {
            return m_icon_frames[num].transform.localPosition;
        }
    }
}
