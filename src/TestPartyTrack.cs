using UnityEngine;
using Dalmeria.Arrow.Sdk.ProductDefinition;
using Dalmeria.Arrow.Sdk.Scene.PartyTrackSequence;

/// <summary>
/// Empty behaviour; it has no fields or callbacks.
/// </summary>
class TestPartyTrack : MonoBehaviour
{
}
