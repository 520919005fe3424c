/*
 * Plays whole fights through the host, starting from the main menu, against fighter 1 on stage 1
 * unless a test picks others. The tests check the screen text, the sound and animation lines it
 * logs, and the lives, coins and timer read straight from the scripts' instances. A round opens
 * with about four seconds of intro before any fighting, so most tests wait 4 first. Each test
 * starts over through Play, which calls Host.Start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    /// <summary>
    /// Fighter 1 starts with 60 life and each punch below takes 10, so six A presses end the round.
    /// </summary>
    static readonly string[] KnockOut = Enumerable.Repeat("key A", 6).ToArray();

    [Fact]
    public void RoundStartsWithItsSignThenTheFightScreenAndTheTimerRunsOnlyWhileFighting()
    {
        var screen = Play.Fight();
        Assert.Contains("textoRound: \"Round 1\"", screen);
        Assert.Contains("sound efxSource: sfxRound1", screen);
        Assert.DoesNotContain("CanvasGameUI", screen);
        screen = Play.Then("wait 2");
        Assert.Contains("ImageFight: [fight]", screen);
        Assert.DoesNotContain("textoRound", screen);
        Assert.Contains("sound efxSource: sfxFight", screen);
        Assert.Contains("sound musicSource: musicaPelea", Play.Then("wait 1"));

        // By four seconds the fight UI is up, with both bars a full 300 wide and the timer at 100;
        // two seconds later it reads 98, so it counts down in whole seconds.
        screen = Play.Then("wait 1");
        foreach (var shown in new[] { "StageBackgroundImage: [Coral]", "EnemyHead: [Toro_cara]", "HandPunchR: [Toro_golpeDer]", "TimerText: \"100\"",
            "textoNombreEnemigo: \"Toro\"", "EnemyPictureImage: [enemyPicture]", "textoNombrePlayer: \"Jugador\"", "PlayerPictureImage: [playerPicture]",
            "LifeBarEnemyImage: [barraVida] width 300", "LifeBarPlayerImage: [barraVida] width 300" })
            Assert.Contains(shown, screen);
        Assert.Contains("TimerText: \"98\"", Play.Then("wait 2"));
    }

    [Fact]
    public void PlayerPunchesTakeTheirDamageFromAnEnemyThatIsNotBlocking()
    {
        Play.Fight();
        var screen = Play.Then("wait 4", "key A");
        Assert.Contains("anim Player: PlayerPunchL\nsound efxSource: sfxWoosh\nsound efxSource: sfxPunch\nanim Enemy: EnemyHitR", screen);
        // The enemy bar's width is 300 times its life over its maximum: 300 × 50 / 60 = 250 after
        // one punch of 10.
        Assert.Contains("LifeBarEnemyImage: [barraVida] width 250", screen);
        Assert.Contains("anim Enemy: EnemyHitL", Play.Then("key F"));
        Assert.Contains("anim Enemy: EnemyHitLow2", Play.Then("key S"));
        Assert.Contains("anim Enemy: EnemyHitLow1", Play.Then("key D"));
        Assert.Contains("anim Player: PlayerPunchLowR", Play.Then("click DGameLogic.punchLowR"));
        // Five punches from 60 leave 10.
        Assert.Equal(10f, DEnemy.instance.EnemyLife);

        // Starting the enemy's left block by hand makes the next A miss: the fail sound plays and
        // its life stays at 10.
        DEnemy.instance.startEnemyBlockL();
        screen = Play.Then("key A");
        Assert.Contains("sound efxSource: sfxPunchFail", screen);
        Assert.Equal(10f, DEnemy.instance.EnemyLife);
    }

    [Fact]
    public void HoldingSpaceStopsThePlayersPunchesAndTheEnemysDamage()
    {
        Play.Fight();
        Assert.Contains("anim Player: PlayerBlocking = True", Play.Then("wait 4", "hold Space"));
        // While Space is held, the A punch fails and five seconds of the enemy's attacks leave the
        // player at full life.
        var screen = Play.Then("key A", "wait 5");
        Assert.Contains("sound efxSource: sfxPunchFail", screen);
        Assert.Equal((60f, 100f), (DEnemy.instance.EnemyLife, DFighter.instance.PlayerLife));
        Assert.Contains("anim Player: PlayerBlocking = False", Play.Then("release Space"));
        Play.Then("key A");
        Assert.Equal(50f, DEnemy.instance.EnemyLife);
    }

    [Fact]
    public void EnemyPunchesByItsCombinationAndBlocksNowAndThen()
    {
        Play.Fight();
        var screen = Play.Then("wait 4", "wait 3");
        Assert.Contains("anim Enemy: PunchL\nsound efxSource: sfxWoosh\nsound efxSource: sfxPunch\nanim Enemy: PunchR", screen);
        var life = DFighter.instance.PlayerLife;
        // Enemy hits land in steps of 10, and the player's bar is three times its life because a
        // full 100 fills 300.
        Assert.True(life < 100 && life % 10 == 0);
        Assert.Contains("LifeBarPlayerImage: [barraVida] width " + 3 * life, screen);
        Play.Then("key O");
        // The key takes two frames, and the assertion allows one or two more enemy hits of 10 in
        // that time.
        Assert.InRange(life - DFighter.instance.PlayerLife, 10, 20);
        Assert.Contains("anim Enemy: EnemyBlocking = True", Play.Then("hold Space", "wait 15"));
    }

    [Fact]
    public void AKnockOutPaysFivePlusTheFighterAndStagePrizesOnceAndThreeRoundsLeadBackToTheFighterSelect()
    {
        Play.Fight();
        Play.Then("wait 4");
        var screen = Play.Then(KnockOut);
        Assert.Contains("CanvasGameWin: \"Has ganado!\"\n  TextoPuntosGanados: \"has ganado 8 monedas\"", screen);
        // The 10 starting coins plus the 8 won make 18. The later key presses and the 101-second
        // wait change neither the win screen nor the coins, so the prize is paid only once.
        Assert.Equal(18, Play.Coins);
        Assert.Contains("CanvasGameWin", Play.Then("key A", "key Escape", "key Escape", "wait 101"));
        Assert.Equal(18, Play.Coins);

        for (var round = 2; round <= 3; round++)
        {
            Assert.Contains("textoRound: \"Round " + round + "\"", Play.Then("click DGameLogic.closeGameWin"));
            Play.Then("wait 4");
            Assert.Contains("has ganado 8 monedas", Play.Then(KnockOut));
        }
        Assert.StartsWith("== SelectFighter ==", Play.Then("click DGameLogic.closeGameWin"));
        // 18 plus 8 for each of rounds 2 and 3 gives 34.
        Assert.Equal(34, Play.Coins);
    }

    [Fact]
    public void TimeUpDecidesTheRoundByLife()
    {
        Play.Fight();
        // 104.1 seconds cover the four-second intro and the 100-second timer, with a little to
        // spare. Blocking keeps both lives full, and the player's 100 beats fighter 1's 60 but not
        // fighter 2's 110, which SelectTests shows.
        Assert.Contains("has ganado 8 monedas", Play.Then("hold Space", "wait 104.1"));
        Play.Fight(2);
        var screen = Play.Then("hold Space", "wait 104.1");
        Assert.Contains("CanvasDialogGameOver", screen);
        Assert.DoesNotContain("CanvasGameWin", screen);
    }

    [Fact]
    public void LosingShowsGameOverAndContinueGoesOnToTheNextRoundsThenTheFighterSelect()
    {
        Play.Fight();
        var screen = Play.Then("wait 30");
        Assert.Contains("CanvasDialogGameOver: \"Has perdido\"\n  ButtonContinueGameOver: (button)", screen);
        // With no ad ready, the continue button is shown in place of the ad offer.
        Assert.DoesNotContain("ObjShowGameOverAds", screen);
        Assert.Contains("textoRound: \"Round 2\"", Play.Then("click DGameLogic.closeGameOver"));
        Play.Then("wait 30", "click DGameLogic.closeGameOver", "wait 30");
        Assert.StartsWith("== SelectFighter ==", Play.Then("click DGameLogic.closeGameOver"));
    }

    [Fact]
    public void AnAdWatchedToTheEndReplaysTheRoundAndASkippedOneGoesOn()
    {
        Play.Fight();
        // One punch leaves the enemy at 50 before the round is lost.
        var screen = Play.Then("ad finished", "wait 4", "key A", "wait 30");
        Assert.Contains("CanvasDialogGameOver: \"Has perdido\"\n  ObjShowGameOverAds", screen);
        Assert.DoesNotContain("ButtonContinueGameOver", screen);
        Assert.Contains("textoRound: \"Round 1\"", Play.Then("click DGameLogic.ShowRewardedAd"));
        // The finished ad replays round 1 with the player back at 100, while the enemy keeps its
        // 50.
        Assert.Equal((50f, 100f), (DEnemy.instance.EnemyLife, DFighter.instance.PlayerLife));

        // A skipped ad gives no replay, so the next round follows.
        Play.Then("ad skipped", "wait 30");
        Assert.Contains("textoRound: \"Round 2\"", Play.Then("click DGameLogic.ShowRewardedAd"));
    }

    [Fact]
    public void EscapePausesTheFightAndItsTimer()
    {
        Play.Fight();
        // Escape and A in the round's intro do nothing
        var screen = Play.Then("key Escape", "key A", "wait 5", "key Escape");
        Assert.Contains("CanvasPause: \"Pausa\"", screen);
        Assert.DoesNotContain("CanvasGameUI", screen);
        // Five seconds in, one second of fighting has passed. While paused, neither the timer nor
        // the A press nor the enemy changes anything.
        var seconds = DGameLogic.instance.seconds;
        var life = DFighter.instance.PlayerLife;
        Play.Then("key A", "wait 3");
        Assert.Equal(seconds, DGameLogic.instance.seconds);
        Assert.Equal((60f, life), (DEnemy.instance.EnemyLife, DFighter.instance.PlayerLife));
        screen = Play.Then("key Escape");
        Assert.DoesNotContain("CanvasPause", screen);
        Assert.Contains("CanvasGameUI", screen);
        // Once resumed, the timer goes on falling from where it stopped.
        Assert.True(DGameLogic.instance.seconds < seconds);
    }

    [Fact]
    public void RestartsGiveFullLivesAndSalirJuegoLeavesForTheFighterSelect()
    {
        Play.Fight();
        Play.Then("wait 4");
        Play.Then(KnockOut);
        // After round 1 is won, some fighting in round 2 lowers both lives before the restart.
        Play.Then("click DGameLogic.closeGameWin", "wait 4", "key A", "wait 3");
        var screen = Play.Then("click DGameLogic.RestartRoundActual");
        Assert.Contains("textoRound: \"Round 2\"", screen);
        Assert.Equal((60f, 100f), (DEnemy.instance.EnemyLife, DFighter.instance.PlayerLife));
        Play.Then("wait 4", "key A", "wait 3");
        // RestartAllRound goes back to round 1 and refills both lives, while RestartRoundActual
        // above kept round 2.
        Assert.Contains("textoRound: \"Round 1\"", Play.Then("click DGameLogic.RestartAllRound"));
        Assert.Equal((60f, 100f), (DEnemy.instance.EnemyLife, DFighter.instance.PlayerLife));
        Assert.StartsWith("== SelectFighter ==", Play.Then("click DGameLogic.SalirJuego"));
    }
}
