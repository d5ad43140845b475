using Dalmeria.Arrow.Menu.Common;
using UnityEngine;

namespace Dalmeria.Arrow.Menu.Guild
{
    /// <summary>
    /// ギルド加入申請者情報
    /// </summary>
    public class ApplicantInfo : PersonBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ApplicantInfo()
        {
            // 0 means no world has been set; the join request is tied to the world stored here.
            WorldID = 0;
        }

        /// <summary>
        /// ワールドID
        /// </summary>
        /// <remarks>
        /// ワールド切り替え時にギルド加入申請リセットする機能で使用
        /// </remarks>
        public int WorldID { get; set; }
    }
}
