/*
 * Pools death-effect objects for mobs. Spawn reuses the first inactive object from pars for
 * regular effects or from bpars for bomb effects, and instantiates and adds a new one only when
 * none is free. Regular effects are rotated to face away from the player or from a given killer
 * position, while bomb effects keep their current rotation (new ones start with identity). Each
 * spawn gives the object's Renderer the dying mob's material. Nothing here deactivates pooled
 * objects; an object becomes reusable once it is inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobDeathPartyclesSpawner : MonoBehaviour
{
    public GameObject particle;
    public GameObject bombParticle;
    public List<GameObject> pars;
    public List<GameObject> bpars;

    public static MobDeathPartyclesSpawner instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// This overload always uses the regular pool and aims the effect away from killerPos instead
    /// of from the player.
    /// </summary>
    public void Spawn(Material material, Vector3 pos, Vector3 killerPos)
    {
        foreach (GameObject g in pars)
        {
            if (!g.activeInHierarchy)
            {
                Respawn(g, pos, material, killerPos);
                return;
            }
        }
        SpawnNew(pos, material, killerPos);
    }

    public void Spawn(Material material, Vector3 pos, bool bomb = false)
    {
        if (!bomb)
        {
            foreach (GameObject g in pars)
            {
                if (!g.activeInHierarchy)
                {
                    Respawn(g, pos, material);
                    return;
                }
            }
        }
        else
        {
            foreach (GameObject g in bpars)
            {
                if (!g.activeInHierarchy)
                {
                    Respawn(g, pos, material, true);
                    return;
                }
            }
        }
        SpawnNew(pos, material, bomb);
    }

    private void Respawn(GameObject obj, Vector3 pos, Material m, bool bomb = false)
    {
        if (!bomb)
        {
            // The rotation looks along the vector from the player to the effect; for example, with
            // the player at the origin and the effect at (0,1,10), the effect faces +z.
            Vector3 distance = pos - PlayerCtr.playerTransform.position;
            Quaternion rot = Quaternion.LookRotation(distance);
            obj.transform.rotation = rot;
            obj.transform.position = pos;
            obj.SetActive(true);
            setMaterial(obj, m);
        }
        else
        {
            obj.transform.position = pos;
            obj.SetActive(true);
            setMaterial(obj, m);
        }
    }

    private void Respawn(GameObject obj, Vector3 pos, Material m, Vector3 killerPos)
    {
        Vector3 distance = pos - killerPos;
        Quaternion rot = Quaternion.LookRotation(distance);
        obj.transform.rotation = rot;
        obj.transform.position = pos;
        obj.SetActive(true);
        setMaterial(obj, m);
    }

    private void SpawnNew(Vector3 pos, Material m, bool bomb = false)
    {

        if (!bomb)
        {
            Vector3 distance = pos - PlayerCtr.playerTransform.position;
            Quaternion rot = Quaternion.LookRotation(distance);
            GameObject g = Instantiate(particle, pos, rot);
            pars.Add(g);  
            setMaterial(g, m);
        }
        else
        {
            GameObject g = Instantiate(bombParticle, pos, Quaternion.identity);
            bpars.Add(g);
            setMaterial(g, m);
        }
    }

    private void SpawnNew(Vector3 pos, Material m, Vector3 killerPos)
    {
        Vector3 distance = pos - killerPos;
        Quaternion rot = Quaternion.LookRotation(distance);
        GameObject g = Instantiate(particle, pos, rot);
        pars.Add(g);
        setMaterial(g, m);
    }

    private void setMaterial(GameObject obj, Material material)
    {
        obj.GetComponent<Renderer>().material = material;
    }
}
