using System.Collections.Generic;
using Dalmeria.Arrow.Menu.Common;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルドの状態一覧情報(自キャラ中心)
    /// </summary>
    public class GuildStatus
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GuildStatus()
        {
            // A null GuildDetail means the player belongs to no guild, which IsJoined reads.
            GuildDetail = null;
            // The request list always starts as an empty list, not null, and outside code cannot
            // replace it, only change its contents.
            ApplyGuilds = new List<GuildInfo>();
            // Creation costs 50 gems until another value is assigned.
            GuildBuyGem = 50;
            RespectNum = 0;
            // RespectMax starts at 1 rather than 0, so the limit is never zero before real values
            // arrive.
            RespectMax = 1;
            RecieveMoney = 0;
        }

        /// <summary>
        /// ギルドに加入済みか確認
        /// </summary>
        public bool IsJoined
        {
            get { return GuildDetail != null; }
        }

        /// <summary>
        /// 自分が所属するギルド.無所属の場合はnull
        /// </summary>
        public GuildDetail GuildDetail { get; set; }

        /// <summary>
        /// 自分が加入申請を行ったギルドのリスト
        /// </summary>
        public List<GuildInfo> ApplyGuilds { get; protected set; }

        /// <summary>
        /// ギルド作成にかかるジェム
        /// </summary>
        public int GuildBuyGem { get; set; }

        /// <summary>
        /// リスペクト加算制限数
        /// </summary>
        public int RespectNum { get; set; }

        /// <summary>
        /// リスペクト加算制限値
        /// </summary>
        public int RespectMax { get; set; }

        /// <summary>
        /// 獲得資金
        /// </summary>
        public int RecieveMoney { get; set; }
    }
}
