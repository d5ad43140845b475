/*
 * Declares DebugRemoteNotiTest, a MonoBehaviour with no members, so attaching it adds no behavior.
 */
using UnityEngine;

namespace Dalmeria.Arrow.DebugSDK
{
    public class DebugRemoteNotiTest : MonoBehaviour
    {
		
    }
}
