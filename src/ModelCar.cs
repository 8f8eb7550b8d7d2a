/*
 * Display car moved by plain physics. Init rewinds its position tween and stops the body,
 * FixedUpdate pushes it forward while active is set, and landing on an object tagged Table replays
 * the tween from the start.
 */
using UnityEngine;

public class ModelCar : AEntity
{
    public TweenPosition tweenPosition;

    private Rigidbody mRigidbody;

    public Rigidbody Rigidbody
    {
        get
        {
            if (mRigidbody == null)
            {
                mRigidbody = GetComponent<Rigidbody>();
            }
            return mRigidbody;
        }
    }

    public bool active;

    public override void Init()
    {
        // Looked up again on every Init, inactive children included; if no tween exists, the next
        // call throws.
        tweenPosition = GetComponentInChildren<TweenPosition>(true);
        tweenPosition.ResetToBeginning();
        active = false;
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Table")
        {
            if (tweenPosition != null)
            {
                tweenPosition.ResetToBeginning();
                tweenPosition.PlayForward();
            }
        }
    }

    private void FixedUpdate()
    {
        if (active)
        {
            // A steady acceleration of 15 along the car's own forward axis, which does not depend
            // on mass.
            Rigidbody.AddForce(transform.forward * 15, ForceMode.Acceleration);
        }
    }

    public override void OnDestroyed()
    {
        // Moves the car back to the world origin when it is removed.
        this.transform.position = Vector3.zero;
        this.transform.rotation = Quaternion.identity;
    }
}
