using UnityEngine;
using Xunit;

// The tests share the stand-in's static state: one at a time, each from a clean engine (Host.Start).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays typed commands through the host, as a user would; returns the screen after the last.</summary>
static class Play
{
    public static string From(params string[] commands)
    {
        Host.Start();
        return Then(commands);
    }

    public static string Then(params string[] commands)
    {
        // The current screen is returned when no command is given. Reading it also clears the
        // logged lines.
        var screen = Host.Screen();
        foreach (var command in commands)
            screen = Host.Run(command);
        return screen;
    }

    /// <summary>From the main menu to the Boxeo scene just loaded, against that fighter on that stage.</summary>
    public static string Fight(int fighter = 1, int stage = 1) => From("click MainMenuLogic.GotoScene",
        "click LevelSelect.ClickEnemyButton " + fighter, "click LevelSelect.GameStartButton", "wait 1.2",
        "click StageSelect.ClickStageButton " + stage, "click StageSelect.iniciarJuego", "wait 1.2");

    /// <summary>
    /// 10 is also what the menu shows when nothing is saved.
    /// </summary>
    public static int Coins => PlayerPrefs.GetInt("Monedas", 10);
}
