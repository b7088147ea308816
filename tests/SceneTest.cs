using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the start program does, on fresh stored progress.</summary>
public abstract class SceneTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        UnityEngine.Random.InitState(1);
        Game.Start();
    }

    public void Dispose()
    {
        Physics.IgnoreLayerCollision(GameScene.BallLayer, GameScene.CylinderLayer, false);
        File.Delete(prefs);
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Game.Run(command);
    }

    /// <summary>What the game prints while the commands run.</summary>
    protected static string Printed(params string[] commands)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    protected static GameObject Ball => GameObject.Find("Sphere");
    protected static Vector3 At => Ball.transform.position;
    protected static Rigidbody Body => Ball.GetComponent<Rigidbody>();
    protected static ScoreController Score => Find<ScoreController>("ScoreMaster");
    protected static PlayerSpawner Master => Find<PlayerSpawner>("GameMaster");
    protected static PlaneSpawner Spawner => Find<PlaneSpawner>("PlaneSpawner");
    protected static List<string> Sounds => Find<AudioSource>("SoundController").oneShots;
    protected static string Achievements => Score.playerProgress.myUnlockedAchievements;

    /// <summary>Starts a round on a track with nothing on it, the ball rolling straight.</summary>
    protected static void StartOnClearTrack()
    {
        foreach (var tag in new[] { "cylinder", "powerupbox", "powerballoon", "jumpplatform" })
            foreach (var item in GameObject.FindGameObjectsWithTag(tag)) item.SetActive(false);
        Run("click GameMaster StartGame");
        Body.velocity = new Vector3(Body.velocity.x, 0, 0);
    }

    /// <summary>Cylinders no longer stop the ball, for a long run.</summary>
    protected static void PassThroughCylinders() =>
        Physics.IgnoreLayerCollision(GameScene.BallLayer, GameScene.CylinderLayer);

    /// <summary>A copy of a prefab at a distance ahead of the ball.</summary>
    protected static GameObject Ahead(GameObject prefab, float distance, float y, float z) =>
        UnityEngine.Object.Instantiate(prefab, new Vector3(At.x - distance, y, z), Quaternion.identity);

    /// <summary>A pooled cylinder set ahead of the ball, as the spawner sets one.</summary>
    protected static GameObject CylinderAhead(float distance, float z)
    {
        var cylinder = Spawner.cylinderList.Find(c => !c.activeInHierarchy);
        cylinder.SetActive(true);
        cylinder.transform.position = new Vector3(At.x - distance, .5f, z);
        return cylinder;
    }
}
