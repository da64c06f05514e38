using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using Structures;
using UnityEngine;
using Xunit;

public class WorldTests
{
    private static GameHost Enter(string data)
    {
        // The random generators are kept per seed for the whole process, as in the game: a new start is a new process.
        typeof(RNG).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameHost host = new GameHost(data, false, TextWriter.Null);
        host.Frames(1000);
        host.Tap("playButton");
        Settle(host);
        return host;
    }

    /// <summary>Chunk meshes are built on the thread pool: runs frames until the world stops changing and the
    /// player has come down on the ground.</summary>
    private static void Settle(GameHost host)
    {
        string last = null;
        int quiet = 0;
        for (int i = 0; i < 100 && quiet < 3; i++)
        {
            host.Frames(60);
            string now = string.Join(",", Chunks()) + Structures().Length + WorldSupervisor.instance.playerController.playerObject.transform.position;
            quiet = now == last && System.Threading.ThreadPool.PendingWorkItemCount == 0 ? quiet + 1 : 0;
            last = now;
            System.Threading.Thread.Sleep(100);
        }
    }

    private static string NewData()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
    }

    private static string[] Chunks()
    {
        return UnityEngine.Object.FindObjectsOfType<Chunk>().Select(c => c.name).OrderBy(n => n).ToArray();
    }

    private static string[] Structures()
    {
        // Where on the ground a structure stands depends on the level of detail its chunk had then: compare x and z.
        return UnityEngine.Object.FindObjectsOfType<BasicStructure>()
            .Select(s => s.name + " " + s.transform.position.x + " " + s.transform.position.z).OrderBy(s => s).ToArray();
    }

    [Fact]
    public void EnteringTheWorldCreatesTheChunksAroundTheStartFromTheSectorHeights()
    {
        Enter(NewData());
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());

        WorldSupervisor world = WorldSupervisor.instance;
        Transform player = world.playerController.playerObject.transform;
        Assert.Contains("chunk_0_0_0", Chunks());
        Assert.True(Chunks().Length > 20);
        Assert.NotEmpty(Structures());
        Assert.True(Physics.Raycast(player.position + Vector3.up * 5, Vector3.down, out RaycastHit hit, 50f, LayerConst.GetTerrainLayerMask()));
        Assert.InRange(player.position.y - hit.point.y, -0.1f, 0.1f);
        Assert.InRange(hit.point.y, 1f, world.worldConfig.scaleY);
    }

    [Fact]
    public void TheSameSeedGivesTheSameChunksAndStructures()
    {
        Enter(NewData());
        string[] chunks = Chunks();
        string[] structures = Structures();

        Enter(NewData());
        Assert.Equal(chunks, Chunks());
        Assert.Equal(structures, Structures());
    }

    [Fact]
    public void MovingThePlayerSpawnsAndDropsChunks()
    {
        GameHost host = Enter(NewData());
        string[] before = Chunks();
        WorldSupervisor.instance.playerController.playerObject.transform.position += new Vector3(400, 0, 0);
        Settle(host);
        string[] after = Chunks();

        Assert.Contains(after, c => !before.Contains(c));
        Assert.Contains(before, c => !after.Contains(c));
    }

    [Fact]
    public void AHeightMapEditSurvivesARestart()
    {
        string data = NewData();
        GameHost host = Enter(data);
        SectorKeeper keeper = WorldSupervisor.instance.sectorKeeper;
        Color[] before = keeper.GetHeightMapTexture().GetPixels();
        keeper.UseAffectedRegion(new ChunkIndex(0, 0, 0), new AffectedRegion(null, new Rect(0, 0, 4, 4)) { posY = 12f });
        Color[] edited = keeper.GetHeightMapTexture().GetPixels();
        int pixel = Enumerable.Range(0, before.Length).First(i => before[i] != edited[i]);
        host.Frames(400);
        host.Quit();
        string saved = Path.Combine(data, "HeightMaps", "Primordial", "heightMap.png");
        for (int i = 0; i < 100 && !File.Exists(saved); i++)
        {
            System.Threading.Thread.Sleep(50);
        }

        Enter(data);
        Assert.Equal(edited[pixel], WorldSupervisor.instance.sectorKeeper.GetHeightMapTexture().GetPixels()[pixel]);
        Assert.NotEqual(before[pixel], edited[pixel]);
    }
}
