/*
 * Drives the opponent in a boxing fight. A coroutine started in Start or restartEnemy loops while
 * EnemyLife stays above zero. When fight mode is on, each pass plays one of four scripted punch
 * combinations, then a shared tail of two punches, a timed block and a low punch. Stats for each
 * run come from DGlobal's next-enemy values, which the fighter selection screen fills. Each punch
 * sets an animator trigger, plays a whoosh through DGameLogic and asks it to reduce the player's
 * life, while the Hit and Die methods only animate and play hurt sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages movement and animation for the enemy.
/// </summary>
public class DEnemy : MonoBehaviour
{

	/// <summary>
	/// Instance of the enemy.
	/// </summary>
	public static DEnemy instance;
	/// <summary>
	/// Animator that receives the punch, hit and die triggers and the EnemyBlocking bool set by the
	/// block methods.
	/// </summary>
	public Animator anim;

    /// <summary>
    /// Trigger names are hashed once per instance so SetTrigger avoids a string lookup on every
    /// punch; each name must match a trigger parameter in the enemy's animator controller.
    /// </summary>
    int PunchR = Animator.StringToHash("PunchR");
    int PunchL = Animator.StringToHash("PunchL");

    int PunchLowR = Animator.StringToHash("PunchLowR");
    int PunchLowL = Animator.StringToHash("PunchLowL");

    int EnemyHitR = Animator.StringToHash("EnemyHitR");
    int EnemyHitL = Animator.StringToHash("EnemyHitL");

    int EnemyHitLow1 = Animator.StringToHash("EnemyHitLow1");
    int EnemyHitLow2 = Animator.StringToHash("EnemyHitLow2");

    int EnemyDieAnim = Animator.StringToHash("EnemyDie");

    public string NombrePersonaje;
    public Sprite enemyPicture;
    public Sprite enemyFace;
    public Sprite enemyLHand;
    public Sprite enemyRHand;
    public Sprite enemyPunchLHand;
    public Sprite enemyPunchRHand;

    public AudioClip sfx_VoiceIntro;
    public AudioClip sfxWoosh;
    public AudioClip sfxWooshLow;
    public AudioClip sfxHurt;
    public AudioClip sfxHurt2;
    public AudioClip sfxHurt3;
    public AudioClip sfxDie;

    /// <summary>
    /// Start and restartEnemy overwrite these from DGlobal before EnemyLogic starts, and EnemyLogic
    /// keeps looping only while EnemyLife is above zero.
    /// </summary>
    public float EnemyLife = 100.0f;
    public float EnemyMaxLife = 100.0f;
    public float EnemyDamage = 1.0f;
    /// <summary>
    /// Seconds waited after every punch, both inside the combinations and in the shared tail that
    /// follows them.
    /// </summary>
    public float AttackTime = 1.0f;

    public float Cansancio;
    public float Fuerza = 1.0f;
    public float Defenza = 1.0f;

    /// <summary>
    /// Mirrors the EnemyBlocking animator bool; other scripts read it through getIsBlocking.
    /// </summary>
    private bool isBlocking = false;
    private bool fightMode = false;
    /// <summary>
    /// Selects the switch branch in EnemyLogic; values 1 to 4 pick a scripted combination, and any
    /// other value goes straight to the shared tail.
    /// </summary>
    private int fightCombination = 1;
    /// <summary>
    /// Length of the most recent random block, kept between loop passes. Combinations 1 and 2
    /// therefore branch on the previous pass's value, which is 1.0 on the very first pass.
    /// </summary>
    private float waitTime = 1.0f;

    void Awake()
    {
        // A second DEnemy only logs an error; the assignment below still runs, so the object
        // awakened last is the one other scripts reach.
        if(instance != null)
        {
            Debug.LogError("Muchas instancias de DEnemy!");
        }
        instance = this;
    }

    void Start()
    {
        // If DGlobal.Instance is missing, the exception comes from the first read below, before
        // any field changes, and EnemyLogic is never started.
        try
        {
            fightCombination = DGlobal.Instance.nextEnemyFightCombination;
            AttackTime = DGlobal.Instance.nextEnemyAttackTime;
            EnemyLife = DGlobal.Instance.nextEnemyLife;
            EnemyMaxLife = DGlobal.Instance.nextEnemyMaxLife;
            EnemyDamage = DGlobal.Instance.nextEnemyEnemyDamage;

            StartCoroutine("EnemyLogic");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

	// Stop this script manually.
	public void stopEnemy()
    {
        try
        {
            // Stopping by name only affects coroutines launched with the same string, which is how
            // Start and restartEnemy launch EnemyLogic.
            StopCoroutine("EnemyLogic");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

	// Update is called once per frame
	void Update () {
	}

    public void ResetLife()
    {
        // Refills life to the current maximum, which itself comes from DGlobal in Start and
        // restartEnemy.
        EnemyLife = EnemyMaxLife;
    }

    public void InitFightMode()
    {
        this.fightMode = true;
    }

    /// <summary>
    /// fightMode is read only at the top of each EnemyLogic pass, so turning it off lets a
    /// combination already under way finish all its punches.
    /// </summary>
    public void EndFightMode()
    {
        this.fightMode = false;
    }

    /// <summary>
    /// Reloads the same DGlobal stats as Start and launches EnemyLogic again. This is what resumes
    /// attacks after the loop ended on zero life or was stopped with stopEnemy.
    /// </summary>
    public void restartEnemy()
    {
        try
        {
            fightCombination = DGlobal.Instance.nextEnemyFightCombination;
            AttackTime = DGlobal.Instance.nextEnemyAttackTime;
            EnemyLife = DGlobal.Instance.nextEnemyLife;
            EnemyMaxLife = DGlobal.Instance.nextEnemyMaxLife;
            EnemyDamage = DGlobal.Instance.nextEnemyEnemyDamage;

            StartCoroutine("EnemyLogic");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

	/// <summary>
	/// One pass takes (combination punches + 3) × AttackTime plus the block wait plus one second.
	/// For example, combination 3 with AttackTime 1 gives 7 + 3 = 10 s of punching, 0 to 4 s of
	/// blocking and a 1 s pause, so 11 to 15 s in all.
	/// </summary>
	IEnumerator EnemyLogic()
    {
        // Life is checked only here, so a drop to zero in the middle of a sequence does not stop
        // the remaining punches of that pass.
        while (EnemyLife > 0.0f)
        {
            if (fightMode)
            {
                switch (fightCombination)
                {
                    case 1:
                        this.punchL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchR();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchR();
                        yield return new WaitForSeconds(AttackTime);

                        // waitTime still holds the previous pass's block length, uniform over 0 to
                        // 4 s, so about one pass in four takes the left low punch. On the first
                        // pass it is 1.0, so the right low punch is used.
                        if (waitTime > 3.0f)
                        {
                            this.punchLowL();
                            yield return new WaitForSeconds(AttackTime);
                        }
                        else
                        {
                            this.punchLowR();
                            yield return new WaitForSeconds(AttackTime);
                        }

                        this.punchLowL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowR();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowR();
                        yield return new WaitForSeconds(AttackTime);
                        break;
                    case 2:
                        this.punchLowL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowR();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowR();
                        yield return new WaitForSeconds(AttackTime);

                        // Same carried-over waitTime test as combination 1, choosing between a
                        // high left and a high right punch.
                        if (waitTime  > 3.0f)
                        {
                            this.punchL();
                            yield return new WaitForSeconds(AttackTime);
                        }
                        else
                        {
                            this.punchR();
                            yield return new WaitForSeconds(AttackTime);
                        }
 

                        this.punchLowL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowR();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowR();
                        yield return new WaitForSeconds(AttackTime);
                        break;
                    case 3:
                        this.punchL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchR();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowR();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchR();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowR();
                        yield return new WaitForSeconds(AttackTime);
                        break;
                    case 4:
                        this.punchLowL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchLowL();
                        yield return new WaitForSeconds(AttackTime);

                        // Combination 4 holds a block for 0 to 3 s. The waitTime written here is
                        // replaced by the tail's own draw before it is compared again.
                        this.startEnemyBlockL();

                        waitTime = Random.Range(0.0f, 3.0f);
                        yield return new WaitForSeconds(waitTime);

                        this.stopEnemyBlockL();

                        this.punchL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchR();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchL();
                        yield return new WaitForSeconds(AttackTime);
                        this.punchR();
                        yield return new WaitForSeconds(AttackTime);
                        break;
                }

                this.punchL();
                yield return new WaitForSeconds(AttackTime);
                this.punchR();
                yield return new WaitForSeconds(AttackTime);

                this.startEnemyBlockL();

                // The tail's block lasts 0 to 4 s. Above 3 s (about one chance in four) the pass
                // ends with a left low punch, otherwise with a right one.
                waitTime = Random.Range(0.0f, 4.0f);
                yield return new WaitForSeconds(waitTime);

                this.stopEnemyBlockL();

                if (waitTime > 3.0f)
                {
                    this.punchLowL();
                    yield return new WaitForSeconds(AttackTime);
                } else
                {
                    this.punchLowR();
                    yield return new WaitForSeconds(AttackTime);
                }
            }

            // One-second pause on every pass, which also keeps the loop from running every frame
            // while fightMode is off.
            yield return new WaitForSeconds(1.0f);
        }
        // Reached once EnemyLife is zero or below; after this wait the coroutine ends.
        yield return new WaitForSeconds(1.0f);
    }

    // Call Hit1
    public void HitR()
    {
        // The Hit methods only play an animation and a hurt sound; none of them changes EnemyLife.
        try
        {
            anim.SetTrigger(EnemyHitL);
            DGameLogic.instance.PlaySingleHurt(sfxHurt);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    // Call Hit2
    public void HitL()
    {
        try
        {
            anim.SetTrigger(EnemyHitR);
            DGameLogic.instance.PlaySingleHurt(sfxHurt2);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

	public void HitLowR()
	{
        try
        {
            anim.SetTrigger(EnemyHitLow1);
            DGameLogic.instance.PlaySingleHurt(sfxHurt3);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void HitLowL()
    {
        try
        {
            anim.SetTrigger(EnemyHitLow2);
            DGameLogic.instance.PlaySingleHurt(sfxHurt3);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void EnemyDie()
    {
        try
        {
            anim.SetTrigger(EnemyDieAnim);
            DGameLogic.instance.PlaySingleHurt(sfxDie);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

	public void punchL()
	{
        try
        {
            anim.SetTrigger(PunchL);
            DGameLogic.instance.PlaySingle(sfxWoosh);
            // Every enemy punch, high or low, calls reducePlayerLife without passing EnemyDamage,
            // so the amount removed is decided inside DGameLogic.
            DGameLogic.instance.reducePlayerLife();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void punchR()
    {
        try
        {
            anim.SetTrigger(PunchR);
            DGameLogic.instance.PlaySingle(sfxWoosh);
            DGameLogic.instance.reducePlayerLife();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void punchLowL()
	{
        try
        {
            anim.SetTrigger(PunchLowL);
            DGameLogic.instance.PlaySingle(sfxWooshLow);
            DGameLogic.instance.reducePlayerLife();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void punchLowR()
    {
        try
        {
            anim.SetTrigger(PunchLowR);
            DGameLogic.instance.PlaySingle(sfxWooshLow);
            DGameLogic.instance.reducePlayerLife();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void startEnemyBlockL()
    {
        try
        {
            // Uses the string overload, so the animator needs a bool parameter named
            // EnemyBlocking.
            anim.SetBool("EnemyBlocking", true);
            DGameLogic.instance.PlaySingle(sfxWooshLow);
            this.isBlocking = true;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void stopEnemyBlockL()
    {
        try
        {
            anim.SetBool("EnemyBlocking", false);
            this.isBlocking = false;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public bool getIsBlocking()
    {
        return this.isBlocking;
    }
}
