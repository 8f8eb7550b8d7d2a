/*
 * Coin pickup. When a living car's collider enters the trigger while gold-by-time is on, it adds
 * this coin's Gold value to the run total, updates the gold display, shows a "+N" popup and
 * removes itself.
 */
using UnityEngine;

public class Coins : AEntity
{
    public AudioClip earnedCoin;

    [SerializeField]
    private int Gold;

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
            // While IsAddGoldByTime is false the coin stays in place, so it can still be collected
            // later.
            if (GameManagers.Current.IsAddGoldByTime)
            {
                GameManagers.Current.SoundManager.PlaySound(earnedCoin);
                GameManagers.Current.GameGold += Gold;
                GameManagers.Current.GoUpdateGold(GameManagers.Current.GameGold);
                GameManagers.Current.AddGold("+" + Gold.ToString(), transform.position);
                DestroyEntity();
            }
        }
    }
}
