/*
 * Runs the fighter selection screen, where parallel inspector arrays describe each opponent and
 * are indexed by a 1-based enemy ID minus one. Choosing an unlocked fighter copies that slot's
 * sprites and stats into DGlobal's next-enemy fields, which DEnemy reads when the fight starts.
 * Choosing a locked fighter shows its price and the buy button. unblockCharacter then unlocks it,
 * records it in PlayerPrefs and deducts the price from the saved coin count. Navigation buttons
 * set nextScene and run ExecuteLoadLevel, which plays a start sound, waits and loads that scene
 * asynchronously.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;//Allows us to use UI elements.

/// <summary>
/// Manages fighter selection, unlocking and navigation.
/// </summary>
public class LevelSelect : MonoBehaviour
{
    public AudioClip sndStart;                                  // Start sound. 
    public AudioClip sndClick;                                 // Click sound.
    public AudioClip sndClickFail;                             // Error Click sound.
    public AudioClip sndUnblock;                                 // Desbloqueo sound.
    public AudioSource sfxSource;                           // Audio source to play sound.
    public AudioSource musicSource;                         // Audio source to play music.

    public Text textoNombreLuchador;                     // Texto de Luchador Seleccionado.
    public Text textoPrecioDesbloqueo;                     // Texto de Precio de Desbloqueo.
    public Image ImagenLuchador;                     // Imagen de Luchador Seleccionado.

    private bool exitMode;                                  // State of confirmation about exiting the game (true if the Yes or No button is shown).
    private AsyncOperation async;                           // Async opertation for loading scene.

    public GameObject CanvasDialogExit;                     // Canvas for exiting game.
    public GameObject CanvasDialogLoading;                     // Canvas for loading.
    public GameObject CanvasDialogBlocked;                     // Canvas for unlocking a character.

    public string nextScene = "Boxeo";                            // Scene juego de boxeo

    public GameObject btnIniciar;
    public GameObject btnComprar;

    /// <summary>
    /// All per-enemy arrays share the index enemyID - 1, so each must have an entry for every
    /// button ID; enemyUnlocked is refreshed from DGlobal in InitValidationLocked.
    /// </summary>
    public bool[] enemyUnlocked = new bool[8];
    public string[] enemyName = new string[8];

    public Button[] enemyButton = new Button[8];
    public GameObject[] enemyLockedImage = new GameObject[8];

    public Sprite[] enemyPictures = new Sprite[8];
    public Sprite[] enemyPicturesLocked = new Sprite[8];

    /// <summary>
    /// Coin cost of each slot, compared with cantMonedas to enable the buy button and subtracted
    /// from the saved Monedas value on purchase.
    /// </summary>
    public int[] enemyPrice = new int[8];

    public Sprite[] nextEnemyFace = new Sprite[8];
    public Sprite[] nextEnemyFaceLeft = new Sprite[8];
    public Sprite[] nextEnemyFaceRight = new Sprite[8];

    public Sprite[] nextEnemyBody = new Sprite[8];
    public Sprite[] nextEnemyLHand = new Sprite[8];
    public Sprite[] nextEnemyRHand = new Sprite[8];

    public Sprite[] nextEnemyPunchLHand = new Sprite[8];
    public Sprite[] nextEnemyPunchRHand = new Sprite[8];


    public Sprite[] nextEnemyHit1 = new Sprite[8];
    public Sprite[] nextEnemyHit2 = new Sprite[8];

   public float[] nextEnemyAttackTime = new float[8];

    public int[] nextEnemyFightCombination = new int[8];

    public int[] nextEnemyLife = new int[8];
    public int[] nextEnemyMaxLife = new int[8];
    public float[] nextEnemyEnemyDamage = new float[8];

    public int[] nextEnemyPremioMonedas = new int[8];

    /// <summary>
    /// Both are 1-based. IdUnblockEnemy remembers the last locked fighter clicked, so
    /// unblockCharacter knows which one to unlock.
    /// </summary>
    private int enemySelected = 1;
    private int IdUnblockEnemy = 1;

    /// <summary>
    /// Cached coin balance shown on btnMonedas, read from the PlayerPrefs key Monedas with a
    /// default of 10 when the key is absent.
    /// </summary>
    int cantMonedas;

    public Button btnMonedas;

    /// <summary>
    /// Use for initialization.
    /// </summary>
    private void Start()
    {
        try
        {
            ClickEnemyButton(enemySelected);

            InitValidationLocked();

            // The start button is shown and the buy button hidden here whatever the
            // ClickEnemyButton call above chose.
            CanvasDialogBlocked.SetActive(false);
            btnIniciar.SetActive(true);
            btnComprar.SetActive(false);


            cantMonedas = PlayerPrefs.GetInt("Monedas", 10);

            // Expects a child named Text under btnMonedas; if it is absent, Find returns null, and
            // the resulting exception is logged by the catch below.
            btnMonedas.transform.Find("Text").GetComponentInChildren<Text>().text = " " + cantMonedas;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }

    /// <summary>
    /// Update called once per frame.
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// Copies the unlock flags from DGlobal, then shows each slot's lock overlay only while that
    /// slot is locked. For example, flags true, false hide the overlay on slot 1 and show it on
    /// slot 2.
    /// </summary>
    void InitValidationLocked()
    {
        // Setup Locked and Unlocked characters
        for (int i = 0; i <= DGlobal.Instance.enemyUnlocked.Length - 1; i++)
        {
            enemyUnlocked[i] = DGlobal.Instance.enemyUnlocked[i];
        }
        for (int i = 0; i <= enemyName.Length - 1; i++)
        {
            if (enemyUnlocked[i])
            {
                enemyLockedImage[i].SetActive(false);
            }
            else
            {
                enemyLockedImage[i].SetActive(true);
            }
        }
    }

    public void showBuyCharacterDialog()
    {
        CanvasDialogBlocked.SetActive(true);
    }

    public void hideBuyCharacterDialog()
    {
        CanvasDialogBlocked.SetActive(false);
    }

    public void unblockCharacter()
    {
        // Unlocks the fighter last clicked while locked. Both flag copies are updated and the
        // overlays refreshed, then the fighter is reselected so its data reaches DGlobal and the
        // buy button gives way to the start button.
        enemySelected = IdUnblockEnemy;
        CanvasDialogBlocked.SetActive(false);
        enemyUnlocked[IdUnblockEnemy-1] = true;
        DGlobal.Instance.enemyUnlocked[IdUnblockEnemy - 1] = true;
        InitValidationLocked();
        ClickEnemyButton(enemySelected);
        btnIniciar.SetActive(true);
        btnComprar.SetActive(false);
        PlaySingle(sndUnblock);

        // The PlayerPrefs key is Enemy plus the zero-based index, and the price is deducted only
        // when that key is not yet 1. For example, a price of 5 with 12 saved coins leaves 7,
        // which is written back to Monedas and shown on btnMonedas.
        if (PlayerPrefs.GetInt("Enemy" + (enemySelected -1), 0) == 1)
        {
            DGlobal.Instance.enemyUnlocked[enemySelected - 1] = true;
        }
        else
        {
            PlayerPrefs.SetInt("Enemy" + (enemySelected - 1), 1);
            DGlobal.Instance.enemyUnlocked[enemySelected - 1] = true;

            int _monedas = PlayerPrefs.GetInt("Monedas", 10);
            int _precioDesbloqueo = enemyPrice[enemySelected - 1];
            _monedas = _monedas - _precioDesbloqueo;
            PlayerPrefs.SetInt("Monedas", _monedas);
            cantMonedas = _monedas;
            btnMonedas.transform.Find("Text").GetComponentInChildren<Text>().text = " " + _monedas;
        }

    }

    /// <summary>
    /// enemyID is 1-based to match the buttons; 0 or an ID past the array length throws, and the
    /// exception is logged by the catch.
    /// </summary>
    public void ClickEnemyButton(int enemyID)
    {
        try
        {
            if (enemyUnlocked[enemyID - 1])
            {
                // These DGlobal fields are what the fight scene picks up; DEnemy copies the attack
                // time, combination, life, max life and damage in Start and restartEnemy.
                DGlobal.Instance.nextEnemyFace = nextEnemyFace[enemyID - 1]; // Normal
                DGlobal.Instance.nextEnemyFaceRight = nextEnemyFaceRight[enemyID - 1]; // Look right
                DGlobal.Instance.nextEnemyFaceLeft = nextEnemyFaceLeft[enemyID - 1]; // Look left

                DGlobal.Instance.nextEnemyBody = nextEnemyBody[enemyID - 1];
                DGlobal.Instance.nextEnemyLHand = nextEnemyLHand[enemyID - 1];
                DGlobal.Instance.nextEnemyRHand = nextEnemyRHand[enemyID - 1];

                DGlobal.Instance.nextEnemyPunchLHand = nextEnemyPunchLHand[enemyID - 1];
                DGlobal.Instance.nextEnemyPunchRHand = nextEnemyPunchRHand[enemyID - 1];

                DGlobal.Instance.nextEnemyHit1 = nextEnemyHit1[enemyID - 1]; // Hit on nerf
                DGlobal.Instance.nextEnemyHit2 = nextEnemyHit2[enemyID - 1]; // Hit on stomach

                DGlobal.Instance.nextEnemyAttackTime = nextEnemyAttackTime[enemyID - 1]; // Attack time

                // Values 1 to 4 pick a scripted combination in DEnemy.EnemyLogic; other values run
                // only its shared tail.
                DGlobal.Instance.nextEnemyFightCombination = nextEnemyFightCombination[enemyID - 1]; // Attack combination

                DGlobal.Instance.nextEnemyLife = nextEnemyLife[enemyID - 1];
                DGlobal.Instance.nextEnemyMaxLife = nextEnemyMaxLife[enemyID - 1];
                DGlobal.Instance.nextEnemyEnemyDamage = nextEnemyEnemyDamage[enemyID - 1];

                DGlobal.Instance.NombrePersonaje = enemyName[enemyID - 1];

                DGlobal.Instance.nextEnemyPremioMonedas = nextEnemyPremioMonedas[enemyID - 1];

                btnIniciar.SetActive(true);
                btnComprar.SetActive(false);
                textoNombreLuchador.text = enemyName[enemyID - 1];
                ImagenLuchador.sprite = enemyPictures[enemyID - 1];

                PlaySingle(sndClick);
            }
            else // Locked
            {
                // Show buy button for the locked character
                btnIniciar.SetActive(false);
                btnComprar.SetActive(true);
                // Remembered so the buy dialog, opened later by showBuyCharacterDialog, unlocks
                // this fighter.
                IdUnblockEnemy = enemyID;

                textoNombreLuchador.text = " Personaje Bloqueado ";
                ImagenLuchador.sprite = enemyPicturesLocked[enemyID - 1];

                PlaySingle(sndClickFail);

                textoPrecioDesbloqueo.text = "" + enemyPrice[enemyID - 1];

                // Gates the purchase: with 3 coins and a price of 5, the dialog's buy button is
                // disabled and a message shown, while equal coins and price enable it. It relies
                // on children named btnComprarPersonaje and TextoSinMonedas under the dialog
                // canvas.
                if (cantMonedas < enemyPrice[enemyID - 1])
                {
                    CanvasDialogBlocked.transform.Find("btnComprarPersonaje").GetComponentInChildren<Button>().enabled = false;
                    CanvasDialogBlocked.transform.Find("btnComprarPersonaje").GetComponentInChildren<Button>().interactable = false;

                    CanvasDialogBlocked.transform.Find("TextoSinMonedas").GetComponentInChildren<Text>().text = "No cuenta con suficientes monedas";
                }
                else
                {
                    CanvasDialogBlocked.transform.Find("btnComprarPersonaje").GetComponentInChildren<Button>().enabled = true;
                    CanvasDialogBlocked.transform.Find("btnComprarPersonaje").GetComponentInChildren<Button>().interactable = true;

                    CanvasDialogBlocked.transform.Find("TextoSinMonedas").GetComponentInChildren<Text>().text = "";

                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
            exitMode = false;
        }
    }

    /// <summary>
    /// Called when the back button is pressed.
    /// </summary>
    public void BacktButton()
    {
        try
        {
            // PlaySingle shares one AudioSource, so the start sound from ExecuteLoadLevel replaces
            // this click as soon as it plays.
            PlaySingle(sndClickFail);
            nextScene = "MainMenu";

            StartCoroutine("ExecuteLoadLevel");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
            exitMode = false;
        }
    }

    /// <summary>
    /// Called when the coin button is pressed.
    /// </summary>
    public void CoinButton()
    {
        try
        {
            // Written to DGlobal before leaving, so the value is there when the Store scene loads.
            DGlobal.Instance.returnScene = "SelectFighter";
            PlaySingle(sndClick);
            nextScene = "Store";

            StartCoroutine("ExecuteLoadLevel");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
            exitMode = false;
        }
    }

    /// <summary>
    /// Called when the game start button is pressed.
    /// </summary>
    public void GameStartButton()
    {
        try
        {
            // No click sound here; the only sound is the start sound that ExecuteLoadLevel plays.
            nextScene = "SelectStage";
            StartCoroutine("ExecuteLoadLevel");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
            exitMode = false;
        }
    }

    /// <summary>
    /// Loads next scene.
    /// </summary>
    IEnumerator ExecuteLoadLevel()
    {
        // Play the indicated sound.
        PlaySingle(sndStart);

        // Wait for short time.
        yield return new WaitForSeconds(1.1f);

        // Load next scene.
        async = SceneManager.LoadSceneAsync(nextScene);
        // nextScene is read after the 1.1 s wait, so its value at that moment decides the scene.
        // Yielding the AsyncOperation suspends the coroutine until loading finishes.
        yield return async;
    }


    /// <summary>
    /// Play a single clip through the sound effects source.
    /// </summary>
    /// <param name="clip">Clip to play.</param>
    private void PlaySingle(AudioClip clip)
    {
        try
        {
            // Assigning the clip and calling Play restarts the single sfxSource, cutting off
            // whatever it was playing.
            sfxSource.clip = clip;
            sfxSource.Play();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }
}
