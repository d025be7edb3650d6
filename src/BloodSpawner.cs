/*
 * Plays the hero's blood particle system, reached through the static instance set in Awake.
 */
using UnityEngine;

public class BloodSpawner : MonoBehaviour
{
    public ParticleSystem blood;

    public static BloodSpawner instance;

    private void Awake()
    {
        instance = this;
    }

    public void Spawn()
    {
        blood.Play();
    }
}
