/*
 * Checks the fighter select and stage select scenes through the host: what a chosen fighter or
 * stage shows and what of it reaches the fight, the prices and buy buttons of locked ones, the
 * coins a purchase takes and the prefs it saves, and the buttons that move between scenes. Buttons
 * are picked by a 1-based number in the click, while DGlobal's unlock arrays and the Enemy and
 * Stage pref names count from 0: fighter 3 saves Enemy2, stage 4 saves Stage3.
 */
using UnityEngine;
using Xunit;

public class SelectTests
{
    [Fact]
    public void AnUnlockedFighterIsShownAndCarriedToTheFight()
    {
        var screen = Play.From("click MainMenuLogic.GotoScene", "click LevelSelect.ClickEnemyButton 2");
        Assert.Contains("textoNombreLuchador: \"Rayo\"", screen);
        Assert.Contains("ImagenLuchador: [Rayo]", screen);
        Assert.Contains("btnIniciar: (button)", screen);

        // iniciarJuego needs no stage click here, and the final wait of 4 gets past the round's
        // intro.
        screen = Play.Then("click LevelSelect.GameStartButton", "wait 1.2", "click StageSelect.iniciarJuego", "wait 1.2", "wait 4");
        Assert.Contains("textoNombreEnemigo: \"Rayo\"", screen);
        foreach (var part in new[] { "EnemyHead: [Rayo_cara]", "BodyFighter: [Rayo_cuerpo]", "EnemyHeadL: [Rayo_caraIzq]", "EnemyHeadR: [Rayo_caraDer]",
            "ArmL: [Rayo_manoIzq]", "ArmR: [Rayo_manoDer]", "EnemyHit1: [Rayo_golpeado1]", "EnemyHit2: [Rayo_golpeado2]",
            "HandPunchL: [Rayo_golpeIzq]", "HandPunchR: [Rayo_golpeDer]" })
            Assert.Contains(part, screen);
        var enemy = DEnemy.instance;
        // Rayo's life, maximum life, damage and attack time reach DEnemy, while his punch
        // combination 2 and prize of 3 coins are held in DGlobal for the fight.
        Assert.Equal((110f, 110f, 8f, 1.2f), (enemy.EnemyLife, enemy.EnemyMaxLife, enemy.EnemyDamage, enemy.AttackTime));
        Assert.Equal((2, 3), (DGlobal.Instance.nextEnemyFightCombination, DGlobal.Instance.nextEnemyPremioMonedas));
    }

    [Fact]
    public void ALockedFighterShowsItsPriceAndTheBuyButtonIsOffWithoutEnoughCoins()
    {
        // Fighter 5 is locked and costs 20, more than the default 10 coins, so its buy button is
        // off and the host refuses a click on it.
        var screen = Play.From("click MainMenuLogic.GotoScene", "click LevelSelect.ClickEnemyButton 5", "click LevelSelect.showBuyCharacterDialog");
        Assert.Contains("textoNombreLuchador: \" Personaje Bloqueado \"", screen);
        Assert.Contains("ImagenLuchador: [Sombra_bloqueado]", screen);
        Assert.Contains("btnComprar: (button)\n  textoPrecioDesbloqueo: \"20\"", screen);
        Assert.DoesNotContain("btnIniciar", screen);
        Assert.Contains("btnComprarPersonaje: (button, off)\n  TextoSinMonedas: \"No cuenta con suficientes monedas\"", screen);
        Assert.Contains("is off", Play.Then("click LevelSelect.unblockCharacter"));
        Assert.Equal(10, Play.Coins);

        // Fighter 3 costs 8, as the purchase below shows, which is within the 10 coins, so picking
        // it turns the buy button on and clears the warning.
        screen = Play.Then("click LevelSelect.ClickEnemyButton 3");
        Assert.Contains("btnComprarPersonaje: (button)\n  TextoSinMonedas: \"\"", screen);
    }

    [Fact]
    public void BuyingAFighterChargesItsPriceOnceAndItStaysUnlocked()
    {
        var screen = Play.From("click MainMenuLogic.GotoScene", "click LevelSelect.ClickEnemyButton 3", "click LevelSelect.showBuyCharacterDialog",
            "click LevelSelect.unblockCharacter");
        Assert.Contains("textoNombreLuchador: \"Tigre\"", screen);
        // Once bought, Tigre's button loses its lock while Coloso keeps its candado child; 10 − 8
        // leaves 2 coins, and fighter 3's pref Enemy2 is set to 1.
        Assert.Contains("Tigre: (button)\nColoso: (button)\n  candado", screen);
        Assert.Contains("Text: \" 2\"", screen);
        Assert.Equal((2, 1), (Play.Coins, PlayerPrefs.GetInt("Enemy2", 0)));
        // After leaving the scene and coming back, Tigre is still unlocked.
        screen = Play.Then("click LevelSelect.BacktButton", "wait 1.2", "click MainMenuLogic.GotoScene", "click LevelSelect.ClickEnemyButton 3");
        Assert.Contains("textoNombreLuchador: \"Tigre\"", screen);

        Play.From("click MainMenuLogic.GotoScene");
        // With Enemy3 already set, buying fighter 4 unlocks Coloso yet leaves the 10 coins, so a
        // fighter already marked bought in the prefs is not charged again.
        PlayerPrefs.SetInt("Enemy3", 1);
        screen = Play.Then("click LevelSelect.ClickEnemyButton 4", "click LevelSelect.showBuyCharacterDialog", "click LevelSelect.unblockCharacter");
        Assert.Contains("textoNombreLuchador: \"Coloso\"", screen);
        Assert.Equal(10, Play.Coins);
    }

    [Fact]
    public void FighterSelectGoesBackToTheMenuToTheStoreAndOnToTheStageSelect()
    {
        Assert.StartsWith("== MainMenu ==", Play.From("click MainMenuLogic.GotoScene", "click LevelSelect.BacktButton", "wait 1.2"));
        // Play.From starts over here, so the store is opened from the fighter select, and its back
        // button returns there.
        Assert.StartsWith("== Store ==", Play.From("click MainMenuLogic.GotoScene", "click LevelSelect.CoinButton", "wait 1.2"));
        Assert.StartsWith("== SelectFighter ==", Play.Then("click StoreScene.BacktButton", "wait 1.2"));
        Assert.StartsWith("== SelectStage ==", Play.Then("click LevelSelect.GameStartButton", "wait 1.2"));
    }

    [Fact]
    public void AnUnlockedStageIsShownAndBecomesTheFightsBackground()
    {
        Play.From("click MainMenuLogic.GotoScene");
        // Setting index 2 of levelUnlocked directly makes stage 3 selectable without buying it.
        DGlobal.Instance.levelUnlocked[2] = true;
        var screen = Play.Then("click LevelSelect.GameStartButton", "wait 1.2", "click StageSelect.ClickStageButton 3");
        Assert.Contains("TxtNombreStage: \"Noche\"", screen);
        Assert.Contains("ImagenStage: [Noche]", screen);
        Assert.Contains("btnIniciar: (button)", screen);
        Assert.Contains("StageBackgroundImage: [Noche]", Play.Then("click StageSelect.iniciarJuego", "wait 1.2"));
    }

    [Fact]
    public void ALockedStageShowsItsPriceAndTheBuyButtonIsOffWithoutEnoughCoins()
    {
        // Stage 5 is locked and costs 15, more than the 10 coins, so its buy button is off.
        var screen = Play.From("click MainMenuLogic.GotoScene", "click LevelSelect.GameStartButton", "wait 1.2",
            "click StageSelect.ClickStageButton 5", "click StageSelect.MostrarDialogoBloqueado");
        Assert.Contains("TxtNombreStage: \" Escenario bloqueado \"", screen);
        Assert.Contains("ImagenStage: [Palm_bloqueado]", screen);
        Assert.Contains("btnComprar: (button)\n  TextoPrecioDesbloqueo: \"15\"", screen);
        Assert.Contains("btnComprarPersonaje: (button, off)\n  TextoSinMonedas: \"No cuenta con suficientes monedas\"", screen);

        // Stage 3 is also locked but costs no more than 10, so picking it turns the buy button on.
        screen = Play.Then("click StageSelect.ClickStageButton 3");
        Assert.Contains("btnComprarPersonaje: (button)\n  TextoSinMonedas: \"\"", screen);
    }

    [Fact]
    public void BuyingAStageChargesItsPriceAndUnlocksThatStageNotAFighter()
    {
        var screen = Play.From("click MainMenuLogic.GotoScene", "click LevelSelect.GameStartButton", "wait 1.2",
            "click StageSelect.ClickStageButton 4", "click StageSelect.MostrarDialogoBloqueado", "click StageSelect.comprarStage");
        // Stage 4 costs the whole 10 coins: afterwards the coins read 0, its Stage3 pref is 1 and
        // levelUnlocked[3] is true, while enemyUnlocked[3] stays false and Palm keeps its lock
        // image.
        Assert.Contains("TxtNombreStage: \"Nubes\"", screen);
        Assert.Contains("Nubes: (button)\nPalm: (button)\n  ImgBlock1", screen);
        Assert.Contains("Text: \" 0\"", screen);
        Assert.Equal((0, 1), (Play.Coins, PlayerPrefs.GetInt("Stage3", 0)));
        Assert.True(DGlobal.Instance.levelUnlocked[3]);
        Assert.False(DGlobal.Instance.enemyUnlocked[3]);
    }

    [Fact]
    public void StageSelectGoesBackToTheStoreAndOnToTheFight()
    {
        string[] toStages = { "click MainMenuLogic.GotoScene", "click LevelSelect.GameStartButton", "wait 1.2" };
        Play.From(toStages);
        Assert.StartsWith("== SelectFighter ==", Play.Then("click StageSelect.BacktButton", "wait 1.2"));
        Play.From(toStages);
        Assert.StartsWith("== Store ==", Play.Then("click StageSelect.CoinButton", "wait 1.2"));
        Assert.StartsWith("== SelectStage ==", Play.Then("click StoreScene.BacktButton", "wait 1.2"));
        Assert.StartsWith("== Boxeo ==", Play.Then("click StageSelect.iniciarJuego", "wait 1.2"));
        Play.From(toStages);
        // The stage select's own GameStartButton also starts the fight.
        Assert.StartsWith("== Boxeo ==", Play.Then("click StageSelect.GameStartButton", "wait 1.2"));
    }
}
