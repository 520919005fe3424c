/*
 * Runs a round-based fight scene. It shows a round intro, counts down a timer, turns key presses
 * into punches and blocks, applies damage between the DFighter and DEnemy singletons, redraws both
 * life bars and switches between the intro, play, pause, game-over and win canvases. Start and the
 * restart and close methods each reset the same mode flags and then start playRoundSound. After a
 * timed intro, playRoundSound calls playGame to clear showRoundMode and hand control to the fight.
 * Update advances the timer and accepts punches only while the flags say a fight is running. When
 * a round ends, closeGameWin or closeGameOver advances RoundActual and either replays the intro or
 * loads nextScene once RoundTotal is passed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class DGameLogic : MonoBehaviour
{
    /// <summary>
    /// Punch type codes passed from the punch methods to reduceEnemyLife, which picks the enemy's
    /// hit reaction from them; 0 is also accepted and treated like PLL.
    /// </summary>
    public const int PL = 1;
    public const int PR = 2;
    public const int PLL = 3;
    public const int PLR = 4;

    /// <summary>
    /// Set in Awake so other scripts and the damage methods can reach the scene's controller
    /// through DGameLogic.instance.
    /// </summary>
    public static DGameLogic instance;

    /// <summary>
    /// Handle of the scene load started by ExecuteLoadLevel.
    /// </summary>
    AsyncOperation async;

    public Text textoRound;

    public Image ImageFight;
    public Text textoNombreEnemigo;
    public Text textoNombrePlayer;

    public GameObject enemy;
    public GameObject player;
    public AudioSource efxSource;
    public AudioSource musicSource;
    public AudioSource sfxHurtSource;

    public GameObject CanvasDialogRounds;
    public GameObject CanvasGameUI;
    public GameObject CanvasDialogGameOver;
    public GameObject CanvasGameWin;
    public GameObject CanvasPause;

    /// <summary>
    /// Mode flags read by Update and enPelea; a fight counts as running only while showRoundMode,
    /// GamePause, GameOverMode and GameWinMode are all false, and the reset paths set them back
    /// together.
    /// </summary>
    private bool exitMode = false;
    private bool showRoundMode = false;
    private bool GameOverMode = false;
    private bool GameWinMode = false;
    private bool showPlayMode = false;
    private bool GamePause = false;

    public string nextScene = "SelectFighter";

    public AudioClip sfxFinishHim;
    public AudioClip sfxFinishHer;
    public AudioClip sfxFight;
    public AudioClip sfxYouWin;
    public AudioClip sfxYouLoose;
    public AudioClip sfxPunch;
    public AudioClip sfxPunchFail;
    public AudioClip[] sfxRounds;

    /// <summary>
    /// RoundActual is 1-based and indexes sfxRounds as RoundActual - 1, so sfxRounds needs at least
    /// RoundTotal clips; the close methods load nextScene once RoundActual passes RoundTotal.
    /// </summary>
    public int RoundActual = 1;
    public int RoundTotal = 3;

    public GameObject LifeBarEnemyImage;
    public Image LifeBarEnemyImage_Base;

    public Image EnemyPictureImage;
    public Image PlayerPictureImage;

    public GameObject LifeBarPlayerImage;
    public Image LifeBarPlayerImage_Base;

    public Text TimerText;
    /// <summary>
    /// Round timer in seconds, counted down by Update and put back to 100 when a round ends.
    /// </summary>
    public float seconds = 100.00f;

    public GameObject ObjShowGameOverAds;
    public GameObject ButtonContinueGameOver;

    /// <summary>
    /// Copied from DEnemy every frame in Update, so after game over it still holds the enemy's life
    /// at the end of the round; HandleShowResult restores it when a rewarded ad finishes.
    /// </summary>
    float lastEnemyLife = 100;

    public GameObject StageBackgroundImage;
    /// <summary>
    /// True while the block key is held; the punch methods do nothing while it is set.
    /// </summary>
    private bool playerIsCover;

    void Awake()
    {
        // A second controller only logs an error; the last one to wake replaces the static
        // reference.
        if (instance != null)
            Debug.LogError("Muchas instancias de DGameLogic!");
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Any exception in setup is logged and the rest of Start is skipped, so the scene can be
        // left partly initialised.
        try
        {
            RoundActual = 1;
            seconds = 100.00f;

            CanvasGameUI.SetActive(false);
            CanvasDialogRounds.SetActive(true);
            CanvasDialogGameOver.SetActive(false);
            CanvasGameWin.SetActive(false);
            CanvasPause.SetActive(false);
            ObjShowGameOverAds.SetActive(false);
            ButtonContinueGameOver.SetActive(true);

            ImageFight.enabled = false;
            textoRound.enabled = false;

            exitMode = false;

            showPlayMode = true;
            showRoundMode = true;

            GameOverMode = false;
            GameWinMode = false;

            // The fighter name is copied from DGlobal onto the enemy before it is shown in the
            // name label.
            DEnemy.instance.NombrePersonaje = DGlobal.Instance.NombrePersonaje;

            textoRound.text = "Round " + RoundActual;
            textoNombreEnemigo.text = DEnemy.instance.NombrePersonaje;
            EnemyPictureImage.sprite = DEnemy.instance.enemyPicture;

            textoNombrePlayer.text = DFighter.instance.NombrePersonaje;
            PlayerPictureImage.sprite = DFighter.instance.playerPicture;


            // Music stays off during the intro; playRoundSound starts it just before the fight
            // begins.
            musicSource.Stop();

            InitEnemySprites();
            StartCoroutine(playRoundSound());

            StageBackgroundImage.GetComponent<SpriteRenderer>().sprite = DGlobal.Instance.nextLevelBackground;

            // Both bars are drawn from the current life values so they match the fighters before
            // the first hit.
            InitEnemyLife();
            InitPlayerLife();
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// Copies the next enemy's sprites from DGlobal onto named children of the enemy object; if a
    /// child is missing, the exception is logged and the parts after it keep their old sprites.
    /// </summary>
    void InitEnemySprites()
    {
        try
        {
            enemy.transform.Find("EnemyHead").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyFace;
            enemy.transform.Find("BodyFighter").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyBody;
            enemy.transform.Find("EnemyHeadL").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyFaceLeft;
            enemy.transform.Find("EnemyHeadR").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyFaceRight;
            enemy.transform.Find("ArmL").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyLHand;
            enemy.transform.Find("ArmR").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyRHand;
            enemy.transform.Find("EnemyHit1").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyHit1;
            enemy.transform.Find("EnemyHit2").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyHit2;
            enemy.transform.Find("HandPunchL").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyPunchLHand;
            enemy.transform.Find("HandPunchR").GetComponentInChildren<SpriteRenderer>().sprite = DGlobal.Instance.nextEnemyPunchRHand;
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// Timed intro: round announcement for 2 s, then the fight image and sound for 1 s, then music
    /// and 1 s more before playGame clears showRoundMode and lets Update accept input, about 4 s in
    /// all.
    /// </summary>
    IEnumerator playRoundSound()
    {
        ImageFight.enabled = false;
        textoRound.enabled = true;
        // With RoundActual 2 this plays sfxRounds[1].
        PlaySingle(sfxRounds[RoundActual - 1]);
        yield return new WaitForSeconds(2);

        ImageFight.enabled = true;
        textoRound.enabled = false;
        PlaySingle(sfxFight);
        yield return new WaitForSeconds(1);

        musicSource.Play();
        yield return new WaitForSeconds(1);

        playGame();

        yield return new WaitForSeconds(1);
    }


    //cuenta regresiva de tiempo
    void Update()
    {
        if (showPlayMode && !exitMode && !GameOverMode && !GameWinMode && (!showRoundMode) && (!GamePause))
        {
            seconds -= Time.deltaTime;
            // Convert.ToInt32 rounds to the nearest whole number, halves to even, so 99.6
            // remaining seconds shows as 100.
            TimerText.text = Convert.ToInt32(seconds) + "";
            // When time runs out the round is decided on remaining life; gameOver and gameWin set
            // their mode flag, which stops this block so the decision is made once.
            if (seconds < 0)
            {
                verificarPuntaje();
            }
        }

        // During the intro the round canvas is forced on every frame, overriding any other canvas
        // change.
        if (showRoundMode)
        {
            CanvasGameUI.SetActive(false);
            CanvasDialogRounds.SetActive(true);
            CanvasDialogGameOver.SetActive(false);
            CanvasGameWin.SetActive(false);
            CanvasPause.SetActive(false);
        }

        // O applies one enemy hit to the player through the same path the enemy uses, including
        // the block and game-over checks.
        if (Input.GetKeyDown(KeyCode.O))
        {
            reducePlayerLife();
        }

        lastEnemyLife = DEnemy.instance.EnemyLife;

        // Escape toggles pause only during play; it is ignored during the intro and on the end
        // screens.
        if (Input.GetKeyDown(KeyCode.Escape) && !showRoundMode && !GameOverMode && !GameWinMode)
        {
            if (GamePause)
                OcultarDialogoPausa();
            else
                MostrarDialogoPausa();
        }

        // KEY CONTROL

        if (enPelea() && Input.GetKeyDown(KeyCode.A))
        {
            // A throws the left punch; S, D and F below give the low left, low right and right
            // punches, each only while enPelea is true.
            punchL();
        }

        if (enPelea() && Input.GetKeyDown(KeyCode.S))
        {
            punchLowL();
        }

        if (enPelea() && Input.GetKeyDown(KeyCode.D))
        {
            punchLowR();
        }

        if (enPelea() && Input.GetKeyDown(KeyCode.F))
        {
            punchR();
        }

        // The block keys are not gated by enPelea, so holding Space sets playerIsCover even during
        // the intro or pause.
        if (Input.GetKeyUp(KeyCode.Space))
        {
            stopPlayerBlockL();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            startPlayerBlockL();
        }
    }


    /// <summary>
    /// Closes the pause dialog and returns to the game UI; clearing GamePause lets Update run the
    /// timer and input again.
    /// </summary>
    public void OcultarDialogoPausa()
    {
        GamePause = false;
        CanvasPause.SetActive(false);
        CanvasGameUI.SetActive(true);
        CanvasDialogRounds.SetActive(false);
        CanvasDialogGameOver.SetActive(false);
        CanvasGameWin.SetActive(false);
    }

    /// <summary>
    /// Opens the pause dialog; setting GamePause freezes the timer and makes enPelea false.
    /// </summary>
    public void MostrarDialogoPausa()
    {
        GamePause = true;
        CanvasPause.SetActive(true);
        CanvasGameUI.SetActive(false);
        CanvasDialogRounds.SetActive(false);
        CanvasDialogGameOver.SetActive(false);
        CanvasGameWin.SetActive(false);
    }

    /// <summary>
    /// Decides a timed-out round: the player loses only if the enemy has strictly more life, so a
    /// tie is a win, e.g. 40 against 40 calls gameWin.
    /// </summary>
    private void verificarPuntaje()
    {
        if (DEnemy.instance.EnemyLife > DFighter.instance.PlayerLife)
        {
            gameOver();
        }
        else
        {
            gameWin();
        }
    }

    /// <summary>
    /// Ends the intro by showing the fight UI, clearing showRoundMode so Update starts the timer
    /// and input, and putting the enemy into fight mode.
    /// </summary>
    public void playGame()
    {
        CanvasGameUI.SetActive(true);
        CanvasDialogRounds.SetActive(false);
        CanvasDialogGameOver.SetActive(false);
        CanvasGameWin.SetActive(false);
        showRoundMode = false;
        DEnemy.instance.InitFightMode();
    }

    /// <summary>
    /// Shows the game-over canvas and offers the ad object when the default ad placement is ready,
    /// otherwise the plain continue button.
    /// </summary>
    public void gameOver()
    {
        CanvasGameUI.SetActive(false);
        CanvasDialogRounds.SetActive(false);
        CanvasDialogGameOver.SetActive(true);
        CanvasGameWin.SetActive(false);
        DEnemy.instance.EndFightMode();
        // Setting GameOverMode stops the timer and makes enPelea false, so no further punches are
        // taken.
        GameOverMode = true;

        seconds = 100.00f;
        if (Advertisement.IsReady())
        {
            ObjShowGameOverAds.SetActive(true);
            ButtonContinueGameOver.SetActive(false);
        }
        else
        {
            Debug.Log("Ads not ready for default placement");
            ObjShowGameOverAds.SetActive(false);
            ButtonContinueGameOver.SetActive(true);
        }
    }

    public void ShowDefaultAd()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
        {
            Debug.Log("Ads not ready for default placement");
        }
    }

    /// <summary>
    /// Shows the rewarded placement with HandleShowResult as the callback; when it is not ready,
    /// the method returns and the game-over screen stays as it was.
    /// </summary>
    public void ShowRewardedAd()
    {
        if (!Advertisement.IsReady("rewardedVideo"))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
            return;
        }
        ObjShowGameOverAds.SetActive(false);
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show("rewardedVideo", options);
    }

    /// <summary>
    /// A finished ad replays the current round with full player life but with the enemy's life
    /// restored from lastEnemyLife, so the enemy keeps its damage. A skipped or failed ad ends the
    /// round as a loss through closeGameOver, which moves on to the next round.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                RestartRoundActual();
                // Must come after RestartRoundActual, whose ResetLife would otherwise overwrite
                // the restored value.
                DEnemy.instance.EnemyLife = lastEnemyLife;
                ObjShowGameOverAds.SetActive(true);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                closeGameOver();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                closeGameOver();
                break;
        }
    }

    /// <summary>
    /// Ends a round as won: stops the enemy and music, shows the win canvas and adds the coin award
    /// to the stored total.
    /// </summary>
    public void gameWin()
    {

        DEnemy.instance.stopEnemy();

        musicSource.Stop();

        CanvasGameUI.SetActive(false);
        CanvasDialogRounds.SetActive(false);
        CanvasDialogGameOver.SetActive(false);
        CanvasGameWin.SetActive(true);
        CanvasPause.SetActive(false);
        PlaySingle(sfxYouWin);


        DEnemy.instance.EndFightMode();

        DEnemy.instance.EnemyDie();
        GameWinMode = true;

        seconds = 100.00f;

        // The award is 5 plus the enemy and stage bonuses from DGlobal; with the defaults that is
        // 5 + 5 + 1 = 11 coins.
        int CoinsAward = 5;
        CoinsAward = CoinsAward + DGlobal.Instance.nextEnemyPremioMonedas
        + DGlobal.Instance.nextStagePercioMonedas;

        CanvasGameWin.transform.Find("TextoPuntosGanados").GetComponentInChildren<Text>().text =
        "has ganado " + CoinsAward + " monedas";

        // A player with no stored total starts from 10, so the first win with default values saves
        // 21.
        int monedas = PlayerPrefs.GetInt("Monedas", 10);
        monedas += CoinsAward;

        PlayerPrefs.SetInt("Monedas", monedas);

        /* End Coins, for Award*/
    }

    /// <summary>
    /// Restarts the match from round 1 with both fighters at full life and replays the intro.
    /// </summary>
    public void RestartAllRound()
    {
        RoundActual = 1;
        musicSource.Stop();
        textoRound.text = "Round " + RoundActual;
        DEnemy.instance.ResetLife();
        DFighter.instance.PlayerLife = 100.00f;
        CanvasGameUI.SetActive(false);
        CanvasDialogRounds.SetActive(true);
        CanvasDialogGameOver.SetActive(false);
        CanvasGameWin.SetActive(false);

        ImageFight.enabled = false;
        textoRound.enabled = false;

        exitMode = false;

        showPlayMode = true;
        showRoundMode = true;

        GameOverMode = false;
        GameWinMode = false;
        GamePause = false;
        InitEnemyLife();
        InitPlayerLife();
        StartCoroutine(playRoundSound());
    }

    /// <summary>
    /// Replays the current round without advancing RoundActual; it does nothing once RoundActual is
    /// past RoundTotal.
    /// </summary>
    public void RestartRoundActual()
    {
        if (RoundActual <= RoundTotal)
        {
            musicSource.Stop();
            textoRound.text = "Round " + RoundActual;
            DEnemy.instance.ResetLife();
            DFighter.instance.PlayerLife = 100.00f;
            CanvasGameUI.SetActive(false);
            CanvasDialogRounds.SetActive(true);
            CanvasDialogGameOver.SetActive(false);
            CanvasGameWin.SetActive(false);

            ImageFight.enabled = false;
            textoRound.enabled = false;

            exitMode = false;

            showPlayMode = true;
            showRoundMode = true;

            GameOverMode = false;
            GameWinMode = false;
            GamePause = false;
            InitEnemyLife();
            InitPlayerLife();
            StartCoroutine(playRoundSound());
        }
    }

    /// <summary>
    /// Leaves the fight for the SelectFighter scene; StartCoroutine is given the method name as a
    /// string, so renaming ExecuteLoadLevel breaks this call at runtime.
    /// </summary>
    public void SalirJuego()
    {
        try
        {
            nextScene = "SelectFighter";
            DEnemy.instance.EndFightMode();
            seconds = 100.00f;
            PlaySingle(DFighter.instance.sfxPunchL);
            StartCoroutine("ExecuteLoadLevel");
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            exitMode = false;
        }
    }
    /// <summary>
    /// Advances to the next round after a win; with RoundTotal 3, closing the win screen of round 3
    /// makes RoundActual 4 and loads nextScene instead.
    /// </summary>
    public void closeGameWin()
    {
        RoundActual = RoundActual + 1;
        if (RoundActual <= RoundTotal)
        {
            musicSource.Stop();
            textoRound.text = "Round " + RoundActual;
            DEnemy.instance.ResetLife();
            DFighter.instance.PlayerLife = 100.00f;
            CanvasGameUI.SetActive(false);
            CanvasDialogRounds.SetActive(true);
            CanvasDialogGameOver.SetActive(false);
            CanvasGameWin.SetActive(false);

            ImageFight.enabled = false;
            textoRound.enabled = false;

            exitMode = false;

            showPlayMode = true;
            showRoundMode = true;

            GameOverMode = false;
            GameWinMode = false;
            InitEnemyLife();
            InitPlayerLife();
            StartCoroutine(playRoundSound());
            // Only this path calls restartEnemy, and it does so after the intro coroutine has
            // started.
            DEnemy.instance.restartEnemy();
        }
        else
        {
            PlaySingle(DFighter.instance.sfxPunchL);
            StartCoroutine("ExecuteLoadLevel");
        }
    }

    /// <summary>
    /// Same flow as closeGameWin after a loss: the lost round still counts, so losing round 3 of 3
    /// loads nextScene.
    /// </summary>
    public void closeGameOver()
    {
        RoundActual++;
        if (RoundActual <= RoundTotal)
        {
            musicSource.Stop();
            textoRound.text = "Round " + RoundActual;
            DEnemy.instance.ResetLife();
            DFighter.instance.PlayerLife = 100.00f;
            CanvasGameUI.SetActive(false);
            CanvasDialogRounds.SetActive(true);
            CanvasDialogGameOver.SetActive(false);
            CanvasGameWin.SetActive(false);

            ImageFight.enabled = false;
            textoRound.enabled = false;

            exitMode = false;

            showPlayMode = true;
            showRoundMode = true;

            GameOverMode = false;
            GameWinMode = false;
            InitEnemyLife();
            InitPlayerLife();
            StartCoroutine(playRoundSound());
        }
        else
        {
            PlaySingle(DFighter.instance.sfxPunchL);
            StartCoroutine("ExecuteLoadLevel");
        }
    }

    /// <summary>
    /// Applies one enemy hit to the player and returns when no fight is running; a blocking player
    /// takes no damage and hears the miss sound.
    /// </summary>
    public void reducePlayerLife()
    {
        if (!enPelea())
            return;

        if (DFighter.instance.getIsBlocking())
        {
            instance.PlaySingle(sfxPunchFail);
        }
        else
        {
            DFighter.instance.PlayerLife -= DEnemy.instance.EnemyDamage;
            instance.PlaySingle(sfxPunch);
        }
        
        // Life is clamped to 0 before gameOver so the bar is never drawn with a negative width.
        if (DFighter.instance.PlayerLife <= 0.00f)
        {
            DFighter.instance.PlayerLife = 0.00f;
            gameOver();
        }
        
        // Redraws the bar after every hit, blocked or not.
        InitPlayerLife();
        
    }

    /// <summary>
    /// Sizes the player bar in proportion to life: with a 300-wide base, max life 100 and life 40,
    /// the width is 120 and the bar is placed at x 60, half its width, so one edge stays at the
    /// anchor.
    /// </summary>
    void InitPlayerLife()
    {
        try
        {
            float ScalaX = LifeBarPlayerImage_Base.rectTransform.rect.width / DFighter.instance.PlayerMaxLife * DFighter.instance.PlayerLife;
            float centro = ScalaX / 2;

            LifeBarPlayerImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(centro, 0);
            LifeBarPlayerImage.GetComponent<RectTransform>().sizeDelta = new Vector2(ScalaX, LifeBarPlayerImage_Base.rectTransform.rect.height);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            exitMode = false;
        }
    }

    /// <summary>
    /// Applies one player punch to the enemy. A blocking enemy takes no damage; otherwise damage is
    /// subtracted and the enemy plays the hit reaction for punchType, and any code outside 0 to 4
    /// deals damage with no reaction.
    /// </summary>
    public void reduceEnemyLife(int punchType)
    {

        if (DEnemy.instance.getIsBlocking())
        {
            instance.PlaySingle(sfxPunchFail);
        }
        else
        {
            instance.PlaySingle(sfxPunch);
            DEnemy.instance.EnemyLife -= DFighter.instance.PlayerDamage;

            switch (punchType)
            {
                case PL:
                    DEnemy.instance.HitL();
                    break;
                case PR:
                    DEnemy.instance.HitR();
                    break;
                case PLL:
                    DEnemy.instance.HitLowL();
                    break;
                case PLR:
                    DEnemy.instance.HitLowR();
                    break;
                case 0:
                    DEnemy.instance.HitLowL();
                    break;
            }
        }

        // Reaching 0 clamps life to 0 and ends the round as a win.
        if (DEnemy.instance.EnemyLife <= 0.00f)
        {
            DEnemy.instance.EnemyLife = 0.00f;
            gameWin();
        }

        InitEnemyLife();
    }

    /// <summary>
    /// Uses the same scaling as the player bar, with the offset negated so the enemy bar is placed
    /// from the opposite side.
    /// </summary>
    void InitEnemyLife()
    {
        try
        {
            float ScalaX = LifeBarEnemyImage_Base.rectTransform.rect.width / DEnemy.instance.EnemyMaxLife * DEnemy.instance.EnemyLife;
            float centro = ScalaX / 2;

            LifeBarEnemyImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-centro, 0);
            LifeBarEnemyImage.GetComponent<RectTransform>().sizeDelta = new Vector2(ScalaX, LifeBarEnemyImage_Base.rectTransform.rect.height);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            exitMode = false;
        }
    }

    /// <summary>
    /// Left punch: animates the fighter, then damages the enemy; it does nothing while blocking and
    /// logs any exception. Key input reaches it only while enPelea is true.
    /// </summary>
    public void punchL()
    {
        if (!playerIsCover)
        {
            try
            {
                DFighter.instance.punchL();
                reduceEnemyLife(PL);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                exitMode = false;
            }
        }
    }

    /// <summary>
    /// Right punch, with the same blocking rule and order as punchL.
    /// </summary>
    public void punchR()
    {
        if (!playerIsCover)
        {
            try
            {
                DFighter.instance.punchR();
                reduceEnemyLife(PR);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                exitMode = false;
            }
        }
    }

    /// <summary>
    /// Low left punch, with the same blocking rule and order as punchL.
    /// </summary>
    public void punchLowL()
    {
        if (!playerIsCover)
        {
            try
            {
                DFighter.instance.punchLowL();
                reduceEnemyLife(PLL);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                exitMode = false;
            }
        }
    }

    /// <summary>
    /// Low right punch, with the same blocking rule and order as punchL.
    /// </summary>
    public void punchLowR()
    {
        if (!playerIsCover)
        {
            try
            {
                DFighter.instance.punchLowR();
                reduceEnemyLife(PLR);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
                exitMode = false;
            }
        }
    }

    /// <summary>
    /// Starts blocking; playerIsCover stops the punch methods, and if the fighter call throws, the
    /// flag is cleared again.
    /// </summary>
    public void startPlayerBlockL()
    {
        try
        {
            playerIsCover = true;
            DFighter.instance.startPlayerBlockL();
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            exitMode = false;
            playerIsCover = false;
        }
    }

    /// <summary>
    /// Ends blocking so the punches work again.
    /// </summary>
    public void stopPlayerBlockL()
    {
        try
        {
            playerIsCover = false;
            DFighter.instance.stopPlayerBlockL();
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            exitMode = false;
        }
    }

    /// <summary>
    /// Loads nextScene asynchronously; the coroutine ends when loading completes.
    /// </summary>
    IEnumerator ExecuteLoadLevel()
    {
        async = SceneManager.LoadSceneAsync(nextScene);
        yield return async;
    }

    /// <summary>
    /// All effects share efxSource, so a new clip cuts off the one playing.
    /// </summary>
    public void PlaySingle(AudioClip clip)
    {
        try
        {
            efxSource.clip = clip;
            efxSource.Play();
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// Hurt sounds use their own source so they do not cut off efxSource clips.
    /// </summary>
    public void PlaySingleHurt(AudioClip clip)
    {
        try
        {
            sfxHurtSource.clip = clip;
            sfxHurtSource.Play();
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// True only while no intro, pause, game-over or win screen is active; showPlayMode is not
    /// checked.
    /// </summary>
    bool enPelea()
    {
        return !showRoundMode && !GamePause && !GameOverMode && !GameWinMode;
    }

    public bool getShowRoundMode()
    {
        return showRoundMode;
    }

    public bool getShowPlayMode()
    {
        return showPlayMode;
    }
}
