using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game once, as the start does: the Login scene on the stand-in engine.
/// </summary>
public class GameFixture
{
    public GameFixture()
    {
        Boot();
    }

    public static void Boot()
    {
        StandInPlayer.Reset();
        // A new process starts with no scene to return to; the game's statics outlive a boot here.
        MainMenuController.LastSceneQueue.Clear();
        RID111Request.DebugStep = CrossStep.NORMAL;
        var persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        GamePlayer.Start(persistent);
    }

    /// <summary>
    /// Runs frames until the condition holds or the game time runs out.
    /// </summary>
    public static bool RunUntil(Func<bool> condition, float seconds = 30f)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (condition())
            {
                return true;
            }
            StandInPlayer.Run(0.1f);
        }
        return condition();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
