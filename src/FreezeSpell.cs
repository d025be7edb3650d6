using UnityEngine;

/// <summary>
/// Pickup: striking it starts a freeze.
/// </summary>
public class FreezeSpell : mob1
{
    public override void getDamage(float dmg, bool canDropCoin = true)
    {
        SpellsCtr.instance.Freeze();
        gameObject.SetActive(false);
    }
}
