using Dalmeria.Arrow.Menu.Common;
using Dalmeria.Arrow.Menu.Guild;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルドメンバー情報
    /// </summary>
    public class GuildMemberInfo : PersonBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GuildMemberInfo()
        {
            // Every member starts with zero login time, points and raid count, and with the MEMBER
            // role until set otherwise.
            LastLogin = 0;
            Point = 0;
            RaidNum = 0;
            Role = GuildMemberRole.MEMBER;
        }
        /// <summary>
        /// 最終ログイン
        /// </summary>
        public long LastLogin { get; set; }
        /// <summary>
        /// ギルドポイント
        /// </summary>
        public int Point { get; set; }
        /// <summary>
        /// 受諾したクエスト数
        /// </summary>
        public int RaidNum { get; set; }
        /// <summary>
        /// ロール
        /// </summary>
        public GuildMemberRole Role { get; set; }
    }
}
