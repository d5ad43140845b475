using UnityEngine;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルド情報
    /// </summary>
    public class GuildInfo
    {
        /// <summary>
        /// メンバー数
        /// </summary>
        private int m_memver_num;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GuildInfo()
        {
            GuildName = string.Empty;
            CountryId = 0;
            GuildMessage = string.Empty;
            JoinType = GuildJoinType.OPEN;
            JoinLevel = 0;
            JoinStatus = 0;
            // This is a virtual call in the constructor, so subclasses that override the setter
            // get it before their own constructor runs.
            MemberNum = 0;
        }

        /// <summary>
        /// ディープコピー用コンストラクタ
        /// </summary>
        /// <param name="from">コピー元</param>
        public GuildInfo(GuildInfo from)
        {
            // The fields are copied one by one. Strings are immutable, so sharing them is fine,
            // but a derived object copied this way loses its subclass data.
            GuildId = from.GuildId;
            GuildName = from.GuildName;
            GuildIconId = from.GuildIconId;
            CountryId = from.CountryId;
            GuildMessage = from.GuildMessage;
            JoinType = from.JoinType;
            JoinLevel = from.JoinLevel;
            JoinStatus = from.JoinStatus;
            MemberNum = from.MemberNum;
        }

        /// <summary>
        /// ギルドID
        /// </summary>
        public int GuildId { get; set; }

        /// <summary>
        /// ギルド名
        /// </summary>
        public string GuildName { get; set; }

        /// <summary>
        /// ギルドアイコンID
        /// </summary>
        public int GuildIconId { get; set; }

        /// <summary>
        /// 所属している国
        /// </summary>
        public int CountryId { get; set; }

        /// <summary>
        /// ギルドメッセージ
        /// </summary>
        public string GuildMessage { get; set; }

        /// <summary>
        /// ギルド加入区分
        /// </summary>
        public GuildJoinType JoinType { get; set; }

        /// <summary>
        /// ギルド加入条件
        /// </summary>
        public int JoinLevel { get; set; }

        /// <summary>
        /// ギルド加入状態
        /// </summary>
        public int JoinStatus { get; set; }

        /// <summary>
        /// メンバー数
        /// </summary>
        public virtual int MemberNum
        {
            // This backing field is only used when a subclass does not override MemberNum.
            get { return m_memver_num; }
            set { m_memver_num = value; }
        }
    }
}
