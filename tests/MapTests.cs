/*
 * Drives the map screen: taps select districts, teleports spend scrolls or fall back to a rewarded
 * ad, a one-finger drag pans the map camera, a trip home uses the default start position, and a
 * finished gather goal is claimed through the gift popup. TapMap turns sector-texture pixel
 * coordinates into a tap in mapArea through the SectorPolygons transform and the map camera's
 * viewport. It casts the current state to MapState, so it throws unless the map is open.
 */
using System.Linq;
using Common.Managers;
using Equipment;
using Host;
using Menu;
using PlayerGoals;
using UnityEngine;
using WorldGenerator;
using Xunit;

public class MapTests
{
    private static GameHost Enter()
    {
        return ItemTests.Enter(TestWorld.NewData());
    }

    private static string State()
    {
        return SceneBuilder.CurrentStateName();
    }

    private static PolygonSectorDrawer Drawer()
    {
        return UnityEngine.Object.FindObjectOfType<PolygonSectorDrawer>();
    }

    /// <summary>Taps the map area where the map camera sees the point (sector-texture pixels).</summary>
    private static void TapMap(GameHost host, float x, float y)
    {
        MapState map = (MapState)Manager.Get<StateMachineManager>().currentState;
        Transform polygons = GameHost.Find("SectorPolygons", false).transform;
        // Pixel x goes to local x and pixel y to local z under SectorPolygons, then to world
        // space, then to the camera's viewport.
        Vector3 viewport = map.mapCamera.WorldToViewportPoint(polygons.TransformPoint(new Vector3(x, 0, y)));
        host.TapAt("mapArea", viewport.x, viewport.y);
    }

    private static void TapDistrict(GameHost host, int id)
    {
        // The centroid is tapped so the tap lands inside the district.
        Vector2i centroid = Drawer().polygonsData[id].centroid;
        TapMap(host, centroid.x, centroid.y);
    }

    private static Vector3 Player()
    {
        return WorldSupervisor.instance.GetPlayerObject().transform.position;
    }

    [Fact]
    public void ATapSelectsADistrictAndTeleportsGoThroughScrollsOrTheAd()
    {
        GameHost host = Enter();
        PlayerItems bag = Manager.Get<ItemManager>().playerItems;
        host.Tap("Map");
        Assert.Equal("MapState", State());

        TapDistrict(host, 5);
        Assert.Equal(5, Drawer().selectedPolygon);
        Assert.Contains("district 5 selected, teleport icon 5,", host.Screen());
        // This point selects no district, so the selection drops to -1 and the teleport icon text
        // is empty.
        TapMap(host, 128, 2);
        Assert.Equal(-1, Drawer().selectedPolygon);
        Assert.Contains("teleport icon ,", host.Screen());

        // No scroll: the ad gives the settings' scrolls and nobody moves; district 0 is then offered for a teleport.
        Vector3 start = Player();
        TapDistrict(host, 0);
        host.Tap("teleportButton");
        // The ad pays the settings' "teleports" value in scrolls without moving the player.
        int scrolls = (int)Manager.Get<ModelManager>().adRewardsSettings.GetConfigForName("teleports").value;
        Assert.Equal(scrolls, bag.ItemCount("scroll.teleportation"));
        Assert.Equal("MapState", State());
        Assert.Equal(start, Player());
        Assert.Equal("Tap here to teleport!", GameHost.Find("teleportText", true).GetComponent<UnityEngine.UI.Text>().text);

        TapDistrict(host, 5);

        host.Tap("teleportButton");
        // With scrolls in the bag one is spent, and the teleport state finishes within 200 frames.
        Assert.Equal(scrolls - 1, bag.ItemCount("scroll.teleportation"));
        Assert.Equal("TeleporationState", State());
        host.Frames(200);
        Assert.Equal("GameplayState", State());
        Vector2i centroid = WorldSupervisor.instance.sectorKeeper.GetCurrentSector().sector.polygons[5].centroid;
        int half = WorldSupervisor.instance.worldConfig.sizeOfTexture / 2;
        float scale = WorldSupervisor.GetDataSizeDifference();
        // The centroid is offset from the texture's centre and scaled by GetDataSizeDifference,
        // with x negated and y not; the player must land within 2 units of that point.
        Vector2 district = new Vector2(-(centroid.x - half) * scale, (centroid.y - half) * scale);
        Assert.InRange(Vector2.Distance(new Vector2(Player().x, Player().z), district), 0, 2);

        host.Tap("Map");
        // A drag by the second finger, the only one left on the screen, moves the view; the view's texture goes with the map.
        MapState map = (MapState)Manager.Get<StateMachineManager>().currentState;
        float x = map.mapCamera.transform.position.x;
        Common.GameUI.SimpleRepeatButton area = GameHost.Find("mapArea", true).GetComponent<Common.GameUI.SimpleRepeatButton>();
        Input.SetTouches(new[] { new Touch { fingerId = 1, position = new Vector2(500, 300) } });
        area.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { pointerId = 1 });
        host.Frames(1);
        Input.SetTouches(new[] { new Touch { fingerId = 1, position = new Vector2(510, 300) } });
        host.Frames(1);
        // Finger 1 moves from x 500 to 510 and the camera ends at a lower x; clearing the touches
        // keeps the drag from reaching later frames.
        area.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null) { pointerId = 1 });
        Input.SetTouches(null);
        Assert.True(map.mapCamera.transform.position.x < x);
        // The texture is kept to check it is released: after leaving the map it compares equal to
        // null through Unity's overloaded ==.
        RenderTexture view = map.renderTexture;
        host.Tap("backToBaseButton");
        host.Frames(200);
        Assert.True(view == null);
        // The trip home spends a second scroll.
        Assert.Equal(scrolls - 2, bag.ItemCount("scroll.teleportation"));
        Assert.Equal("GameplayState", State());
        // The default start position (high up; the player stands on the ground below, where the game began).
        Vector3 home = WorldSupervisor.instance.playerController.defaultStartPosition;
        Assert.Equal(new Vector2(home.x, home.z), new Vector2(Player().x, Player().z));
        // Height is compared within one unit, as the player falls from the high start to the
        // ground.
        Assert.Equal(start.y, Player().y, 1f);
        host.Quit();
    }

    [Fact]
    public void AFinishedGatherGoalIsClaimedOnceThroughTheGiftPopup()
    {
        GameHost host = Enter();
        GoalGather goal = Manager.Get<ItemManager>().playerGoals.GetGatherGoal(0, true);
        foreach (var pair in goal.neededItems.ToList())
        {
            // Setting progress equal to each need makes the goal claimable without any gathering.
            goal.progress[pair.Key] = pair.Value;
        }
        SoftCurrencyManager coins = Manager.Get<SoftCurrencyManager>();
        // The expected balance is taken before any claim so both claims can be checked against it.
        int paid = coins.softCurrency + goal.GoldReward();

        host.Tap("Map");
        TapDistrict(host, 0);
        // District 0's claim icon is named map.claim.0 and shows on the screen.
        Assert.Contains("claims: map.claim.0", host.Screen());
        Assert.NotNull(GameHost.Find("map.claim.0", true));
        host.Tap("giftButton");
        Assert.Equal("GiftState", State());
        host.Tap("claimButton");
        Assert.Equal("MapState", State());
        Assert.Equal(paid, coins.softCurrency);
        host.Frames(1);
        Assert.DoesNotContain("map.claim", host.Screen());

        // A second gift tap stays in MapState and pays nothing.
        host.Tap("giftButton");
        Assert.Equal("MapState", State());
        Assert.Equal(paid, coins.softCurrency);
        host.Quit();
    }
}
