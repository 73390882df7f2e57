/*
 * Orbits the object around target every frame while keeping it aimed at target; Start copies the
 * starting angles and freezes any Rigidbody's rotation.
 */
using UnityEngine;



public class RotateCam : MonoBehaviour
{

    public Transform target;
    public float distance = 2.0f;

    public float xSpeed = 20.0f;
    public float ySpeed = 20.0f;

    public float yMinLimit = -90f;
    public float yMaxLimit = 90f;

    public float distanceMin = 10f;
    public float distanceMax = 10f;

    private float rotationYAxis = 0.0f;
    private float rotationXAxis = 0.0f;

    private float velocityX = 0.0f;
    private float velocityY = 0.0f;

    public float smoothTime = 2f;

    // Use this for initialization

    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }

          
        
    }

    void Update()
    {


        // Unity's bool check is false for a null or destroyed target, so the camera holds still
        // then.
        if (target)
        {
            // Turns 20 degrees per second about world up: at 60 fps, deltaTime ≈ 0.0167 gives
            // about 0.33 degrees a frame, so a full orbit takes 18 seconds.
            transform.RotateAround(target.transform.position, Vector3.up, 20 * Time.deltaTime);
            transform.LookAt(target);
        }
    }
}
