/*
 * Fuel pickup. When a living car touches it, it extends the game time through GameManagers, shows
 * the new energy time, plays a buzz and removes itself.
 */
using UnityEngine;

public class Energy : AEntity
{
    public AudioClip energyBuzz;

    public override void Init()
    {
    }

    public override void OnDestroyed()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        var car = other.GetComponentInParent<Car>();
        if (car != null && car.Alive)
        {
            GameManagers.Current.AddGameTime();
            GameManagers.Current.UpdateEnergyTime(GameManagers.Current.PropManager.energyTime);
            GameManagers.Current.SoundManager.PlaySound(energyBuzz);
            DestroyEntity();
        }
    }
}
