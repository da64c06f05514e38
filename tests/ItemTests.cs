using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.Managers;
using Equipment;
using Host;
using UnityEngine;
using Xunit;

public class ItemTests
{
    private static GameHost Enter(string data)
    {
        typeof(RNG).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameHost host = new GameHost(data, false, TextWriter.Null);
        host.Frames(1000);
        host.Tap("playButton");
        for (int i = 0; i < 40 && (i < 5 || System.Threading.ThreadPool.PendingWorkItemCount > 0); i++)
        {
            host.Frames(60);
            System.Threading.Thread.Sleep(100);
        }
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
        return UnityEngine.Object.FindObjectsOfType<CollectableInteractable>().Where(c => c.collectable.itemName == item)
            .OrderBy(c => (c.transform.position - player).sqrMagnitude).First();
    }

    /// <summary>Puts the player 2.5 m south of the object and turns the view to it.</summary>
    private static void AimAt(GameHost host, Component target)
    {
        PlayerController player = WorldSupervisor.instance.playerController;
        player.playerObject.transform.position = target.transform.position + new Vector3(0, 1, -2.5f);
        host.Frames(30);
        Vector3 look = target.transform.position + Vector3.up * 1.5f - CameraCache.mainCamera.transform.position;
        MouseLookController mouseLook = player.GetComponent<MouseLookController>();
        mouseLook.x = 0;
        mouseLook.y = -Mathf.Atan2(look.y, look.z) * Mathf.Rad2Deg;
        host.Frames(10);
    }

    [Fact]
    public void GatheringAddsTheItemUsesUpTheCollectableAndBothSurviveARestart()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        GameHost host = Enter(data);
        CollectableInteractable tree = Nearest("Wood");
        string id = tree.GetId();
        AimAt(host, tree);
        Assert.Same(tree, WorldSupervisor.instance.playerController.playerRaycaster.currentVisibleObject);
        Assert.Contains("Interact", host.Screen());

        host.Tap("Interact");
        host.Frames(60);
        Assert.Equal(0, Bag().ItemCount("Wood"));
        host.Frames(90);

        Assert.Equal(1, Bag().ItemCount("Wood"));
        Assert.True(Manager.Get<ItemManager>().collectableKeeper.GetTimeLeft(id) > 0);
        Assert.False(tree.GetComponent<Collider>().enabled);
        Assert.Null(WorldSupervisor.instance.playerController.playerRaycaster.currentVisibleObject);
        host.Quit();

        Enter(data);
        Assert.Equal(1, Bag().ItemCount("Wood"));
        Assert.True(Manager.Get<ItemManager>().collectableKeeper.GetTimeLeft(id) > 0);
    }
}
