/*
 * Controls the player in a four-direction arena. A mouse press and release becomes a swipe, the
 * swipe picks one of four facings, and while attacks are enabled an attack starts with a hit or
 * miss trigger depending on whether an active enemy lies in range on that side. Health and score
 * are counters mirrored into text labels. Reaching zero HP marks the player dead, hands the score
 * to GameController, stops spawning and shows results after the die animation. Resurrect fades to
 * black, refills HP, restarts spawning, deactivates every enemy and fades back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCtr : MonoBehaviour {

    /// <summary>
    /// True from Die until ResurrectAction clears it; while set, Update ignores input and rotation
    /// and getDamage does nothing.
    /// </summary>
    public bool died;

    /// <summary>
    /// Maximum HP, loaded from the "armoramount" pref in Start and used to refill currHP at start
    /// and on resurrect.
    /// </summary>
    public int health;
    public Text hpText;
    int currHP;

    public Text scoreText;
    public int score;

    /// <summary>
    /// Used as the LerpAngle fraction per second: at 10 and 60 fps each frame closes about a sixth
    /// of the remaining angle.
    /// </summary>
    public float rotateSpeed = 10f;

    public Animator combatAnims;

    public float damage;
    public float damageDistance;
    /// <summary>
    /// Lower bound checked only by TryToFindMob; TryToDoDamage hits anything within damageDistance,
    /// however close.
    /// </summary>
    public float minDamageDistance;

    public Chaker1 camShaker1;

    public float fadeTime;
    public Image blackFaderImg;

    public static Transform playerTransform;

    public static PlayerCtr instance;

    Vector2 firstPressPos;
    /// <summary>
    /// Release position minus press position, in screen pixels.
    /// </summary>
    Vector2 currentSwipe;

    public Dir direction = Dir.DOWN;

    /// <summary>
    /// Each value is the Y rotation in degrees for that facing, cast to int when applied to
    /// eulerAngles.
    /// </summary>
    public enum Dir {LEFT = 90, RIGHT = 270, UP = 180, DOWN = 0 }

	public bool canAttack;
	/// <summary>
	/// Makes a release count only after its press was seen.
	/// </summary>
	bool pressed;
    public bool attacking;

    public int coinsMultiplier = 1;

    public AudioClip[] meleAudios;
    public AndroidAudioBypass.BypassAudioSource[] meleAudiosA;

    void Awake()
    {
        instance = this;
    }

    void Start () {
        damage = PlayerPrefs.GetInt("weaponamount",1);
        health = PlayerPrefs.GetInt("armoramount",1);

        playerTransform = transform;

        direction = Dir.DOWN;
        // Snaps straight to the start facing so no lerp happens on the first frames.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, (int)direction, transform.eulerAngles.z);

        currHP = health;
        UpdateHPBar(currHP);

        score = 0;
        UpdateScoreBar(score);

        SoundsCtr.instance.HeroSpawn();
        SoundsCtr.instance.PlayGameBGM();
    }
    
	void Update ()
	{
		if(died == false)
		{
			// Swiped is only polled while attacks are enabled, so presses and releases during an
			// attack are not seen.
			if( canAttack == true)
			{
				// setDirection runs only on the release frame; a swipe of 30 pixels or less
				// returns false and no attack starts.
				if(Swiped() && setDirection())
				{
					Attack();
				}
			}
			
			RotateToDirection();
		}
	}

    /// <summary>
    /// True when the facing matches the tutorial spawn point: 0 LEFT, 1 RIGHT, 2 UP, 3 DOWN.
    /// </summary>
    bool CheckTutor()
    {
        if(TutorialCtr.instance.spawnPoint == 0 && direction == Dir.LEFT)
        {
            return true;
        }
        else if(TutorialCtr.instance.spawnPoint == 1 && direction == Dir.RIGHT)
        {
            return true;
        }
        else if(TutorialCtr.instance.spawnPoint == 2 && direction == Dir.UP)
        {
            return true;
        }
        else if(TutorialCtr.instance.spawnPoint == 3 && direction == Dir.DOWN)
        {
            return true;
        }
        return false;
    }

    public void DoStartShake()
    {
        camShaker1.DoShake(.2f, .05f);
    }

	/// <summary>
	/// Returns true only on the frame of a release that follows a recorded press.
	/// </summary>
	bool Swiped()
	{
		if(Input.GetMouseButtonDown(0))
		{
			pressed = true;
			firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		}
		else if(pressed == true && Input.GetMouseButtonUp(0))
		{
			pressed = false;

			currentSwipe = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - firstPressPos;

            return true;
		}

        return false;
	}

    /// <summary>
    /// Picks a quadrant by the signs of the swipe: up-left is UP, up-right (x of 0 or more) is
    /// RIGHT, down-left is LEFT, down-right is DOWN, with y of 0 counting as down. Example: (-50,
    /// 40) has length about 64, so UP; (20, -10) has length about 22, so false and the facing
    /// stays.
    /// </summary>
    bool setDirection()
    {
        if (currentSwipe.y > 0) //Up
        {
            if (currentSwipe.x < 0 && Vector3.Distance(Vector3.zero, currentSwipe) > 30)
            {
                direction = Dir.UP;
                return true;
            }
            else if (Vector3.Distance(currentSwipe, Vector3.zero) > 30)
            {
                direction = Dir.RIGHT;
                return true;
            }
        }
        else
        {
			if (currentSwipe.x < 0 && Vector3.Distance(Vector3.zero, currentSwipe) > 30)
            {
                direction = Dir.LEFT;
                return true;
            }
			else if (Vector3.Distance(currentSwipe, Vector3.zero) > 30)
            {
                direction = Dir.DOWN;
                return true;
            }
        }

        return false;
    }

	void RotateToDirection()
	{
        float targetY = (int)direction;
        float currentY = transform.eulerAngles.y;
        // LerpAngle goes the short way, so turning from 0 to 270 passes through -90.
        float newYAngle = Mathf.LerpAngle(currentY, targetY, rotateSpeed * Time.deltaTime);
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, newYAngle, transform.eulerAngles.z);
	}

    public void Attack()
    {

        // Disabled first so a further swipe can't start a second attack; canAttack stays false
        // until EnableAttacks or ResurrectAction sets it.
        DisableAttacks();

        if(TryToFindMob())
        {
            attacking = true;

            combatAnims.SetTrigger("attack");
        }
        else
        {
            combatAnims.SetTrigger("fattack");
        }
    }

    public void DamageSound()
    {
        SoundsCtr.instance.HeroAttack(null, meleAudiosA[Random.Range(0, meleAudiosA.Length)]);
    }

    public void MissDamageSound()
    {
        SoundsCtr.instance.HeroMiss();
    }
    
    /// <summary>
    /// Picks the side by the sign of each enemy's world x or z, then measures distance along that
    /// axis alone. Example: player at x 0, damageDistance 2, enemy at x -1.5 facing LEFT gives 1.5,
    /// so it is hit. Every matching enemy is damaged, not just the first.
    /// </summary>
    public void TryToDoDamage()
    {
        if(direction == Dir.LEFT)
        {
            foreach(GameObject obj in EnemiesSpawner.instance.allObjs)
            {
				if(obj.activeInHierarchy == true)
				{
					if(obj.transform.position.x < 0)
					{
						if(transform.position.x - obj.transform.position.x <= damageDistance)
						{
							obj.GetComponent<mob1>().getDamage(damage);
						}
					}
				}
            }
        }
        else if(direction == Dir.RIGHT)
        {
			foreach(GameObject obj in EnemiesSpawner.instance.allObjs)
			{
				if(obj.activeInHierarchy == true)
				{
					if(obj.transform.position.x > 0)
					{
						if(obj.transform.position.x - transform.position.x <= damageDistance)
						{
							obj.GetComponent<mob1>().getDamage(damage);
						}
					}
				}
			}
        }
        else if(direction == Dir.UP)
        {
			foreach(GameObject obj in EnemiesSpawner.instance.allObjs)
			{
				if(obj.activeInHierarchy == true)
				{
					if(obj.transform.position.z > 0)
					{
						if(obj.transform.position.z - transform.position.z <= damageDistance)
						{
							obj.GetComponent<mob1>().getDamage(damage);
						}
					}
				}
			}
        }
        else if(direction == Dir.DOWN)
        {
			foreach(GameObject obj in EnemiesSpawner.instance.allObjs)
			{
				if(obj.activeInHierarchy == true)
				{
					if(obj.transform.position.z < 0)
					{
						if(transform.position.z - obj.transform.position.z <= damageDistance)
						{
							obj.GetComponent<mob1>().getDamage(damage);
						}
					}
				}
			}
        }
    }

    /// <summary>
    /// Same side and range tests as TryToDoDamage plus minDamageDistance, returning on the first
    /// match. An enemy nearer than minDamageDistance gives the miss trigger.
    /// </summary>
    public bool TryToFindMob()
    {
        if(direction == Dir.LEFT)
        {
            foreach(GameObject obj in EnemiesSpawner.instance.allObjs)
            {
				if(obj.activeInHierarchy == true)
				{
					if(obj.transform.position.x < 0)
					{
						if(transform.position.x - obj.transform.position.x <= damageDistance)
						{
                            if (transform.position.x - obj.transform.position.x >= minDamageDistance)
                            {
                                return true;
                            }
						}
					}
				}
            }
        }
        else if(direction == Dir.RIGHT)
        {
			foreach(GameObject obj in EnemiesSpawner.instance.allObjs)
			{
				if(obj.activeInHierarchy == true)
				{
					if(obj.transform.position.x > 0)
					{
						if(obj.transform.position.x - transform.position.x <= damageDistance)
						{
                            if (obj.transform.position.x - transform.position.x >= minDamageDistance)
                            {
                                return true;
                            }
						}
					}
				}
			}
        }
        else if(direction == Dir.UP)
        {
			foreach(GameObject obj in EnemiesSpawner.instance.allObjs)
			{
				if(obj.activeInHierarchy == true)
				{
					if(obj.transform.position.z > 0)
					{
						if(obj.transform.position.z - transform.position.z <= damageDistance)
						{
                            if (obj.transform.position.z - transform.position.z >= minDamageDistance)
                            {
                                return true;
                            }
						}
					}
				}
			}
        }
        else if(direction == Dir.DOWN)
        {
			foreach(GameObject obj in EnemiesSpawner.instance.allObjs)
			{
				if(obj.activeInHierarchy == true)
				{
					if(obj.transform.position.z < 0)
					{
						if(transform.position.z - obj.transform.position.z <= damageDistance)
						{
                            if (transform.position.z - obj.transform.position.z >= minDamageDistance)
                            {
                                return true;
                            }
						}
					}
				}
			}
        }

        return false;
    }

	public void shakeCam()
	{
		CamShaker.instance.Shake();
	}

    public void missAttackCamShake()
    {
        camShaker1.DoShake(.08f, .03f);
    }

	public void EnableAttacks()
	{
        attacking = false;
		canAttack = true;
	}

    public void DisableAttacks()
    {
		canAttack = false;
    }

    public void getDamage(int damage)
    {
        if(died == false)
        {
            // Example: currHP 1 and damage 3 give -2, clamped to 0 below, and the player dies.
            currHP -= damage;

            BloodSpawner.instance.Spawn();

            camShaker1.DoShake(.07f, .015f);

            if (currHP <= 0)
            {
                currHP = 0;
                SoundsCtr.instance.HeroDie();
                Die();
            }
            else
            {
                SoundsCtr.instance.HeroGetDamage();
            }
            // Runs after death too, so the label shows 0.
            UpdateHPBar(currHP);
        }
    }

    void UpdateHPBar(int hp)
    {
        hpText.text = hp.ToString();
    }

    public void AddScore()
    {
        score++;
        UpdateScoreBar(score);
    }

    void UpdateScoreBar(int score)
    {
        scoreText.text = score.ToString();
    }

    void Die()
    {
        died = true;

        // The score is handed over before spawning stops.
        GameController.instance.SetScoreFromGame(score);

        GameController.instance.StopSpawn();

        StartCoroutine("DieAction");
    }

    public void Resurrect()
    {
        StartCoroutine("ResurrectAction");
    }

    IEnumerator ResurrectAction()
    {
        blackFaderImg.gameObject.SetActive(true);

        float t = 0;
        // Alpha rises from 0 to 1 over fadeTime; the clamp makes the last frame exactly opaque.
        // With fadeTime 0 both fade loops are skipped.
        while(t < fadeTime)
        {
            t += Time.deltaTime;

            if(t > fadeTime)
            {
                t = fadeTime;
            }

            blackFaderImg.color = new Color(blackFaderImg.color.r, blackFaderImg.color.g, blackFaderImg.color.b, t / fadeTime);

            yield return null;
        }

        // State is reset while the screen is fully black.
        died = false;

        canAttack = true;
        combatAnims.speed = 1;

        currHP = health;
        UpdateHPBar(currHP);

        GameController.instance.DisableResultsMenu();
        GameController.instance.BeginSpawn();
		// All enemies are deactivated in the same frame that spawning restarts.
		foreach(GameObject obj in EnemiesSpawner.instance.allObjs)
		{
			obj.SetActive(false);
		}

        t = fadeTime;

        while(t > 0)
        {
            t -= Time.deltaTime;

            if(t < 0)
            {
                t = 0;
            }

            blackFaderImg.color = new Color(blackFaderImg.color.r, blackFaderImg.color.g, blackFaderImg.color.b, t / fadeTime);

            yield return null;
        }

        // The fader is hidden once fully transparent.
        blackFaderImg.gameObject.SetActive(false);
    }

    IEnumerator DieAction()
    {
        combatAnims.SetTrigger("die");

        // Results appear 1.5 seconds after the die trigger.
        yield return new WaitForSeconds(1.5f);

        GameController.instance.EnableResultsMenu();
    }
}
