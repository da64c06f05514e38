// The engine stand-in is static, as the engine is: tests run one at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the tests share: a fresh data folder, and a start of the game up to the world.</summary>
public static class TestWorld
{
    public static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
    }

    /// <summary>A new start on the data folder up to the title's play control, tapped, and the intro skipped; setup runs before the first
    /// frame. The random generators are kept per seed for the whole process, as in the game: a new start is a new
    /// process.</summary>
    public static GameHost Enter(string data, Action<GameHost> setup = null)
    {
        typeof(RNG).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameHost host = new GameHost(data, false, TextWriter.Null);
        setup?.Invoke(host);
        host.Frames(1000);
        host.Tap("playButton");
        host.Tap("introSkip");
        return host;
    }

    private static readonly FieldInfo meshPending = typeof(Chunk).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>Chunk meshes are built on the thread pool: runs a second of frames at least `least` times, and on
    /// while a chunk still holds the data of a mesh not yet built, at most `most` times.</summary>
    public static void WaitForMeshes(GameHost host, int least, int most)
    {
        int waited = 0;
        WaitUntil(host, () => waited++ >= least && !UnityEngine.Object.FindObjectsOfType<Chunk>().Any(c => meshPending.GetValue(c) != null), most);
    }

    /// <summary>Runs a second of frames at a time until done, at most `most` times.</summary>
    public static void WaitUntil(GameHost host, Func<bool> done, int most)
    {
        for (int i = 0; i < most && !done(); i++)
        {
            host.Frames(60);
            System.Threading.Thread.Sleep(100);
        }
    }

    /// <summary>Puts the player at the offset from the target (1 m up, to fall onto the ground for `fall` frames)
    /// and turns the view to the point `height` above it, then runs `settle` frames.</summary>
    public static void AimAt(GameHost host, Transform target, Vector3 offset, float height, int fall, int settle)
    {
        PlayerController player = WorldSupervisor.instance.playerController;
        player.playerObject.transform.position = target.position + offset + Vector3.up;
        host.Frames(fall);
        Vector3 look = target.position + Vector3.up * height - CameraCache.mainCamera.transform.position;
        MouseLookController mouseLook = player.GetComponent<MouseLookController>();
        mouseLook.x = Mathf.Atan2(look.x, look.z) * Mathf.Rad2Deg;
        mouseLook.y = -Mathf.Atan2(look.y, new Vector2(look.x, look.z).magnitude) * Mathf.Rad2Deg;
        host.Frames(settle);
    }
}
