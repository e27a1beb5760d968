// The camera rig's component (Game.cameraFlex): Game and UIManager move and read its transform; no own members.
using UnityEngine;

namespace Assets.CommonB.UI {

    public class FlexibleCamera : MonoBehaviour {
    }
}
