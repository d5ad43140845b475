using System.Collections.Generic;
using System.Linq;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルド詳細情報
    /// </summary>
    public class GuildDetail : GuildInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GuildDetail()
        {
            // GuildId and GuildIconId are set here because the base constructor leaves them at
            // their default values.
            GuildId = 0;
            GuildIconId = 0;
            GuildPoint = 0;
            MemberMax = 0;
            Members = new List<GuildMemberInfo>();
        }

        /// <summary>
        /// ギルドポイント
        /// </summary>
        public int GuildPoint { get; set; }

        /// <summary>
        /// メンバー数上限
        /// </summary>
        public int MemberMax { get; set; }

        /// <summary>
        /// メンバー
        /// </summary>
        public List<GuildMemberInfo> Members { get; set; }

        /// <summary>
        /// メンバー数
        /// </summary>
        public override int MemberNum
        {
            // The count always comes from the Members list, so assignments to MemberNum, including
            // the one from the base constructor, are ignored. Setting Members to null makes this
            // throw.
            get { return Members.Count(); }
            set {}
        }

        /// <summary>
        /// ギルド加入申請数
        /// </summary>
        public int ApplyUserNum { get; set; }
    }
}
