/*
 * Oil slick prop that makes any live car entering its trigger skid and plays the brake clip
 * through the shared SoundManager.
 */
using UnityEngine;

/// <summary>
/// 油
/// </summary>
public class Oil : AEntity {

    public AudioClip brake;

    public override void Init()
    {
    }

    public override void OnDestroyed()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // GetComponentInParent lets a hit on any child collider of the car count.
        Car car = other.GetComponentInParent<Car>();
        if(car != null && car.Alive)
        {
            car.StartSkidding();
            GameManagers.Current.SoundManager.PlaySound(brake);
        }
    }
}
