using UnityEngine;

/// <summary>
/// Pickup: striking it kills every active mob, without coin drops.
/// </summary>
public class MassKillSpell : mob1
{
    public override void getDamage(float dmg, bool canDropCoin = true)
    {
        foreach (GameObject mob in EnemiesSpawner.instance.mobs)
        {
            if (mob.activeInHierarchy)
            {
                mob1 m = mob.GetComponent<mob1>();
                m.getDamage(m.health, false);
            }
        }
        MobDeathPartyclesSpawner.instance.Spawn(deathParticlesMaterisl, transform.position, true);
        gameObject.SetActive(false);
    }
}
