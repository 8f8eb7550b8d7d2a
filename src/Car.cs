/*
 * Drives one vehicle from controller orders and tracks its health, crashes and near-miss scoring.
 * Each frame, Update reads power, turn and brake from the controller and feeds them to the
 * SCC_Drivetrain. It switches the speed cap between startSpeed and maxSpeed, steers toward a
 * target heading and applies any timed sideways skid. A hit from an AI car costs one HP and starts
 * a short grace period; reaching zero ends the game and clears Alive, which fires the end-of-run
 * event once. UpdateCarInfo must run before driving, so that speeds, torque, turn angle and HP
 * come from CarManager.
 */
using ControlOrder;
using UnityEngine;

public class Car : AEntity
{
    public IController<Car, CarOrder> controller;
    /// <summary>
    /// End-of-run callback that fires at most once: it is called with false on death or true at the
    /// End trigger, then cleared.
    /// </summary>
    private GameEvent<bool> onCrash;

    public AudioClip travel;
    public AudioClip carCrash;
    public AudioClip nearMiss;

    private bool alive;
    public float startSpeed;
    private float maxSpeed;
    private float power;
    private float turnMaxAngle;
    private int hp;
    private int hpMax;

    [SerializeField]
    private float skiddingTime = 0;
    public int carIndex;

    private bool isTravelSound;
    private bool isCollision = false;

    /// <summary>
    /// Seconds after a counted crash during which further AI car hits cost no HP.
    /// </summary>
    private float collisionRecovery = 0.5f;

    private float collisionTime;

    public bool Alive
    {
        get
        {
            return alive;
        }
        set
        {
            // Runs only when the value actually changes, so setting the same value again neither
            // fires the event again nor re-rolls the wheels.
            if (alive != value)
            {
                if (!value && onCrash != null)
                {
                    onCrash(false);
                    onCrash = null;
                }

                // disable/enable anti-roll bar
                GetComponent<SCC_AntiRoll>().enabled = value;
                // disable/enable rigidbodystabilizer
                GetComponent<SCC_RigidStabilizer>().enabled = value;
                // disable/enable wheels
                foreach (var wheel in GetComponentsInChildren<SCC_Wheel>(true))
                {
                    bool wheelActive = value;
                    // hide wheels with 50% once dead
                    if (!value)
                    {
                        // On death each wheel stays visible with a probability of one half;
                        // setting Alive back to true turns every wheel on again.
                        wheelActive = Random.value > 0.5f;
                    }
                    wheel.gameObject.SetActive(wheelActive);
                    wheel.wheelModel.gameObject.SetActive(wheelActive);
                }
                alive = value;
            }
        }
    }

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

    private SCC_Drivetrain drivetrain;

    public SCC_Drivetrain Drivetrain
    {
        get
        {
            if (drivetrain == null)
            {
                drivetrain = GetComponent<SCC_Drivetrain>();
            }
            return drivetrain;
        }
    }

    public void SetEvent(GameEvent<bool> gameEvent)
    {
        onCrash = gameEvent;
    }

    [SerializeField]
    private Transform slidingRoot;

    private System.Collections.Generic.List<Rigidbody>
    lastFrameHit = new System.Collections.Generic.List<Rigidbody>();

    private void DoHit()
    {
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "AICar")
        {
            if (Alive)
            {
                if(!isCollision)
                {
                    // Starts the grace period, and CollisionTime in Update clears isCollision
                    // about collisionRecovery seconds later. For example, two hits 0.3 s apart
                    // cost one HP, while two hits 0.6 s apart cost two.
                    collisionTime = collisionRecovery;
                    isCollision = true;
                    if (!GameManagers.Current.IsOver)
                    {
                        if (HpIs0())
                        {
                            GameManagers.Current.IsOver = true;
                            Alive = false;
                        }
                    }
                }

                // The sound and the shove on the AI car happen on every contact, even inside the
                // grace period. The shove is a velocity change of 20 pointing away from this car
                // and tilted upward.
                GameManagers.Current.SoundManager.PlaySound(carCrash);
                collision.rigidbody.AddForce(
                    ((collision.transform.position - transform.position).normalized + Vector3.up).normalized * 20, ForceMode.VelocityChange
                );
            }
        }

        if (collision.transform.tag == "Roads")
        {
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The IsOver check counts the finish only once, and only if a crash has not already ended
        // the game.
        if (other.transform.tag == "End" && !GameManagers.Current.IsOver)
        {
            GameManagers.Current.IsOver = true;
            if (onCrash != null)
            {
                onCrash(true);
                onCrash = null;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (alive && other.transform.tag == "AICar")
        {
            // Counts as a near miss only when this car is further along z than the AI car at the
            // moment their trigger contact ends; each such pass adds 100 gold.
            if (transform.position.z > other.transform.position.z)
            {
                GameManagers.Current.SoundManager.PlaySound(nearMiss);
                GameManagers.Current.GameGold += 100;
                GameManagers.Current.GoUpdateGold(GameManagers.Current.GameGold);
                GameManagers.Current.AddGold("超车+100", GameManagers.Current.CurrentPlayer.transform.position);
            }
        }
    }

    public override void Init()
    {
        isCollision = false;

        // Zeroing the velocities and rotation makes the car start still and upright; Alive = true
        // also turns the stabilisers and wheels back on.
        Rigidbody.isKinematic = true;
        Rigidbody.velocity = Vector3.zero;
        Rigidbody.angularVelocity = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        Alive = true;
    }

    public void UpdateCarInfo()
    {
        startSpeed = GameManagers.Current.CarManager.carInfo[carIndex].startSpeed;
        maxSpeed = GameManagers.Current.CarManager.GetMaxSpeedById(carIndex);
        // The car starts capped at startSpeed, and Update raises the cap to maxSpeed only while
        // power is applied.
        Drivetrain.maximumSpeed = startSpeed;

        power = GameManagers.Current.CarManager.GetPowerById(carIndex);
        // For example, a power of 1.5 gives an engine torque of 1500.
        Drivetrain.engineTorque = 1000 * power;

        turnMaxAngle = GameManagers.Current.CarManager.carInfo[carIndex].turnAngle;

        hp = GameManagers.Current.CarManager.GetHPById(carIndex);
        // Shows the starting HP on screen; HpIs0 then reports each loss through UpdateHP.
        GameManagers.Current.ShowHP(hp);
    }

    public void InitTravelSound()
    {
        isTravelSound = true;
    }

    public override void OnDestroyed()
    {
    }

    public void Stop(Car currentPlayer)
    {
        // Affects only the given player car. With startSpeed at 0, its speed cap drops to zero
        // whenever power is not held.
        if (this == currentPlayer)
        {
            startSpeed = 0;
        }
    }

    private void Update()
    {
        float power = 0;
        float order_Brake = 0f;
        float order_Turn = 0;
        // Gas is always full, and speed is limited through maximumSpeed instead. Braking is scaled
        // to a fifth of the controller value.
        Drivetrain.inputGas = 1.0f;
        // A dead car, or one with no controller, gets zero power, turn and brake, so it runs at
        // the startSpeed cap with no steering.
        if (controller != null && Alive)
        {
            power = controller.GetOrder(this, CarOrder.Power);
            order_Turn = controller.GetOrder(this, CarOrder.Turn);
            order_Brake = controller.GetOrder(this, CarOrder.Brake) * 0.2f;
        }
        Drivetrain.inputBrake = order_Brake;
        if (isTravelSound)
        {
            isTravelSound = false;
            GameManagers.Current.SoundManager.PlaySound(travel);
        }
        GameManagers.Current.SoundManager.SetAccelerate(power > 0);
        if (power > 0 && order_Brake <= 0)
        {
            Drivetrain.maximumSpeed = maxSpeed;
        }
        else
        {
            Drivetrain.maximumSpeed = startSpeed;
        }

        // This is the signed gap between the current heading and the target heading order_Turn *
        // turnMaxAngle. For example, with turnMaxAngle 30 and left held, the target is -30; at
        // heading 10 the gap is -40, so steering is -min(1, 40/30) = -1. With no input at heading
        // 10 the gap is -10 and steering is -1/3, which turns the car back to straight.
        float turnAngle =
        Mathf.DeltaAngle(
            transform.eulerAngles.y,
            order_Turn * turnMaxAngle);

        // A gap of 0.1 degrees or less, or a dead car, gives zero steering.
        if (Mathf.Abs(turnAngle) > 0.1f && Alive)
        {
            Drivetrain.inputSteering =
            Mathf.Sign(turnAngle) *
            Mathf.Min(1, Mathf.Abs(turnAngle) / turnMaxAngle);
        }
        else
        {
            Drivetrain.inputSteering = 0;
        }

        if (skiddingTime > 0 && Alive)
        {
            skiddingTime -= Time.deltaTime;
            // Over the two seconds set by StartSkidding, sin(skiddingTime*π) is negative while
            // skiddingTime is between 2 and 1 and positive below 1. So slidingRoot is pushed one
            // way and then the other, with a strength of drivetrain speed divided by 3.6 and
            // halved.
            Rigidbody.AddForceAtPosition(
                slidingRoot.right *
                Mathf.Sin(skiddingTime * Mathf.PI) *
                Drivetrain.speed / 3.6f / 2,
                slidingRoot.position, ForceMode.Acceleration
            );
        }

        DoHit();

        CollisionTime();
    }

    public void InitSkidding()
    {
        skiddingTime = 0.0f;
    }

    public void StartSkidding()
    {
        skiddingTime = 2;
    }

    private bool HpIs0()
    {
        // Lowers hp by one and reports the new value; the method returns true only when hp is now
        // exactly 0.
        hp--;
        GameManagers.Current.UpdateHP(hp);
        if (hp == 0)
        {
            return true;
        }

        return false;
    }

    //碰撞检测
    private void CollisionTime()
    {
        if (isCollision)
        {
            // Clears the flag on the first frame after the timer falls below zero.
            if (collisionTime < 0)
            {
                isCollision = false;
            }
            else
            {
                collisionTime -= Time.deltaTime;
            }
        }
    }
}
