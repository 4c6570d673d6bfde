// Stand-in for the PlayHardwareMovieClassPro iOS movie plugin (native player not available here): the game only holds a reference to it.
using UnityEngine;

/// <summary>
/// iOS movie player component; the Android game never plays through it.
/// </summary>
public class PlayHardwareMovieClassPro : MonoBehaviour
{
}
