/*
 * Tests the building economy: upgrade costs and resource values, passive income paid per second
 * and for time away, saved timers across restarts, construction sites turning into buildings, and
 * the on-screen indicators. Boot runs two frames so the managers are set up before Manager.Get is
 * used. RestartLater quits, rewrites the saved JSON timestamps under a PlayerPrefs key to pretend
 * time passed, and boots again on the same data. Build drives the build catalog by taps and
 * returns the new construction site.
 */
using System.IO;
using System.Linq;
using Common.Managers;
using Equipment;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WorldGenerator;
using Xunit;

public class EconomyTests
{
    /// <summary>A start of the game up to its managers' Init.</summary>
    private static GameHost Boot(string data)
    {
        GameHost host = new GameHost(data, false, TextWriter.Null);
        host.Frames(2);
        return host;
    }

    /// <summary>Leaves the game, moves the times saved under the key back by the given seconds, as if they had
    /// passed, and starts again.</summary>
    private static GameHost RestartLater(GameHost host, string data, string key, string stampField, double seconds)
    {
        // The read below expects the key to hold what the running game saved by the time it quit,
        // so Quit must come first.
        host.Quit();
        JObject saved = JObject.Parse(PlayerPrefs.GetString(key));
        // Every property named stampField at any depth is shifted, so nested entries all move back
        // by the same seconds; a stamp of 5000 with seconds 100 becomes 4900. The cast to double
        // throws if a matching value is not a number.
        foreach (JValue stamp in saved.Descendants().OfType<JProperty>().Where(p => p.Name == stampField).Select(p => p.Value))
        {
            stamp.Value = (double)stamp - seconds;
        }
        // Saved before Boot so the new game reads the edited stamps.
        PlayerPrefs.SetString(key, saved.ToString());
        PlayerPrefs.Save();
        return Boot(data);
    }

    private static PlaceableObject Sawmill()
    {
        return Manager.Get<PlaceableManager>().GetByName("Sawmill");
    }

    private static int[] Costs(PlaceableObject placeable)
    {
        return placeable.GetCostsForNextLevel().Select(c => c.cost).ToArray();
    }

    [Fact]
    public void UpgradeCostsAndEarningsFollowTheSettings()
    {
        Boot(TestWorld.NewData());
        PlaceableObject sawmill = Sawmill();
        // Spawning the same world representation twice counts as two owned sawmills; the income
        // check below relies on that count of two.
        Manager.Get<PlaceableManager>().ObjectSpawned(sawmill.GetCurrentWorldRep());
        Manager.Get<PlaceableManager>().ObjectSpawned(sawmill.GetCurrentWorldRep());

        // Wood 2.5 * L + 0.2 and Stone 3 * L + 1, rounded up, for the next level L; start value 4 per level.
        Assert.Equal(new[] { 6, 7 }, Costs(sawmill));
        Assert.Equal(4, sawmill.resourceValue);
        sawmill.Upgrade(1f);
        Assert.Equal(new[] { 8, 10 }, Costs(sawmill));
        Assert.Equal(8, sawmill.resourceValue);
        // Two sawmills at resource value 8 earn 2 * 8 * 0.01 = 0.16 per second.
        Assert.Equal(2 * 8 * 0.01f, Manager.Get<PlaceableManager>().passiveIncome.incomePerSecond, 5);

        sawmill.Upgrade(1f);
        sawmill.Upgrade(1f);
        Assert.Equal(3, sawmill.currentLevel);
        Assert.Equal(12, sawmill.resourceValue);
    }

    [Fact]
    public void IncomeIsPaidEverySecondAndForTheTimeAwayUpToTheBankLimit()
    {
        string data = TestWorld.NewData();
        GameHost host = Boot(data);
        Manager.Get<PlaceableManager>().ObjectSpawned(Sawmill().GetCurrentWorldRep());
        // Five seconds at sixty frames a second, plus the two boot frames; one sawmill's 4 * 0.01
        // = 0.04 per second, and the range of 3.9 to 5.1 seconds allows for a payment falling
        // either side of the window.
        host.Frames(60 * 5 + 2);
        CurrencyBankManager bank = Manager.Get<CurrencyBankManager>();
        Assert.InRange(bank.bankedReal, 3.9f * 0.04f, 5.1f * 0.04f);
        float live = bank.bankedReal;

        // Moving the saved stamp back 100 seconds must pay 100 to 101 seconds of income on boot,
        // on top of what was banked live, and the owned sawmill must come back.
        host = RestartLater(host, data, PassiveIncomeController.INCOME_PREFS_KEY, "savedTimeStamp", 100);
        bank = Manager.Get<CurrencyBankManager>();
        Assert.Equal(1, Sawmill().currentOwned);
        Assert.InRange(bank.bankedReal, live + 100 * 0.04f, live + 101 * 0.04f);
        Assert.False(bank.limitReached);

        // 100000 seconds would pay 4000 at 0.04 per second; the bank instead stops at 100 and
        // reports its limit reached.
        RestartLater(host, data, PassiveIncomeController.INCOME_PREFS_KEY, "savedTimeStamp", 100000);
        bank = Manager.Get<CurrencyBankManager>();
        Assert.Equal(100f, bank.bankedReal);
        Assert.True(bank.limitReached);
    }

    [Fact]
    public void ASavedTimerResumesAfterARestartWithTheTimeAwayTakenOff()
    {
        string data = TestWorld.NewData();
        GameHost host = Boot(data);
        // The two timers differ only in the third argument: after an 8-second shift the first has
        // about 2 seconds left and the second still about 10, so only the first counts time away.
        Manager.Get<TimerManager>().SetTimer("test.timer", 10f, true, true);
        Manager.Get<TimerManager>().SetTimer("test.foreground", 10f, false, true);

        host = RestartLater(host, data, "TIMERS_SAVED", "savedTime", 8);
        TimerManager timers = Manager.Get<TimerManager>();
        Assert.InRange(timers.GetTimeLeft("test.timer"), 1.5f, 2f);
        Assert.InRange(timers.GetTimeLeft("test.foreground"), 9.9f, 10f);
        int calls = 0;
        timers.SubscribeToTimerFinishedOneShot("test.timer", () => calls++);
        // Sixty frames, about one second, fall short of the roughly two seconds left; ninety more
        // pass the end, and the one-shot listener runs exactly once.
        host.Frames(60);
        Assert.Equal(0, calls);
        host.Frames(90);
        Assert.Equal(1, calls);
        Assert.Equal(0f, timers.GetTimeLeft("test.timer"));

        // A listener subscribing again from its call runs at each frame the timer stays finished; timers after it run too.
        int again = 0;
        System.Action listener = null;
        listener = () =>
        {
            again++;
            timers.SubscribeToTimerFinishedOneShot("test.timer", listener);
        };
        timers.SubscribeToTimerFinishedOneShot("test.timer", listener);
        timers.SubscribeToTimerFinishedOneShot("test.later", () => calls++);
        // Two frames give two calls of the re-subscribing listener; calls rising from 1 to 2 shows
        // the "test.later" listener also ran, though no timer of that name was set here.
        host.Frames(2);
        Assert.Equal(2, again);
        Assert.Equal(2, calls);
    }

    [Fact]
    public void AConstructionSiteBecomesTheBuildingWhichManageUpgrades()
    {
        GameHost host = TestWorld.Enter(TestWorld.NewData());
        TestWorld.WaitForMeshes(host, 6, 30);
        PlaceableManager manager = Manager.Get<PlaceableManager>();

        // Without its cost the catalog does not start placing; with it, the site stands where the player looks.
        ConstructionSiteSpawningStructure sawmillSite = Build(host, "Sawmill", "Wood", 5);
        // Moving the player 8 units on x and z before the farm keeps the second site away from the
        // first.
        WorldSupervisor.instance.playerController.playerObject.transform.position += new Vector3(-8, 0, 8);
        host.Frames(2);
        ConstructionSiteSpawningStructure farmSite = Build(host, "Farm", "Stone", 3);
        Assert.Equal(0, Manager.Get<ItemManager>().playerItems.ItemCount("Wood"));
        // After four seconds no site has finished; one more second turns the sawmill site into a
        // building standing within 0.01 of the site's position. The destroyed site then compares
        // equal to null through Unity's overloaded ==.
        host.Frames(60 * 4);
        Assert.Empty(manager.GetBuiltPlaceables());
        Assert.True(sawmillSite != null && farmSite != null);
        Vector2 sitePosition = sawmillSite.runtimeData.placePosition;
        host.Frames(60 * 1 + 2);
        Assert.True(sawmillSite == null);
        Assert.Equal(new[] { "Sawmill" }, manager.GetBuiltPlaceables().Select(p => p.placeableName));
        BasicStructure sawmill = UnityEngine.Object.FindObjectsOfType<BasicStructure>().Single(s => s.runtimeData.prefabID == "Sawmill");
        Assert.True((sawmill.runtimeData.placePosition - sitePosition).magnitude < 0.01f);

        // The construction site's module: its time left, and the skip ad (the stand-in reports it watched).
        Menu.PlayerMode mode = new Menu.PlayerMode();
        mode.modulesToActivate.Add(Menu.GameplayModules.ConstructionSite, new Menu.GameobjectStartData(farmSite.gameObject));
        // Activating the ConstructionSite module with the farm site as start data opens its panel,
        // whose timer text starting "00:00:2" means twenty-some seconds are still left.
        WorldSupervisor.instance.GetPlayerScript().ChangePlayerMode(mode);
        host.Frames(1);
        Assert.Contains("constructionTimer \"00:00:2", host.Screen());
        host.Tap("skipButton");
        host.Frames(2);
        Assert.True(farmSite == null);
        Assert.Equal(2, manager.GetBuiltPlaceables().Count);
        // Each of the two built placeables has one spawning object.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<IngamePlaceable>().Count(p => p.isSpawningObject));

        // Ten wood and ten stone pay for the sawmill upgrades in the Manage screen, where the farm
        // shows its next cost of 7.
        Manager.Get<ItemManager>().playerItems.AddItem("Wood", 10);
        Manager.Get<ItemManager>().playerItems.AddItem("Stone", 10);
        host.Tap("Manage");
        host.Frames(2);
        Assert.Equal("ManagedState", SceneBuilder.CurrentStateName());
        string screen = host.Screen();
        Assert.Contains("Farm [button]", screen);
        Assert.Contains("costText \"7\"", screen);

        // The two taps leave wood at 4 and stone at 3, so together they cost 6 wood and 7 stone
        // and bring the sawmill to level 2 with a resource value of 8.
        host.Tap("Sawmill");
        host.Tap("Sawmill");
        host.Frames(2);
        Assert.Equal(2, Sawmill().currentLevel);
        Assert.Equal(4, Manager.Get<ItemManager>().playerItems.ItemCount("Wood"));
        Assert.Equal(3, Manager.Get<ItemManager>().playerItems.ItemCount("Stone"));
        Assert.Contains("resourceValueText \"8\"", host.Screen());
        Assert.Contains("bank: ", host.Screen());
        // Income is now the sawmill's 8 plus the farm's 3, each at 0.01 per second.
        Assert.Equal((8 + 3) * 0.01f, manager.passiveIncome.incomePerSecond, 5);
        // Upgrading keeps the count of spawning objects at two.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<IngamePlaceable>().Count(p => p.isSpawningObject));
    }

    [Fact]
    public void TheGameplayIndicatorsFollowTheBagTheBuiltPlaceablesAndTheBank()
    {
        GameHost host = TestWorld.Enter(TestWorld.NewData());
        host.Frames(2);
        // The first UpgradeCostItem under the ResourceIndicator is taken as the wood counter.
        Menu.UpgradeCostItem wood = UnityEngine.Object.FindObjectOfType<ResourceIndicator>().GetComponentsInChildren<Menu.UpgradeCostItem>()[0];
        EarningIndicator earnings = UnityEngine.Object.FindObjectOfType<EarningIndicator>();
        Assert.Equal("0", wood.resourceCostText.text);
        Assert.Equal("0", earnings.resourceValueText.text);

        Manager.Get<ItemManager>().playerItems.AddItem("Wood", 1);
        Manager.Get<PlaceableManager>().ObjectSpawned(Sawmill().GetCurrentWorldRep());
        // With 45 passed to OnBankChange, the earnings text must read 50 and two of the five coin
        // stacks show; the one sawmill makes the resource value 4.
        Manager.Get<CurrencyBankManager>().OnBankChange(45);
        host.Frames(1);
        Assert.Equal("1", wood.resourceCostText.text);
        Assert.Equal("4", earnings.resourceValueText.text);
        Assert.Equal("50", earnings.earningsText.text);
        Assert.Equal(new[] { true, true, false, false, false },
            UnityEngine.Object.FindObjectOfType<BankAnimationScript>().coinStacks.Select(stack => stack.activeSelf));
    }

    /// <summary>Builds the placeable from the build catalog, its cost given first.</summary>
    private static ConstructionSiteSpawningStructure Build(GameHost host, string name, string cost, int count)
    {
        host.Tap("Build");
        Assert.Equal("CatalogState", SceneBuilder.CurrentStateName());
        // The cost is added after the catalog opens and before the group is tapped, which is the
        // order the placing needs.
        Manager.Get<ItemManager>().playerItems.AddItem(cost, count);
        host.Tap(name + "Group");
        host.Frames(2);
        host.Tap("gridPlaceButton");
        host.Frames(1);
        // Single throws unless exactly one construction site carries the name, so a second site of
        // the same placeable fails the test here.
        return UnityEngine.Object.FindObjectsOfType<ConstructionSiteSpawningStructure>().Single(s => s.runtimeData.ingamePlaceableName == name);
    }
}
