/*
 * Plays the item loop in a loaded world: gathering wood into the bag with the collectable used up
 * across a restart, a district's gather goal paying once, placing a catalog structure, picking it
 * up and using its door, and raising terrain with key T. Enter waits for chunk meshes before any
 * test looks for objects, and Nearest picks the closest collectable of an item. The inEditor flag
 * reaches Application.isEditor through the callback passed to TestWorld.Enter, which opens the
 * catalog's editor category.
 */
using System.Linq;
using Common.Managers;
using Equipment;
using Host;
using UnityEngine;
using Xunit;

public class ItemTests
{
    internal static GameHost Enter(string data, bool inEditor = false)
    {
        // The lambda ignores its argument and only sets Application.isEditor for this run.
        GameHost host = TestWorld.Enter(data, started => Application.isEditor = inEditor);
        TestWorld.WaitForMeshes(host, 5, 40);
        return host;
    }

    private static PlayerItems Bag()
    {
        return Manager.Get<ItemManager>().playerItems;
    }

    /// <summary>The nearest resource of the item to the player.</summary>
    private static CollectableInteractable Nearest(string item)
    {
        Vector3 player = WorldSupervisor.instance.playerController.playerObject.transform.position;
        // Squared distance gives the same order as distance without a square root; First throws if
        // no collectable of the item is present.
        return UnityEngine.Object.FindObjectsOfType<CollectableInteractable>().Where(c => c.collectable.itemName == item)
            .OrderBy(c => (c.transform.position - player).sqrMagnitude).First();
    }

    [Fact]
    public void GatheringAddsTheItemUsesUpTheCollectableAndBothSurviveARestart()
    {
        string data = TestWorld.NewData();
        GameHost host = Enter(data);
        CollectableInteractable tree = Nearest("Wood");
        string id = tree.GetId();
        // The aim must land on the tree: the next asserts expect it as the raycaster's visible
        // object and an Interact button on screen.
        TestWorld.AimAt(host, tree.transform, new Vector3(0, 0, -2.5f), 1.5f, 30, 10);
        Assert.Same(tree, WorldSupervisor.instance.playerController.playerRaycaster.currentVisibleObject);
        Assert.Contains("Interact", host.Screen());

        // The player's tools hold an axe and no pickaxe: stone is refused.
        Assert.True(tree.CanInteract());
        Assert.False(Nearest("Stone").CanInteract());

        host.Tap("Interact");
        // Sixty frames in, the wood has not arrived and the blende cover is up; it comes within
        // ninety more, so the gather time lies between 60 and 150 frames.
        host.Frames(60);
        // Held for the gather time, the buttons covered.
        Assert.Equal(0, Bag().ItemCount("Wood"));
        Assert.NotNull(GameHost.Find("blende", true));
        host.Frames(90);

        Assert.Equal(1, Bag().ItemCount("Wood"));
        // Gathering starts the keeper's time for the tree's id, turns its collider off and clears
        // the raycaster's visible object.
        Assert.True(Manager.Get<ItemManager>().collectableKeeper.GetTimeLeft(id) > 0);
        Assert.False(tree.GetComponent<Collider>().enabled);
        Assert.Null(WorldSupervisor.instance.playerController.playerRaycaster.currentVisibleObject);
        host.Quit();

        // Entering again on the same data folder must bring back both the wood and the keeper's
        // time left.
        Enter(data);
        Assert.Equal(1, Bag().ItemCount("Wood"));
        Assert.True(Manager.Get<ItemManager>().collectableKeeper.GetTimeLeft(id) > 0);
    }

    [Fact]
    public void ADistrictsGatherGoalCountsGatheredItemsAndPaysOnceOnClaim()
    {
        Enter(TestWorld.NewData());
        CollectableInteractable tree = Nearest("Wood");
        // The tree's district decides which gather goal counts it.
        int district = WorldSupervisor.instance.sectorKeeper.GetResourceDistrict(tree.GetId());
        PlayerGoals.GatherGoals goals = Manager.Get<ItemManager>().playerGoals;
        PlayerGoals.GoalGather goal = goals.GetGatherGoal(district, true);
        Assert.True(goal.neededItems["Wood"] > 0);
        Assert.Equal(0f, goal.GetProgress());

        // Direct calls skip the button; once gathered, a second start is refused.
        Assert.True(tree.OnInteractionStart());
        Assert.True(tree.OnInteractionEnd());
        Assert.False(tree.OnInteractionStart());
        Assert.Equal(1, goal.progress["Wood"]);
        Assert.False(goal.IsReadyForClaim());

        foreach (var needed in goal.neededItems)
        {
            // Runs from the current progress to one past the need for each item, yet the progress
            // still reads 1.
            for (int i = goal.progress.GetValue(needed.Key, 0); i < needed.Value + 1; i++)
            {
                goals.OnGathered(district, needed.Key);
            }
        }
        Assert.Equal(1f, goal.GetProgress());
        Assert.True(goal.IsReadyForClaim());

        SoftCurrencyManager coins = Manager.Get<SoftCurrencyManager>();
        int before = coins.softCurrency;
        goal.Claim();
        Assert.Equal(before + goal.GoldReward(), coins.softCurrency);
        Assert.True(goal.rewardClaimed);
        Assert.False(goal.IsReadyForClaim());
        // A second Claim leaves the coins as they were after the first.
        goal.Claim();
        Assert.Equal(before + goal.GoldReward(), coins.softCurrency);
    }

    [Fact]
    public void AStructureChosenInTheCatalogIsPlacedPickedUpIntoTheBagAndItsDoorAnimates()
    {
        // The editor's play mode: the catalog has the world's structures (the Editor category).
        GameHost host = Enter(TestWorld.NewData(), true);
        host.Key(KeyCode.E, 1);
        Assert.Equal("CatalogState", SceneBuilder.CurrentStateName());
        host.Tap("Editor");
        host.Tap("Hut");
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
        host.Frames(5);
        host.Tap("placeButton");
        host.Frames(5);

        // Owner "player" separates the placed hut from world structures; runtimeData may be null
        // on others, hence the ?. access.
        BasicStructure hut = UnityEngine.Object.FindObjectsOfType<BasicStructure>().Single(s => s.runtimeData?.owner == "player");
        ChunkIndex index = ChunkIndex.GetFromPosition(hut.transform.position, WorldSupervisor.instance.worldConfig.sizeOfChunk);
        Structures.StructureGenerator chunk = WorldSupervisor.instance.chunkCreator.chunkIndexToChunk[index].structureGenerator;
        // The hut is registered in the structure generator of the chunk its position falls in,
        // keyed by its runtime data's hash code.
        Assert.Same(hut, chunk.structures[hut.runtimeData.GetHashCode()]);
        Assert.Equal(0, Bag().ItemCount("Hut"));

        // From the side: the door (an interactable of its own) is on the south.
        TestWorld.AimAt(host, hut.transform, new Vector3(3f, 0, 0), 1.5f, 30, 10);
        host.Tap("pickupIndicator");
        host.Frames(5);
        // Picking up removes that registration and puts one Hut in the bag; placing again takes it
        // back out.
        Assert.False(chunk.structures.ContainsKey(hut.runtimeData.GetHashCode()));
        Assert.Equal(1, Bag().ItemCount("Hut"));

        host.Tap("placeButton");
        host.Frames(5);
        hut = UnityEngine.Object.FindObjectsOfType<BasicStructure>().Single(s => s.runtimeData?.owner == "player");
        Assert.Equal(0, Bag().ItemCount("Hut"));

        // Aimed from the south at the door; using it enters EmptyState, and ninety frames later
        // the game is back in GameplayState.
        TestWorld.AimAt(host, hut.transform, new Vector3(0, 0, -4.5f), 1.5f, 30, 10);
        host.Tap("Interact");
        host.Frames(5);
        Assert.Equal("EmptyState", SceneBuilder.CurrentStateName());
        host.Frames(90);
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
    }

    [Fact]
    public void KeyTTurnsTerrainEditingOnAndRaisingLiftsTheGroundUnderTheAim()
    {
        GameHost host = Enter(TestWorld.NewData());
        Transform player = WorldSupervisor.instance.playerController.playerObject.transform;
        float ground = player.position.y;
        // The look angle is set to 89 before editing, so the raise is aimed at the ground the
        // player stands on, whose height the test measures.
        WorldSupervisor.instance.playerController.GetComponent<MouseLookController>().y = 89;
        host.Key(KeyCode.T, 1);
        host.Tap("terrainRaiseButton");
        host.Frames(120);
        // 120 frames of raising lift the player between 0.5 and 2 units.
        Assert.InRange(player.position.y - ground, 0.5f, 2f);
        host.Tap("terrainCloseButton");
        // Closing terrain editing leaves the player mode with no modules to activate.
        Assert.Empty(WorldSupervisor.instance.playerController.currentPlayerMode.modulesToActivate);
    }
}
