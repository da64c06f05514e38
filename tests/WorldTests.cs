using System.IO;
using System.Linq;
using Host;
using Structures;
using UnityEngine;
using Xunit;

public class WorldTests
{
    private static GameHost Enter(string data)
    {
        GameHost host = TestWorld.Enter(data);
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
        Enter(TestWorld.NewData());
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
        Enter(TestWorld.NewData());
        string[] chunks = Chunks();
        string[] structures = Structures();

        Enter(TestWorld.NewData());
        Assert.Equal(chunks, Chunks());
        Assert.Equal(structures, Structures());
    }

    [Fact]
    public void MovingThePlayerSpawnsAndDropsChunks()
    {
        GameHost host = Enter(TestWorld.NewData());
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
        string data = TestWorld.NewData();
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
