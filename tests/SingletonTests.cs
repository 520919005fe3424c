/*
 * Tests a singleton base through a subclass that reads its stored instance; each test restarts the
 * host first, then expects an existing scene instance to be found and renamed, a missing one to be
 * created and kept across a scene change, and duplicates to log an error and be replaced.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

public class SingletonTests
{
    // A script's subclass, as a script would write it.
    class Marcador : DSingleton<Marcador>
    {
        /// <summary>
        /// The tests rely on this read to find, create or replace the instance.
        /// </summary>
        public static Marcador Actual => (Marcador)mInstance;
    }

    [Fact]
    public void TheOneInTheSceneIsFoundAndRenamed()
    {
        Host.Start();
        var only = new GameObject("objeto", typeof(Marcador)).GetComponent<Marcador>();
        Assert.Same(only, Marcador.Actual);
        Assert.Equal("Marcador", only.gameObject.name);
    }

    [Fact]
    public void NoneMakesOneKeptAcrossScenes()
    {
        Host.Start();
        var made = Marcador.Actual;
        Assert.Equal("Marcador", made.gameObject.name);
        Host.Run("click MainMenuLogic.GotoScene");
        Assert.True(made);
        Assert.Same(made, Marcador.Actual);
    }

    [Fact]
    public void SeveralLogAnErrorAndAreReplacedByAFreshOne()
    {
        Host.Start();
        var first = new GameObject("a", typeof(Marcador)).GetComponent<Marcador>();
        var second = new GameObject("b", typeof(Marcador)).GetComponent<Marcador>();
        var fresh = Marcador.Actual;
        Assert.Contains("Error: You have more than one Marcador in the scene. You only need 1, it's a singleton!", Engine.Lines);
        // Destroyed Unity objects convert to false, so both duplicates must be gone.
        Assert.False(first || second);
        Assert.True(fresh);
        Assert.Equal("Marcador", fresh.gameObject.name);
    }
}
