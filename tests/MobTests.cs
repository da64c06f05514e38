using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Common.BehaviourTrees;
using Host;
using Mobs;
using UnityEngine;
using WorldGenerator;
using Xunit;

/// <summary>Enters the world once for all mob tests.</summary>
public class MobWorld
{
    public readonly GameHost host;

    public MobWorld()
    {
        host = TestWorld.Enter(TestWorld.NewData());
        TestWorld.WaitUntil(host, () => UnityEngine.Object.FindObjectsOfType<Mob>().Length >= 10, 30);
    }
}

public class MobTests : IClassFixture<MobWorld>
{
    private readonly MobWorld world;

    public MobTests(MobWorld world)
    {
        this.world = world;
    }

    /// <summary>A node that reports the given results in turn, then keeps the last one.</summary>
    private class Scripted : Node
    {
        private readonly Queue<Status> results;
        public int ticks;

        public Scripted(params Status[] results)
        {
            this.results = new Queue<Status>(results);
        }

        public override void Update()
        {
            ticks++;
            status = results.Count > 1 ? results.Dequeue() : results.Peek();
        }
    }

    [Fact]
    public void BehaviourTreeRules()
    {
        // A sequence resumes at the child that failed, and starts over after all succeeded.
        Scripted a = new Scripted(Status.SUCCESS), b = new Scripted(Status.FAILURE, Status.SUCCESS), c = new Scripted(Status.SUCCESS);
        SequenceNode sequence = new SequenceNode();
        sequence.Add(a);
        sequence.Add(b);
        sequence.Add(c);
        sequence.Update();
        Assert.Equal(Status.FAILURE, sequence.status);
        Assert.Equal((1, 1, 0), (a.ticks, b.ticks, c.ticks));
        sequence.Update();
        Assert.Equal(Status.SUCCESS, sequence.status);
        Assert.Equal((1, 2, 1), (a.ticks, b.ticks, c.ticks));
        sequence.Update();
        Assert.Equal((2, 3, 2), (a.ticks, b.ticks, c.ticks));

        // Loop and parallel tick every child on every tick, a failing one included.
        foreach (CompositeNode composite in new CompositeNode[] { new LoopNode(), new ParallelNode() })
        {
            Scripted failing = new Scripted(Status.FAILURE), succeeding = new Scripted(Status.SUCCESS);
            composite.Add(failing);
            composite.Add(succeeding);
            composite.Update();
            composite.Update();
            Assert.Equal((2, 2), (failing.ticks, succeeding.ticks));
        }

        // The wait fails while it waits, succeeds once its time has passed, and the next tick waits again.
        Node wait = (Node)Activator.CreateInstance(typeof(GoToDestinationNode).Assembly.GetType("WaitNode"), new object[] { null, 0.5f });
        wait.Update();
        Assert.Equal(Status.FAILURE, wait.status);
        world.host.Frames(20);
        wait.Update();
        Assert.Equal(Status.FAILURE, wait.status);
        world.host.Frames(20);
        wait.Update();
        Assert.Equal(Status.SUCCESS, wait.status);
        wait.Update();
        Assert.Equal(Status.FAILURE, wait.status);
    }

    [Fact]
    public void AChunkSpawnsMobsByBiomeWithinTheLimitsInHerdsAndKeepsThemAcrossARestart()
    {
        MobsSupervisor supervisor = WorldSupervisor.instance.mobSupervisor;
        MobInfo deer = supervisor.GetInfoByName("Deer"), goat = supervisor.GetInfoByName("Goat");
        deer.groupingProbability = 1f;
        // Grassland (deer) on the first half of the chunk, beach (goats) on the other.
        Color[,] biomes = new Color[16, 16];
        for (int x = 0; x < 16; x++)
        {
            for (int y = 0; y < 16; y++)
            {
                biomes[x, y] = PixelColorsProvider.GetColor(x < 8 ? PixelColorsProvider.PixelType.GRASSLAND : PixelColorsProvider.PixelType.BEACH);
            }
        }
        Func<ChunkIndex, int, List<MobInstanceData>> spawn = (index, seed) =>
        {
            RandomMobData provider = new RandomMobData { randMin = 60, randMax = 61 };
            provider.Init(new MobDataKeeper(), supervisor);
            UnityEngine.Random.InitState(seed);
            return provider.GetOrCreateMobsForData(index, biomes, 16);
        };
        Func<List<MobInstanceData>, string> describe = list => string.Join(";", list.Select(m => m.prefabID + m.biom + m.placePosition));

        List<MobInstanceData> mobs = spawn(new ChunkIndex(50, 0, 50), 7);
        Assert.Equal(describe(mobs), describe(spawn(new ChunkIndex(51, 0, 50), 7)));
        List<MobInstanceData> deers = mobs.Where(m => m.prefabID == "Deer").ToList();
        // A name is skipped once its count is above its limit.
        Assert.Equal(deer.limitPerChunk + 1, deers.Count);
        Assert.Equal(goat.limitPerChunk + 1, mobs.Count(m => m.prefabID == "Goat"));
        Assert.All(mobs, m => Assert.Equal(m.prefabID == "Deer" ? PixelColorsProvider.PixelType.GRASSLAND : PixelColorsProvider.PixelType.BEACH, m.biom));
        Assert.All(deers, m => Assert.Contains(deers, o => o != m && Vector2.Distance(o.placePosition, m.placePosition) < 1f));

        // A new start (a new keeper on the same data folder) gets the saved mobs back, not a new random set;
        // a chunk kept without mobs stays without.
        Assert.Equal(describe(mobs), describe(spawn(new ChunkIndex(50, 0, 50), 8)));
        new MobDataKeeper().SaveMobsForIndex(new List<MobInstanceData>(), new ChunkIndex(52, 0, 50));
        Assert.Empty(spawn(new ChunkIndex(52, 0, 50), 8));
    }

    /// <summary>A visible mob of a chunk near the player, put on the ground at the offset from its chunk's centre,
    /// or from the player, running its own tree.</summary>
    private static Mob PlaceMob(Vector3 offset, bool fromPlayer)
    {
        Mob mob = UnityEngine.Object.FindObjectsOfType<Mob>().First(m => m.transform.parent.GetComponent<MeshCollider>()?.enabled == true);
        Vector3 from = fromPlayer ? WorldSupervisor.instance.GetPlayerPosition() : mob.transform.parent.position;
        Assert.True(Physics.Raycast(from + offset + Vector3.up * 200, Vector3.down, out RaycastHit ground, 400, LayerConst.GetTerrainLayerMask()));
        mob.Place(ground.point, false);
        return mob;
    }

    private static float Flat(Vector3 a, Vector3 b)
    {
        return Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));
    }

    [Fact]
    public void AWanderingMobTurnsAwayFromAnObstacleWalksToItsTargetAndAFollowingOneComesToThePlayer()
    {
        Mob mob = PlaceMob(new Vector3(4, 0, 4), false);
        ParallelNode top = new ParallelNode();
        new MovementWander { wanderWaitFrom = 0.5f, wanderWaitTo = 1f, wanderDistanceFrom = 3f, wanderDistanceTo = 6f }.ConstructLogic(mob, top);
        typeof(Mob).GetField("behaviour", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mob, top);

        // A solid box that is not terrain, in front of the mob: it turns left until the box is out of its way.
        GameObject box = new GameObject("obstacle");
        box.AddComponent<BoxCollider>().size = Vector3.one * 0.8f;
        box.transform.position = mob.transform.position + mob.transform.forward * 1.3f + Vector3.up * 0.6f;
        Vector3 forward = mob.transform.forward;
        world.host.Frames(3);
        Assert.Same(box.GetComponent<BoxCollider>(), mob.forwardObstacleIndicator.activeCollider);
        world.host.Frames(30);
        Assert.True(Vector3.Angle(forward, mob.transform.forward) > 20f);
        UnityEngine.Object.Destroy(box);

        MobNavigator navigator = mob.navigator;
        for (int i = 0; i < 120 && !navigator.moving; i++)
        {
            world.host.Frames(1);
        }
        Assert.True(navigator.moving);
        for (int i = 0; i < 600 && navigator.moving; i++)
        {
            world.host.Frames(1);
        }
        Vector3 target = (Vector3)typeof(MobNavigator).GetField("destination", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(navigator);
        Assert.InRange(Flat(mob.transform.position, target), 0f, navigator.stoppingDistance + 0.1f);
        Assert.True(Physics.Raycast(mob.transform.position + Vector3.up, Vector3.down, out RaycastHit ground, 2f, LayerConst.GetTerrainLayerMask()));

        // The chunk going keeps where its mobs stood; they are put back there when it is built again.
        Chunk chunk = mob.transform.parent.GetComponent<Chunk>();
        Vector3 stood = mob.transform.position;
        Common.Managers.Manager.Get<SaveTransformManager>().ChunkDespawned(chunk);
        mob.Place(stood + Vector3.right, false);
        Common.Managers.Manager.Get<SaveTransformManager>().ChunkSpawned(chunk);
        Assert.Equal(stood, mob.transform.position);
        chunk.GetPositionsFromGrid(17, mob.runtimeData.placePosition, out Vector2 cell, out Vector3 spot);
        Assert.InRange(Flat(spot, stood), 0f, 0.01f);

        // Far from the player, a following mob comes close.
        mob = PlaceMob(new Vector3(-16, 0, 12), true);
        mob.SwitchFollow();
        world.host.Frames(900);
        Assert.InRange(Flat(mob.transform.position, WorldSupervisor.instance.GetPlayerPosition()), 0f, 10f);
    }

    [Fact]
    public void ANullEntryOfTheMobListIsSkippedAndTheMobsAfterItAreOfferedAsStructures()
    {
        MobInfo kid = ScriptableObject.CreateInstance<MobInfo>();
        kid.mobName = "Kid";
        kid.prefab = WorldSupervisor.instance.mobSupervisor.GetInfoByName("Goat").prefab;
        MobsSupervisor supervisor = new GameObject("mobs").AddComponent<MobsSupervisor>();
        supervisor.mobList = ScriptableObject.CreateInstance<MobInfoList>();
        supervisor.mobList.possibleMobs = new List<MobInfo> { null, kid };
        supervisor.Init();
        Assert.NotNull(WorldSupervisor.instance.structureSupervisor.GetInfoByName("Kid"));
    }
}
