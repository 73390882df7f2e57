// Stand-in for the car controller package (no registry serves it): only what the scripts set.
using UnityEngine;

public class RCC_Settings
{
    public bool useSteeringWheelForSteering, useAccelerometerForSteering;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float handbrakeInput;
}

public class RCC_Camera : MonoBehaviour
{
    public RCC_CarControllerV3 playerCar;
}
