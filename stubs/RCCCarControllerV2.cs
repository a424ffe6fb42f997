// Stand-in for RCCCarControllerV2, an outside vehicle-controller script: only the steering flags that
// the game's scripts set; no driving.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool useAccelerometerForSteer;
    public bool steeringWheelControl;
}
