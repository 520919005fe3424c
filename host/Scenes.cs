// The five scenes that the scripts load by name, built in code as Unity would load them from the scene files,
// with the inspector values that the scripts expect. Art and sounds are blank placeholders that carry a name.
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// Builds each scene by creating its GameObjects and filling the scripts' public fields directly.
/// Every object it creates joins the shared Engine object list, so it stays reachable by name and
/// by component search.
/// </summary>
public static class Scenes
{
    // The fighters: name, unlock price, life (and max life), damage, attack time, fight combination, coin prize.
    static readonly (string name, int price, int life, float damage, float attackTime, int combination, int prize)[] Fighters =
    {
        ("Toro", 0, 60, 10, 1.0f, 1, 2),
        ("Rayo", 0, 110, 8, 1.2f, 2, 3),
        ("Tigre", 8, 90, 12, 0.9f, 3, 4),
        ("Coloso", 10, 150, 15, 1.5f, 4, 5),
        ("Sombra", 20, 120, 12, 0.8f, 1, 6),
        ("Dragon", 30, 140, 14, 0.7f, 2, 8),
        ("Titan", 40, 180, 18, 1.1f, 3, 10),
        ("Campeon", 50, 200, 20, 0.6f, 4, 15),
    };

    // The stages, as StageSelect's comment lists them, with their unlock prices.
    static readonly (string name, int price)[] Stages =
    {
        ("Coral", 0), ("Lluvia", 5), ("Noche", 8), ("Nubes", 10), ("Palm", 15), ("Sakura", 20), ("Snow", 25), ("Slash", 30),
    };

    /// <summary>
    /// Maps each scene name to its builder. SceneManager.LoadSceneAsync checks these keys and, for
    /// any other name, logs an error and returns null, so these names must match the strings the
    /// scripts load.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["SelectFighter"] = SelectFighter;
        Engine.Scenes["SelectStage"] = SelectStage;
        Engine.Scenes["Boxeo"] = Boxeo;
        Engine.Scenes["Store"] = Store;
    }

    static void MainMenu()
    {
        // The DGlobal object is created here, in the main menu. Its levelUnlocked array gets eight
        // entries, one per row of Stages, and only entry 0 is set.
        var global = new GameObject("DGlobal", typeof(DGlobal)).GetComponent<DGlobal>();
        global.levelUnlocked = new bool[8];
        global.levelUnlocked[0] = true;

        // Script names the object after the type, here "MainMenuLogic", and fills its clip, sprite
        // and audio source fields before the assignments below.
        var menu = Script<MainMenuLogic>();
        menu.nextScene = "SelectFighter";
        menu.CanvasDialogExit = Label("CanvasDialogExit", "Deseas salir del juego?").gameObject;
        menu.CanvasDialogLoading = Label("CanvasDialogLoading", "Cargando...").gameObject;
        menu.CanvasDialogAds = Label("CanvasDialogAds", "Mira un video y gana 20 monedas").gameObject;
        menu.textoDebug = Label("textoDebug", "");
        menu.btnMonedas = CoinButton();
        menu.btnRegalo = UI<Button>("btnRegalo");
    }

    static void SelectFighter()
    {
        var select = Script<LevelSelect>();
        // Only the first fighter is unlocked here. The loop writes slots 0 to 7, so each array it
        // indexes must already exist with at least eight entries.
        select.enemyUnlocked[0] = true;
        for (int i = 0; i < Fighters.Length; i++)
        {
            var fighter = Fighters[i];
            var name = fighter.name;
            select.enemyName[i] = name;
            select.enemyPrice[i] = fighter.price;
            // The button object carries the fighter's name, e.g. "Toro". The lock picture is
            // parented to that button.
            select.enemyButton[i] = UI<Button>(name);
            select.enemyLockedImage[i] = Picture("candado", "candado", select.enemyButton[i].gameObject).gameObject;
            // Each sprite placeholder is named after the fighter plus a suffix, so Tigre's locked
            // picture is "Tigre_bloqueado" and its face is "Tigre_cara".
            select.enemyPictures[i] = Art(name);
            select.enemyPicturesLocked[i] = Art(name + "_bloqueado");
            select.nextEnemyFace[i] = Art(name + "_cara");
            select.nextEnemyFaceLeft[i] = Art(name + "_caraIzq");
            select.nextEnemyFaceRight[i] = Art(name + "_caraDer");
            select.nextEnemyBody[i] = Art(name + "_cuerpo");
            select.nextEnemyLHand[i] = Art(name + "_manoIzq");
            select.nextEnemyRHand[i] = Art(name + "_manoDer");
            select.nextEnemyPunchLHand[i] = Art(name + "_golpeIzq");
            select.nextEnemyPunchRHand[i] = Art(name + "_golpeDer");
            select.nextEnemyHit1[i] = Art(name + "_golpeado1");
            select.nextEnemyHit2[i] = Art(name + "_golpeado2");
            select.nextEnemyAttackTime[i] = fighter.attackTime;
            select.nextEnemyFightCombination[i] = fighter.combination;
            // Life and max life come from the same column, so Coloso, for example, starts at 150
            // of 150.
            select.nextEnemyLife[i] = fighter.life;
            select.nextEnemyMaxLife[i] = fighter.life;
            select.nextEnemyEnemyDamage[i] = fighter.damage;
            select.nextEnemyPremioMonedas[i] = fighter.prize;
        }
        select.textoNombreLuchador = Label("textoNombreLuchador", "");
        select.ImagenLuchador = UI<Image>("ImagenLuchador");
        select.btnIniciar = UI<Button>("btnIniciar").gameObject;
        select.btnComprar = UI<Button>("btnComprar").gameObject;
        // The price label is a child of the buy button object, not a root object.
        select.textoPrecioDesbloqueo = Label("textoPrecioDesbloqueo", "", select.btnComprar);
        select.btnMonedas = CoinButton();
        select.CanvasDialogBlocked = BuyDialog("Comprar este personaje?");
    }

    static void SelectStage()
    {
        var select = Script<StageSelect>();
        // As with the fighters, each array indexed here must hold at least eight slots. Prices are
        // set here, but no unlock flags.
        for (int i = 0; i < Stages.Length; i++)
        {
            select.levelName[i] = Stages[i].name;
            select.levelPrice[i] = Stages[i].price;
            select.levelButton[i] = UI<Button>(Stages[i].name);
            // This Image is not kept in any field. It exists only as the child "ImgBlock1" of the
            // stage's button, e.g. under "Coral".
            Picture("ImgBlock1", "candado", select.levelButton[i].gameObject);
            select.levelSprite[i] = Art(Stages[i].name);
            select.levelSpriteLocked[i] = Art(Stages[i].name + "_bloqueado");
        }
        select.TxtNombreStage = Label("TxtNombreStage", "");
        select.ImagenStage = UI<Image>("ImagenStage");
        select.btnIniciar = UI<Button>("btnIniciar").gameObject;
        select.btnComprar = UI<Button>("btnComprar").gameObject;
        select.TextoPrecioDesbloqueo = Label("TextoPrecioDesbloqueo", "", select.btnComprar);
        select.btnMonedas = CoinButton();
        select.CanvasDialogLoading = Label("CanvasDialogLoading", "Cargando...").gameObject;
        select.CanvasDialogBlocked = BuyDialog("Comprar este escenario?");
    }

    static void Store()
    {
        var store = Script<StoreScene>();
        store.txtTitulo = Label("txtTitulo", "Tienda");
        store.txtMonedas = Label("txtMonedas", "");
    }

    static void Boxeo()
    {
        // The background is a bare SpriteRenderer object with no sprite, handed to the game logic
        // as a GameObject.
        var background = new GameObject("StageBackgroundImage", typeof(SpriteRenderer));
        var enemy = Script<DEnemy>("Enemy");
        enemy.anim = enemy.gameObject.AddComponent<Animator>();
        // Ten empty sprite holders become children of the enemy, so Transform.Find on the enemy's
        // transform can reach them by these exact names.
        foreach (var part in new[] { "EnemyHead", "BodyFighter", "EnemyHeadL", "EnemyHeadR", "ArmL", "ArmR", "EnemyHit1", "EnemyHit2", "HandPunchL", "HandPunchR" })
            new GameObject(part, typeof(SpriteRenderer)).transform.SetParent(enemy.transform);
        var player = Script<DFighter>("Player");
        // Unlike the enemy, the player gets no child sprite objects. Its name and damage are fixed
        // here at "Jugador" and 10.
        player.animPlayer = player.gameObject.AddComponent<Animator>();
        player.NombrePersonaje = "Jugador";
        player.PlayerDamage = 10;

        var game = Script<DGameLogic>();
        game.enemy = enemy.gameObject;
        game.player = player.gameObject;
        game.StageBackgroundImage = background;
        // musicSource is not created here. Script already gave it a new AudioSource object named
        // after the field, which is why setting its clip works.
        game.musicSource.clip = new AudioClip { name = "musicaPelea" };
        // sfxRounds is an array, which Script's exact type check skips, so its three clips are set
        // by hand.
        game.sfxRounds = new[] { new AudioClip { name = "sfxRound1" }, new AudioClip { name = "sfxRound2" }, new AudioClip { name = "sfxRound3" } };

        // The rounds canvas is a bare RectTransform object. Its label and fight picture are its
        // children, so deactivating it makes them inactive in the hierarchy too.
        game.CanvasDialogRounds = UI<RectTransform>("CanvasDialogRounds").gameObject;
        game.textoRound = Label("textoRound", "", game.CanvasDialogRounds);
        game.ImageFight = Picture("ImageFight", "fight", game.CanvasDialogRounds);

        game.CanvasGameUI = UI<RectTransform>("CanvasGameUI").gameObject;
        game.TimerText = Label("TimerText", "100", game.CanvasGameUI);
        game.textoNombrePlayer = Label("textoNombrePlayer", "", game.CanvasGameUI);
        game.PlayerPictureImage = UI<Image>("PlayerPictureImage", game.CanvasGameUI);
        // Both base and fill bars get Bar's 300 by 20 size. The fill bars are kept as GameObjects
        // and the bases as Images.
        game.LifeBarPlayerImage_Base = Bar("LifeBarPlayerImage_Base", "barraFondo", game.CanvasGameUI);
        game.LifeBarPlayerImage = Bar("LifeBarPlayerImage", "barraVida", game.CanvasGameUI).gameObject;
        game.textoNombreEnemigo = Label("textoNombreEnemigo", "", game.CanvasGameUI);
        game.EnemyPictureImage = UI<Image>("EnemyPictureImage", game.CanvasGameUI);
        game.LifeBarEnemyImage_Base = Bar("LifeBarEnemyImage_Base", "barraFondo", game.CanvasGameUI);
        game.LifeBarEnemyImage = Bar("LifeBarEnemyImage", "barraVida", game.CanvasGameUI).gameObject;

        // Dialogs here are Text objects whose own text is the message. The ads line and the
        // continue button are children of the game-over dialog.
        game.CanvasDialogGameOver = Label("CanvasDialogGameOver", "Has perdido").gameObject;
        game.ObjShowGameOverAds = Label("ObjShowGameOverAds", "Mira un video y repite el round", game.CanvasDialogGameOver).gameObject;
        game.ButtonContinueGameOver = UI<Button>("ButtonContinueGameOver", game.CanvasDialogGameOver).gameObject;
        game.CanvasGameWin = Label("CanvasGameWin", "Has ganado!").gameObject;
        // This label is stored in no field and is reachable only as the child "TextoPuntosGanados"
        // of the win dialog.
        Label("TextoPuntosGanados", "", game.CanvasGameWin);
        game.CanvasPause = Label("CanvasPause", "Pausa").gameObject;
    }

    /// <summary>A script on its own object, its empty clip, sprite and audio source fields filled as the inspector
    /// would, with placeholders named after the field.</summary>
    static T Script<T>(string name = null) where T : MonoBehaviour
    {
        // Without a name, the object takes the type's short name, e.g. "DGameLogic". With one, as
        // for "Enemy", that name is used instead.
        var script = new GameObject(name ?? typeof(T).Name, typeof(T)).GetComponent<T>();
        // GetFields with no flags returns only public fields, so non-public fields stay as the
        // script left them. Matching fields are overwritten whatever they held.
        foreach (var field in typeof(T).GetFields())
        {
            // The checks compare exact types, so arrays such as AudioClip[] and subclasses are
            // left alone.
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(script, new AudioClip { name = field.Name });
            else if (field.FieldType == typeof(Sprite))
                field.SetValue(script, Art(field.Name));
            else if (field.FieldType == typeof(AudioSource))
                field.SetValue(script, new GameObject(field.Name, typeof(AudioSource)).GetComponent<AudioSource>());
        }
        return script;
    }

    static T UI<T>(string name, GameObject parent = null) where T : Component
    {
        // Passing RectTransform makes the GameObject constructor use it as the transform, so every
        // UI object has a RectTransform.
        var ui = new GameObject(name, typeof(RectTransform), typeof(T));
        if (parent != null)
            ui.transform.SetParent(parent.transform);
        return ui.GetComponent<T>();
    }

    static Text Label(string name, string text, GameObject parent = null)
    {
        var label = UI<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Picture(string name, string sprite, GameObject parent = null)
    {
        var picture = UI<Image>(name, parent);
        picture.sprite = Art(sprite);
        return picture;
    }

    static Image Bar(string name, string sprite, GameObject parent)
    {
        var bar = Picture(name, sprite, parent);
        // Width 300 and height 20, which RectTransform.rect then reports as rect.width and
        // rect.height.
        bar.rectTransform.sizeDelta = new Vector2(300, 20);
        return bar;
    }

    /// <summary>
    /// Each call makes a new Sprite, so two calls with the same name give distinct objects that ==
    /// does not match.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static Button CoinButton()
    {
        var button = UI<Button>("btnMonedas");
        // The coin count label is a child named "Text" under the button and starts empty.
        Label("Text", "", button.gameObject);
        return button;
    }

    static GameObject BuyDialog(string question)
    {
        // Both the fighter and stage screens use this dialog: a Text showing the question, with a
        // buy button "btnComprarPersonaje" and an empty "TextoSinMonedas" label as children.
        var dialog = Label("CanvasDialogBlocked", question).gameObject;
        UI<Button>("btnComprarPersonaje", dialog);
        Label("TextoSinMonedas", "", dialog);
        return dialog;
    }
}
