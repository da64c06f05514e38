/*
 * Plays the game headless into the world and checks chunk streaming, structures, saving of the
 * height map, and structure placement. Enter goes through TestWorld.Enter and then Settle, which
 * runs a second of frames per round until three rounds in a row see the same chunk names,
 * structure count and player position with no thread-pool work pending, or until 100 rounds have
 * passed. Chunks and Structures return sorted name lists, so two runs can be compared as arrays.
 * Each test enters a new data folder, except the restart test, which enters the same folder twice.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Structures;
using UnityEngine;
using WorldGenerator;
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
        // quiet counts unchanged rounds in a row and drops to 0 on any change. For example,
        // snapshots A, A, A, A give 0, 1, 2, 3 and end the loop; the first round is compared with
        // null, so it never counts.
        string last = null;
        int quiet = 0;
        for (int i = 0; i < 100 && quiet < 3; i++)
        {
            host.Frames(60);
            // Only the number of structures enters the snapshot, not their names or positions.
            string now = string.Join(",", Chunks()) + Structures().Length + WorldSupervisor.instance.playerController.playerObject.transform.position;
            quiet = now == last && System.Threading.ThreadPool.PendingWorkItemCount == 0 ? quiet + 1 : 0;
            last = now;
            System.Threading.Thread.Sleep(100);
        }
    }

    private static string[] Chunks()
    {
        // Sorting makes the result independent of the order in which FindObjectsOfType returns the
        // chunks.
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
        // The ray starts 5 m above the player and reaches 50 m down onto the terrain layer only.
        // The player must stand within 0.1 m of the hit, and the ground must lie between 1 and
        // scaleY.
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

        // TestWorld.Enter clears the RNG instance, so this second start in the same process begins
        // from the same random state as the first.
        Enter(TestWorld.NewData());
        Assert.Equal(chunks, Chunks());
        Assert.Equal(structures, Structures());
    }

    [Fact]
    public void MovingThePlayerSpawnsAndDropsChunks()
    {
        GameHost host = Enter(TestWorld.NewData());
        string[] before = Chunks();
        // The chunk ahead was saved with a structure whose prefab is gone before one that is there.
        Transform player = WorldSupervisor.instance.playerController.playerObject.transform;
        // The index of the chunk 400 m east of the player, which is where the player is moved
        // next.
        ChunkIndex ahead = ChunkIndex.GetFromPosition(player.position + new Vector3(400, 0, 0), WorldSupervisor.instance.worldConfig.sizeOfChunk);
        // Saved before the move, so the chunk finds this data when it is created.
        new StructureDataKeeper().SaveStructuresForIndex(new List<StructureInstanceData>
        {
            new StructureInstanceData("Gone", new Vector2(4, 4), Vector3.zero, 0, PixelColorsProvider.PixelType.GRASSLAND, Vector3.one),
            new StructureInstanceData("Bush", new Vector2(8, 8), Vector3.zero, 0, PixelColorsProvider.PixelType.GRASSLAND, Vector3.one)
        }, ahead);
        player.position += new Vector3(400, 0, 0);
        Settle(host);
        string[] after = Chunks();

        // Moving must both create new chunks and remove some of the old ones.
        Assert.Contains(after, c => !before.Contains(c));
        Assert.Contains(before, c => !after.Contains(c));
        // The chunk object's name is "chunk_" followed by the index's text form, and the bush must
        // be parented to that chunk.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<BasicStructure>(), s => s.runtimeData.prefabID == "Bush" && s.transform.parent.name == "chunk_" + ahead);
    }

    [Fact]
    public void AHeightMapEditSurvivesARestart()
    {
        string data = TestWorld.NewData();
        GameHost host = Enter(data);
        SectorKeeper keeper = WorldSupervisor.instance.sectorKeeper;
        Color[] before = keeper.GetHeightMapTexture().GetPixels();
        // Raises a 4 by 4 region of chunk 0 to posY 12; the first pixel that differs is then
        // tracked through the restart.
        keeper.UseAffectedRegion(new ChunkIndex(0, 0, 0), new AffectedRegion(null, new Rect(0, 0, 4, 4)) { posY = 12f });
        Color[] edited = keeper.GetHeightMapTexture().GetPixels();
        // First throws if the edit changed no pixel, which fails the test at this line.
        int pixel = Enumerable.Range(0, before.Length).First(i => before[i] != edited[i]);
        // After the quit, the loop waits up to 100 times 50 ms, that is 5 s, for the saved PNG
        // under HeightMaps/Primordial to exist.
        host.Frames(400);
        host.Quit();
        string saved = Path.Combine(data, "HeightMaps", "Primordial", "heightMap.png");
        for (int i = 0; i < 100 && !File.Exists(saved); i++)
        {
            System.Threading.Thread.Sleep(50);
        }

        // Re-entering the same data folder must load the edited pixel, and the next assertion
        // confirms that the edit changed it.
        Enter(data);
        Assert.Equal(edited[pixel], WorldSupervisor.instance.sectorKeeper.GetHeightMapTexture().GetPixels()[pixel]);
        Assert.NotEqual(before[pixel], edited[pixel]);
    }

    [Fact]
    public void AStructureFollowsItsSlopeAndAGroupTurnsItsPartsWithIt()
    {
        GameHost host = Enter(TestWorld.NewData());
        WorldSupervisor world = WorldSupervisor.instance;

        // A bush stands along the normal of the sloped ground under it (the chunk's planes face down).
        BasicStructure bush = UnityEngine.Object.FindObjectsOfType<BasicStructure>().First(s => s.runtimeData.prefabID == "Bush" && s.runtimeData.yRot != 0);
        // The normal points down, tilted 30° about x; the bush's up must lie within 0.5° of the
        // opposite direction.
        Plane slope = new Plane(Quaternion.Euler(30, 0, 0) * Vector3.down, bush.transform.position);
        bush.Place(new ChunkIndex(0, 0, 0), bush.transform.position, false, slope, Vector3.one);
        Assert.InRange(Vector3.Angle(bush.transform.up, -slope.normal), 0f, 0.5f);

        // A group in the supervisor's list is found by its biome and size; turned by 90 degrees, its part 2 m
        // east of the centre stands 2 m south, turned as much, both as data to spawn and placed.
        StructureInfo sawmill = world.structureSupervisor.GetInfoByName("Sawmill");
        StructureGroup group = ScriptableObject.CreateInstance<StructureGroup>();
        group.allowedBioms = PixelColorsProvider.PixelType.GRASSLAND;
        group.structuresUsed = new List<StructureInfo> { sawmill };
        group.positionsFromCenter = new List<Vector2> { new Vector2(2, 0) };
        group.yRotations = new List<float> { 10 };
        group.scales = new List<Vector3> { Vector3.one };
        StructureSupervisor supervisor = new GameObject("groups").AddComponent<StructureSupervisor>();
        supervisor.listHolder = ScriptableObject.CreateInstance<BaseStructureList>();
        supervisor.listHolder.items.Add(group);
        supervisor.Init();
        // The group is the only item in the new supervisor's list, so it must be the exact
        // instance returned for its biome and size class.
        Assert.Same(group, supervisor.GetRandomGroup(PixelColorsProvider.PixelType.GRASSLAND, group.sizeClass));

        List<StructureInstanceData> spawn = new List<StructureInstanceData>();
        // Turning the offset (2, 0) by 90° about the centre (5, 5) gives (5, 3), and the rotation
        // 10 + 90 gives 100.
        group.AddDataToSpawn(spawn, new Vector2(5, 5), 1f, 90f);
        Assert.InRange(Vector2.Distance(new Vector2(5, 3), spawn[0].placePosition), 0f, 0.01f);
        Assert.Equal(100f, spawn[0].yRot, 3);

        ChunkIndex index = new ChunkIndex(0, 0, 0);
        // The owner "player" is what lets the placed part be found on its own below.
        group.Place(index, new Vector2(8, 8), Vector3.zero, 90f, PixelColorsProvider.PixelType.GRASSLAND, Vector3.one, true, "player", "Sawmill");
        host.Frames(5);
        Transform part = UnityEngine.Object.FindObjectsOfType<BasicStructure>().Single(s => s.runtimeData.owner == "player").transform;
        // The expected position is the real position of grid point (8, 8) plus 2 m toward negative
        // z.
        Vector3 expected = index.GridPositionToRealPosition(new Vector2(8, 8), world.worldConfig.sizeOfChunk, world.worldConfig.dataSize) + new Vector3(0, 0, -2);
        Assert.InRange(Vector2.Distance(new Vector2(expected.x, expected.z), new Vector2(part.position.x, part.position.z)), 0f, 0.05f);
        // DeltaAngle compares across the 0/360 wrap of eulerAngles.
        Assert.InRange(Mathf.DeltaAngle(part.eulerAngles.y, 100f), -0.5f, 0.5f);

        // A structure's preview stands at its place position across the ground.
        StructureInfo moved = ScriptableObject.CreateInstance<StructureInfo>();
        moved.prefab = sawmill.prefab;
        moved.placePosition = new Vector2(1, 2);
        Transform preview = moved.SpawnToParent(new GameObject("preview").transform, Vector3.zero)[0].transform;
        // The preview's local x and z must match the info's placePosition (1, 2).
        Assert.InRange(Vector2.Distance(new Vector2(1, 2), new Vector2(preview.localPosition.x, preview.localPosition.z)), 0f, 0.01f);
    }
}
