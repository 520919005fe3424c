/*
 * Checks the main menu scene through the host: the saved coins it shows, the exit dialog, the way
 * to the fighter select and the store, and the gift offer and rewarded ad that appear only while
 * an ad is ready. Coins live in the Monedas pref and count as 10 when none is saved.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuOpensWithSavedCoinsAndFightersAndDGlobalLivesOn()
    {
        var screen = Play.From();
        Assert.StartsWith("== MainMenu ==", screen);
        // The coins are shown with a leading space; 10 comes from the default because no Monedas
        // pref is saved.
        Assert.Contains("btnMonedas: (button)\n  Text: \" 10\"", screen);
        Assert.DoesNotContain("CanvasDialog", screen);
        // Only the first two fighters start unlocked.
        Assert.Equal(new[] { true, true, false, false, false, false, false, false }, DGlobal.Instance.enemyUnlocked);

        var global = DGlobal.Instance;
        PlayerPrefs.SetInt("Monedas", 42);
        PlayerPrefs.SetInt("Enemy5", 1);
        // Prefs changed behind the menu's back show up only once the menu is loaded again. The
        // 1.2-second wait gives the back button's scene change time to happen.
        screen = Play.Then("click MainMenuLogic.GotoScene", "click LevelSelect.BacktButton", "wait 1.2");
        Assert.Contains("Text: \" 42\"", screen);
        Assert.True(DGlobal.Instance.enemyUnlocked[5]);
        // The same DGlobal, and only one, survives both scene changes.
        Assert.Same(global, DGlobal.Instance);
        Assert.Single(Object.FindSceneObjectsOfType(typeof(DGlobal)));
    }

    [Fact]
    public void EscapeShowsAndHidesTheExitDialogAndSalirQuits()
    {
        Assert.Contains("CanvasDialogExit", Play.From("key Escape"));
        Assert.DoesNotContain("CanvasDialogExit", Play.Then("key Escape"));
        Assert.Contains("the game quit", Play.Then("click MainMenuLogic.Salir"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PlayGoesToTheFighterSelect()
    {
        // GotoScene takes no argument, so passing one fails with the parameter-count message.
        Assert.StartsWith("cannot do \"click MainMenuLogic.GotoScene 3\"", Play.From("click MainMenuLogic.GotoScene 3"));
        Assert.StartsWith("== SelectFighter ==", Play.Then("click MainMenuLogic.GotoScene"));
    }

    [Fact]
    public void CoinButtonGoesToTheStoreWhoseBackReturnsToTheMenuAfterAVisitFromASelectScene()
    {
        // The store opened from the fighter select returns there; opening it afterwards from the
        // menu must return to the menu, not to the earlier opener.
        Play.From("click MainMenuLogic.GotoScene", "click LevelSelect.CoinButton", "wait 1.2", "click StoreScene.BacktButton", "wait 1.2",
            "click LevelSelect.BacktButton", "wait 1.2");
        Assert.StartsWith("== Store ==", Play.Then("click MainMenuLogic.CoinButton"));
        Assert.StartsWith("== MainMenu ==", Play.Then("click StoreScene.BacktButton", "wait 1.2"));
    }

    [Fact]
    public void GiftButtonAndRewardsDialogOnlyWhileAnAdIsReady()
    {
        var screen = Play.From();
        Assert.DoesNotContain("btnRegalo", screen);
        Assert.Contains("textoDebug: \"\"", screen);
        screen = Play.Then("ad finished");
        Assert.Contains("btnRegalo: (button)", screen);
        Assert.Contains("textoDebug: \"Gana 20 monedas gratis\"", screen);
        Assert.Contains("CanvasDialogAds", Play.Then("click MainMenuLogic.MostrarDialogoRecompensas"));
        Assert.DoesNotContain("CanvasDialogAds", Play.Then("click MainMenuLogic.OcultarDialogoRecompensas"));
        // Showing the default ad uses up the ready ad, so the gift button disappears.
        screen = Play.Then("click MainMenuLogic.ShowDefaultAd");
        Assert.Contains("ad default: Finished", screen);
        Assert.DoesNotContain("btnRegalo", screen);
    }

    [Fact]
    public void OnlyAnAdWatchedToTheEndAddsTwentyCoins()
    {
        var screen = Play.From("ad finished", "click MainMenuLogic.MostrarDialogoRecompensas", "click MainMenuLogic.ShowRewardedAd");
        Assert.Contains("Text: \" 30\"", screen);
        Assert.DoesNotContain("CanvasDialogAds", screen);
        Assert.Equal(30, Play.Coins);

        // A skipped ad, a failed one and a click with no ad ready all leave the coins at 30.
        Play.Then("ad skipped", "click MainMenuLogic.ShowRewardedAd", "ad failed", "click MainMenuLogic.ShowRewardedAd", "click MainMenuLogic.ShowRewardedAd");
        Assert.Equal(30, Play.Coins);
    }

    [Fact]
    public void StoreShowsTheCoinsAndBackReturnsToTheSceneThatOpenedIt()
    {
        Play.From();
        PlayerPrefs.SetInt("Monedas", 25);
        var screen = Play.Then("click MainMenuLogic.CoinButton");
        Assert.Contains("txtMonedas: \" 25\"", screen);
        Assert.StartsWith("== MainMenu ==", Play.Then("click StoreScene.BacktButton", "wait 1.2"));
    }
}
