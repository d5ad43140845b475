using UnityEngine;

using Dalmeria.Arrow.Utility.Audio;
using Dalmeria.Arrow.Utility.Residence;

namespace Dalmeria.Arrow.DebugSDK
{
    /// <summary>
    /// ムービーシーン開始用ダミースクリプト
    /// </summary>
    public class DebugMovieTest : MonoBehaviour
    {
    }
}
