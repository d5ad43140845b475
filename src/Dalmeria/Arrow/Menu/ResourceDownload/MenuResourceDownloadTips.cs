/*
 * Rotates localized tips on a timer during the download screen. Each key is built from a group
 * chosen by tutorial progress and an index below 100, and an empty text counts as no tip. Start
 * picks a random index that has a tip, then Update advances to the next non-empty index every
 * m_display_second seconds, wrapping from 99 to 0.
 */
using Dalmeria.Arrow.Menu.Tutorial;
using Dalmeria.Arrow.Utility.Miscellaneous;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dalmeria.Arrow.Menu.ResourceDownload
{

    public class MenuResourceDownloadTips : MonoBehaviour
    {

        /// <summary>
        /// Indexes run from 0 to 99.
        /// </summary>
        private const int MESSAGE_COUNT = 100;
        private const string MESSAGE_ID_FORMAT = "TIPS_GROUP_{0:00}_{1:00}";


        private enum ModeType
        {
            PRE_FIRST_BATTLE = 1,
            POST_FIRST_BATTLE = 2,
            NORMAL = 3,
        }


        // --------------------------------------------------


        [SerializeField]
        private Text m_tips_text = null;


        /// <summary>
        /// Serialized but overwritten in Start.
        /// </summary>
        [SerializeField, HideInInspector]
        private int m_message_index = 0;

        [HideInInspector, SerializeField]
        private float m_progress_second = 0.0f;


        /// <summary>
        /// Seconds each tip stays on screen; the range keeps the value above zero.
        /// </summary>
        [Range( float.Epsilon, 60.0f ), SerializeField]
        private float m_display_second = 7.0f;


        // --------------------------------------------------


        public MenuResourceDownloadTips()
        {
        }


        // --------------------------------------------------


        public void Start()
        {
            // Each pass draws below the last pick, for example 100, then 42, then 17, narrowing
            // the range until an index with text is found, because the int Range(1, n) excludes n.
            m_message_index = MESSAGE_COUNT;
            do
            {
                m_message_index = UnityEngine.Random.Range( 1, m_message_index );
            }
            while ( string.IsNullOrEmpty( this.getMessage( m_message_index ) ) );

            // Starting the timer full makes the first Update show a tip at once; because
            // changeMessage advances first, the tip shown is the next non-empty one after the
            // random pick.
            m_progress_second = m_display_second;
        }


        public void Update()
        {
            if ( m_display_second <= m_progress_second )
            {
                m_progress_second = 0.0f;

                this.changeMessage();
            }


            // Time is added after the check, so a new tip appears on the first frame whose
            // accumulated time reaches the limit.
            m_progress_second += Time.deltaTime;
        }


        // --------------------------------------------------


        public void changeMessage()
        {
            this.incrementMessageIndex();
            m_tips_text.text = this.getMessage( m_message_index );
        }


        public void incrementMessageIndex()
        {
            // Searches forward from the current index, wrapping from 99 to 0; if it comes back
            // round to the start without finding text, the index stays as it was.
            int loop_count = m_message_index;
            while ( true )
            {
                ++loop_count;
                if ( MESSAGE_COUNT <= loop_count )
                {
                    loop_count = 0;
                }

                if ( string.IsNullOrEmpty( this.getMessage( loop_count ) ) == false )
                {
                    m_message_index = loop_count;
                    break;
                }

                if ( loop_count == m_message_index )
                {
                    break;
                }
            }
        }


        public string getMessage( int message_index )
        {
            ModeType mode = ModeType.NORMAL;
            // Group 1 applies before BEGINNERS_BATTLE2_D is complete, group 2 until
            // BEGINNERS_EQUIPMENT is, and group 3 afterwards.
            if ( TutorialManager.IsComplete( TutorialManager.Id.BEGINNERS_BATTLE2_D ) == false )
            {
                mode = ModeType.PRE_FIRST_BATTLE;
            }
            else
            if ( TutorialManager.IsComplete( TutorialManager.Id.BEGINNERS_EQUIPMENT ) == false )
            {
                mode = ModeType.POST_FIRST_BATTLE;
            }

            // For example, group 3 and index 7 give "TIPS_GROUP_03_07".
            string message_id = string.Format( MESSAGE_ID_FORMAT, ( int ) mode, message_index );
            string message = LocalizeTable.GetText( message_id );
            return message;
        }


        // --------------------------------------------------

    }

}
