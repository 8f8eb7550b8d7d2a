// Stand-in for the car-controller library the scripts use (SCC_*): the drivetrain drives its
// rigidbody along the car's heading toward maximumSpeed, brakes and steers; the other parts are
// plain behaviours that the game switches on and off.
using UnityEngine;

public class SCC_Drivetrain : MonoBehaviour
{
    public float maximumSpeed = 100;
    public float engineTorque = 1000;
    public float brakeDeceleration = 50;
    public float steerRate = 60;
    public float inputGas;
    public float inputBrake;
    public float inputSteering;

    /// <summary>Speed in km/h.</summary>
    public float speed => GetComponent<Rigidbody>().velocity.magnitude * 3.6f;

    void FixedUpdate()
    {
        Rigidbody body = GetComponent<Rigidbody>();
        if (body.isKinematic)
        {
            return;
        }
        float dt = Time.fixedDeltaTime;
        Vector3 forward = transform.forward;
        float forwardSpeed = Vector3.Dot(body.velocity, forward);
        Vector3 sideways = body.velocity - forward * forwardSpeed;

        float target = maximumSpeed / 3.6f;
        float rate = engineTorque / body.mass * 5;
        forwardSpeed = forwardSpeed < target
            ? Mathf.Min(target, forwardSpeed + inputGas * rate * dt)
            : Mathf.Max(target, forwardSpeed - rate * dt);
        forwardSpeed = Mathf.Max(0, forwardSpeed - inputBrake * brakeDeceleration * dt);

        Vector3 angles = transform.eulerAngles;
        angles.y += inputSteering * steerRate * dt * Mathf.Clamp01(forwardSpeed / 5);
        transform.eulerAngles = angles;

        body.velocity = transform.forward * forwardSpeed + sideways * Mathf.Clamp01(1 - 3 * dt);
    }
}

public class SCC_AntiRoll : MonoBehaviour
{
}

public class SCC_RigidStabilizer : MonoBehaviour
{
}

public class SCC_Wheel : MonoBehaviour
{
    public Transform wheelModel;
}
