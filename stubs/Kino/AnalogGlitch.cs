// Stand-in for Kino.AnalogGlitch: the camera glitch image effect; only its enabled state is kept, nothing is drawn.
using UnityEngine;

namespace Kino
{
    public class AnalogGlitch : MonoBehaviour
    {
    }
}
