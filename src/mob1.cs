/*
 * Base enemy behaviour: a mob walks from its spawn point toward a destination damageDistance along
 * the axis it lies on, attacks when it gets there, and is knocked back when hit. Revive resets it
 * on Start and each time the object is enabled again. The start flag skips the first OnEnable,
 * which Unity runs before Start, when playerTransform is not yet set. A hit runs getDamage, which
 * updates the health bar and pushes the mob back; a killing hit also calls Die, which drops coins
 * or asks the tutorial to spawn, spawns death particles and deactivates the object. The freeze
 * spell halves movement and animation speed, and after the player dies the mob keeps attacking on
 * its timer without moving.
 */
using UnityEngine;

public class mob1 : MonoBehaviour
{
    /// <summary>
    /// 0.5 while SpellsCtr is freezing, otherwise 1; it scales movement and animation speed.
    /// </summary>
    protected float freezeFactor = 1;

    public int mobLvl;

    public Animator anims;
    public Transform playerTransform;
    public float health = 1f;
    public RectTransform hpBar;
    public float speed;
    /// <summary>
    /// Walking speed for this life: speed × mobsSpeedFactor.minVal, for example 2 × 1.5 = 3. While
    /// the mob is pushed, plain speed is used instead.
    /// </summary>
    public float spd;
    public float pushBackPower = 40f;
    public float atkDelay = 0.5f;
    public int damage;
    public float damageDistance;
    /// <summary>
    /// Countdown to the next attack, reset to atkDelay by Revive and Attack.
    /// </summary>
    float atkD;
    public Material deathParticlesMaterisl;
    public int coinsDrop = 1;

    float currHealth;
    float currPushForce = 0;

    Vector3 destination;

    bool attacked = false;
    bool pushed = false;

    bool near = false;

    /// <summary>
    /// True until the first Start finishes, so OnEnable does not revive the mob before Start has
    /// run.
    /// </summary>
    bool start = true;

    public virtual void Start()
    {
        playerTransform = PlayerCtr.playerTransform;
        Revive();
        start = false;
    }

    public virtual void OnEnable()
    {
        if (!start)
        {
            Revive();
            // Sends setHealth to this object and its children after a revival.
            BroadcastMessage("setHealth");
        }
    }

    private void Revive()
    {
        near = false;
        currHealth = health;
        currPushForce = 0;
        atkD = atkDelay;
        spd = speed;
        spd *= LevelBuilder.instance.mobsSpeedFactor.minVal;
        // The health bar stays hidden until the first hit.
        hpBar.transform.parent.gameObject.SetActive(false);

        //устанавливаем поворот
        Vector3 distance = transform.position - playerTransform.position;
        Quaternion rot = Quaternion.LookRotation(distance);
        // The mob faces away from the player, so its forward vector points in the knockback
        // direction.
        transform.rotation = rot;


        //перемещение
        Vector3 dir = (transform.position - playerTransform.position).normalized;
        // Mobs with local z 0 travel along world x, the others along z. For example, a mob at
        // (10,0,0) with the player at the origin gets dir (1,0,0) and, with damageDistance 3,
        // destination (3,0,0).
        if (transform.localPosition.z == 0)
        {
            destination = new Vector3(dir.x * damageDistance, transform.position.y, transform.position.z);
        }
        else
        {
            destination = new Vector3(transform.position.x, transform.position.y, dir.z * damageDistance);
        }

    }

    public virtual void Update()
    {
        if (!PlayerCtr.instance.died)
            UpdateStuff();
        else
        {
            atkD -= Time.deltaTime;
            if (!attacked && atkD <= 0)
            {
                attacked = true;
                Attack();
            }
        }
    }

    private void UpdateStuff()
    {
        SetFreezeFactor();
        SetAnimsSpeed();

        if (transform.position.z == 0)
        {
            // Knockback moves along forward, away from the player, at 2 × currPushForce units per
            // second.
            transform.position += new Vector3( transform.forward.x, 0,0) * currPushForce * 2 * Time.deltaTime;
        }
        else
        {
            transform.position += new Vector3(0, 0, transform.forward.z) * currPushForce * 2 * Time.deltaTime;
        }

        // The push force falls by pushBackPower per second from its start value of pushBackPower,
        // so a knockback lasts about one second.
        currPushForce -= pushBackPower * Time.deltaTime;

        //если не под отбрасыванием
        if (!pushed)
        {
            // MoveTowards never overshoots, so the mob ends exactly on destination, which the
            // equality checks below depend on.
            transform.position = Vector3.MoveTowards(transform.position, destination, spd * freezeFactor * Time.deltaTime);
        }
        //moving
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * freezeFactor * Time.deltaTime);
        }

        //отбрасывание
        if (currPushForce < 0)
        {
            if(pushed)
            {
                anims.SetTrigger("idle");
            }
                
            pushed = false;
            currPushForce = 0;
        }

        atkD -= Time.deltaTime;
        // Attacks need exact arrival. In the tutorial the first arrival calls StopAll once instead
        // of attacking.
        if (!attacked && atkD <= 0 && transform.position == destination)
        {
            if (!TutorialCtr.instance.tutor)
            {
                attacked = true;
                Attack();
            }
            else
            {
                if(!near)
                {
                    near = true;
                    TutorialCtr.instance.StopAll();
                }
            }
        }
    }

    protected void SetFreezeFactor()
    {
        if (SpellsCtr.instance.isFreezing)
        {
            freezeFactor = 0.5f;
        }
        else
        {
            freezeFactor = 1;
        }
    }

    protected void SetAnimsSpeed()
    {
        if(anims != null)
        {
            // When near is set, animation speed is left unchanged.
            if (!near)
            {
                anims.speed = freezeFactor;
            }
        }
    }

    private void Attack()
    {
        anims.SetTrigger("attack");
        // attacked stays true until ReloadAttack is called, so resetting the timer alone does not
        // allow another attack.
        atkD = atkDelay;
    }

    public void ReloadAttack()
    {
        attacked = false;
    }

    public virtual void getDamage(float dmg, bool canDropCoin = true)
    {
        currHealth -= dmg;
        if (currHealth <= 0)
        {
            // Score and the mission kill count only outside the tutorial; Die gets Vector3.zero,
            // so the particles face away from the player.
            if (!TutorialCtr.instance.tutor)
            {
                PlayerCtr.instance.AddScore();
                AddToMission();
            }

            Die(Vector3.zero, canDropCoin);
        }
        updateHealth();
        pushBack();
    }

    private void AddToMission()
    {
        //Добавить моба в убийцы текущему уровню
        GameMissionsCtr.instance.AddMobToKills(mobLvl);
    }

    public virtual void Die(Vector3 killerPos, bool canDropCoin = true)
    {
        if (!TutorialCtr.instance.tutor && canDropCoin)
        {
            DropCoins();
        }
        else if (TutorialCtr.instance.tutor)
        {
            TutorialCtr.instance.SpawnNew();
        }

        // Vector3.zero stands for "no killer position", which selects the player-relative
        // overload.
        if (killerPos == Vector3.zero)
        {
            MobDeathPartyclesSpawner.instance.Spawn(
                    deathParticlesMaterisl,
                    new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z),
                    false);
        }
        else
        {
            MobDeathPartyclesSpawner.instance.Spawn(
                    deathParticlesMaterisl,
                    new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z),
                    killerPos);
        }

        gameObject.SetActive(false);
    }

    public void DropCoins(bool abs = false)
    {

        // The integer overload gives 0 to 99, so coinsChance 30 passes for 31 of the 100 values;
        // abs forces the drop.
        float chance = Random.Range(0, 100);

        if (chance <= SkillsData.instance.coinsChance || abs)
        {
            CoinsSpawner.instance.Spawn(
                new Vector3(transform.position.x, transform.position.y + 1.1f, transform.position.z),
                coinsDrop);

            // Coins are added to the game total at the moment they are spawned.
            GameController.instance.coinsFromGame += coinsDrop;
        }
    }

    public void Idle()
    {
        anims.SetTrigger("idle");
    }

    public void TryToDoDamageToHero()
    {
        if (!PlayerCtr.instance.died)
        {
            // Damage lands only if the mob is still on its destination, so a mob knocked back
            // mid-swing deals none.
            if (transform.position == destination)
            { 
                if (!TutorialCtr.instance.tutor)
                {
                    PlayerCtr.instance.getDamage(damage);
                }
                else
                {
                    // In the tutorial the hero is still hit, but for 0 damage.
                    PlayerCtr.instance.getDamage(0);
                }
            }
        }
    }

    private void updateHealth()
    {
        hpBar.transform.parent.gameObject.SetActive(true);
        // The bar is scaled to the remaining fraction; for example, 0.25 health left of 1 gives x
        // scale 0.25.
        hpBar.localScale = new Vector3(currHealth / health, 1, 1);
    }

    private void pushBack()
    {
        pushed = true;
        currPushForce = pushBackPower;
    }

    private void OnDisable()
    {
        // Clearing attacked on disable lets a revived mob attack again.
        attacked = false;
    }
}
