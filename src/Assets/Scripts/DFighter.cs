/*
 * Plays the player's boxing moves. Each punch method fires a hashed animator trigger and a whoosh
 * sound through DGameLogic. The block methods toggle the PlayerBlocking animator bool together
 * with an isBlocking flag that getIsBlocking exposes. Unlike the enemy's punches, these methods
 * change nobody's life; they only animate and play sound, and other scripts reach the object
 * through the static instance.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Manages movement and animation for the player.
/// </summary>
public class DFighter : MonoBehaviour 
{
	/// <summary>
	/// The animation controller of this fighter.
	/// </summary>
	public Animator animPlayer;

    /// <summary>
    /// Instance of the fighter.
    /// </summary>
    public static DFighter instance;
    public string NombrePersonaje;
    public Sprite playerPicture;

    /// <summary>
    /// PlayerLife bounds the PlayerLogic loop, which runs only while it stays above zero.
    /// </summary>
    public float PlayerLife = 100.0f;
    public float PlayerMaxLife = 100.0f;
    public float PlayerDamage = 1.0f;
    public float AttackTime = 1.0f;
    private bool fightMode = false;
    private bool isBlocking = false;

    /// <summary>
    /// Hashed once per instance; the names must match trigger parameters in the player's animator
    /// controller.
    /// </summary>
    private int PlayerPunchR = Animator.StringToHash("PlayerPunchR");
    private int PlayerPunchL = Animator.StringToHash("PlayerPunchL");
    private int PlayerPunchLowR = Animator.StringToHash("PlayerPunchLowR");
    private int PlayerPunchLowL = Animator.StringToHash("PlayerPunchLowL");

    public AudioClip sfxWoosh;
    public AudioClip sfxWooshLow;
    public AudioClip sfxPunchR;
    public AudioClip sfxPunchL;

    void Awake ()
    {

		// A duplicate only logs an error; instance is still overwritten, so the fighter awakened
		// last is the one other scripts reach.
		if (instance != null)
        {
			Debug.LogError("Muchas instancias de DFighter!");
        }

        instance = this;
    }

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// Coroutine for the fighter logic.
    /// 
    /// Coroutines are used to check the state frequently but not every frame, to save CPU cycles.
    /// </summary>
    // The check of action is in every second an action happens
    IEnumerator PlayerLogic()
    {
        // Polls once per second while PlayerLife is above zero, then waits one more second and
        // ends.
        while (PlayerLife > 0.0f)
        {
            if(fightMode)
            {
               
            }
            
            yield return new WaitForSeconds(1.0f);
        }

        yield return new WaitForSeconds(1.0f);
    }

    public void punchL()
    {
        try
        {
            // If the animator or DGameLogic is missing, the exception is logged by the catch and
            // the punch simply does not show.
            animPlayer.SetTrigger(PlayerPunchL);
            DGameLogic.instance.PlaySingle(sfxWoosh);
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
            animPlayer.SetTrigger(PlayerPunchR);
            DGameLogic.instance.PlaySingle(sfxWoosh);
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
            animPlayer.SetTrigger(PlayerPunchLowL);
            DGameLogic.instance.PlaySingle(sfxWooshLow);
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
            animPlayer.SetTrigger(PlayerPunchLowR);
            DGameLogic.instance.PlaySingle(sfxWooshLow);
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void startPlayerBlockL()
    {
        try
        {
            // String overload, so the player's animator needs a bool parameter named
            // PlayerBlocking.
            animPlayer.SetBool("PlayerBlocking", true);
            DGameLogic.instance.PlaySingle(sfxWooshLow);
            this.isBlocking = true;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    public void stopPlayerBlockL()
    {
        try
        {
            animPlayer.SetBool("PlayerBlocking", false);
            this.isBlocking = false;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    /// <summary>
    /// Reports the flag set by startPlayerBlockL and cleared by stopPlayerBlockL.
    /// </summary>
    public bool getIsBlocking()
    {
        return this.isBlocking;
    }
}
