// Stand-in for the Google VR SDK: the viewer holds whether stereo (VR) mode is on; the controller
// state is only named by an interface of the game's.
using UnityEngine;

public class GvrViewer : MonoBehaviour
{
    public bool VRModeEnabled;
}

namespace Gvr.Internal
{
    public class ControllerState
    {
    }
}
