using UnityEngine;

/// <summary>
/// Pickup dropped by the king: striking it collects its coins.
/// </summary>
public class CoinPickup : mob1
{
    public override void getDamage(float dmg, bool canDropCoin = true)
    {
        DropCoins(true);
        gameObject.SetActive(false);
    }
}
