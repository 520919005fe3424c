/*
 * Keeps the data handed to the fight scene across scene loads: the next enemy's sprites, stage
 * background, life and damage values, names and coin rewards, plus unlock flags. DGameLogic reads
 * these in Start, InitEnemySprites and gameWin through the static Instance.
 */
using UnityEngine;

public class DGlobal : MonoBehaviour
{
    public static DGlobal Instance;

    public bool[] enemyUnlocked;
    public bool[] levelUnlocked;

    /*cambio de background*/
    public Sprite nextEnemyFace;
    public Sprite nextEnemyFaceLeft;
    public Sprite nextEnemyFaceRight;
    public Sprite nextEnemyBody;
    public Sprite nextEnemyLHand;
    public Sprite nextEnemyRHand;
    public Sprite nextEnemyPunchLHand;
    public Sprite nextEnemyPunchRHand;
    public Sprite nextEnemyHit1;
    public Sprite nextEnemyHit2;
    public Sprite nextLevelBackground;
    public AudioClip nextLevelMusic;

    /*pasar palabras a la siguiente escena*/
    public string StringActiveBetweenScenes = "textoPrueba";
    public float nextEnemyAttackTime = 1f;

    /*enviando tipo de golpe */
    public int nextEnemyFightCombination = 1;

    /*enviando valores de vida enemygo*/
    public int nextEnemyLife = 100;
    public int nextEnemyMaxLife = 100;
    public float nextEnemyEnemyDamage = 2f;
    public string returnScene = "MainMenu";
    public Sprite nextStage;
    public string NombrePersonaje = "Luchador";

    /*premio por enemigo*/
    public int nextEnemyPremioMonedas = 5;
    public int nextStagePercioMonedas = 1;

    /// <summary>
    /// The first instance survives scene loads and becomes Instance; any later copy destroys its
    /// own GameObject, so the values set on the first one persist.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else
        if (Instance != this)
            Destroy(gameObject);
    }
}
