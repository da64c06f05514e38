/*
 * Checks player skins, the world settings file, district-visit reporting across a restart, and the
 * rate-us reminder. Each test starts its own game. Shown reads the main texture on one material
 * slot of a named body part's renderer, so skin changes are compared by texture identity against
 * the skin list.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Common.Managers;
using Host;
using Menu;
using Skins;
using UnityEngine;
using Xunit;

public class SettingsSkinsTests
{
    private static Texture Shown(string part, int slot = 0)
    {
        return GameHost.Find(part, false).GetComponent<Renderer>().materials[slot].mainTexture;
    }

    [Fact]
    public void SkinsChangeThePlayerPartByPartAndWrapAround()
    {
        GameHost host = BootTests.StartGame();
        host.Frames(1);
        Texture[] skins = Manager.Get<SkinManager>().skinList.possibleSkins.Select(s => s.texture).ToArray();
        // With three skins, the next-skin steps wrap: 0 to 1, then to 2, then back to 0.
        Assert.Equal(3, skins.Length);

        host.Call("PlayerBody", "NextSkin");
        Assert.All(new[] { "Head", "Torso", "LeftArm", "RightLegOverlay" }, part => Assert.Same(skins[1], Shown(part)));
        host.Call("PlayerBody", "NextSkin");
        host.Call("PlayerBody", "NextSkin");
        Assert.Same(skins[0], Shown("Torso"));

        // Head and legs change on their own. The head overlay takes skin 1, and the legs, together
        // with the torso's second material, take skin 2. The torso's first material stays on 0,
        // and the whole-skin index is still 0.
        host.Call("PlayerBody", "NextHead");
        host.Call("PlayerBody", "NextLegs");
        host.Call("PlayerBody", "NextLegs");
        Assert.Same(skins[1], Shown("HeadOverlay"));
        Assert.Same(skins[0], Shown("Torso"));
        Assert.Same(skins[2], Shown("LeftLeg"));
        Assert.Same(skins[2], Shown("Torso", 1));
        Assert.Equal(0, GameHost.Find("PlayerBody", false).GetComponent<PlayerGraphic>().skinIndex);
    }

    [Fact]
    public void WorldSettingsRoundTripThroughTheirFile()
    {
        BootTests.StartGame();
        WorldPlayerPrefs.get.values["channel"] = "beta";
        WorldPlayerPrefs.get.values["unset"] = null;
        WorldPlayerPrefs.get.Save();

        // Load merges into the values already present: the saved channel overwrites "old", a key
        // absent from the file stays, and the null-valued entry does not come back.
        WorldPlayerPrefs loaded = new WorldPlayerPrefs();
        loaded.values["channel"] = "old";
        loaded.values["kept"] = "1";
        loaded.Load();

        Assert.True(File.Exists(Path.Combine(WorldSupervisor.directory, "WorldPlayerPrefs.json")));
        Assert.Equal("beta", loaded.values["channel"]);
        Assert.Equal("1", loaded.values["kept"]);
        Assert.False(loaded.values.ContainsKey("unset"));
    }

    [Fact]
    public void ADistrictMilestoneIsReportedOnceAndTheDistrictsSurviveARestart()
    {
        string data = TestWorld.NewData();
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured so the milestone log line can be counted, and the original
        // writer is restored in finally.
        Console.SetOut(TextWriter.Synchronized(log));
        try
        {
            GameHost host = TestWorld.Enter(data);
            host.Frames(60);
            host.Set("PlayerBody", "timeBetweenChecks", "0.1");
            Transform body = WorldSupervisor.instance.playerController.playerObject.transform;
            Vector3 start = body.position;
            // Takes the six districts nearest the start and visits each for 10 frames at the start
            // height.
            var districts = WorldSupervisor.instance.sectorKeeper.chunksToDistricts.Values.SelectMany(p => p).Distinct()
                .OrderBy(p => (p.realWorldPosition - new Vector3(start.x, 0, start.z)).magnitude).Take(6).ToList();
            foreach (var district in districts)
            {
                body.position = new Vector3(district.realWorldPosition.x, start.y, district.realWorldPosition.z);
                host.Frames(10);
            }
            host.Quit();

            // Exactly one tier-5 line shows the milestone is reported once. A new GameHost on the
            // same data then restarts the game and must load all six visited districts.
            Assert.Single(Regex.Matches(log.ToString(), "LowpolyDistrictsVisited tier 5,"));
            new GameHost(data, false, TextWriter.Null);
            Assert.Equal(6, GameHost.Find("PlayerBody", false).GetComponent<PlayerMovementStatReporter>().districtsVisited.Count);
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void TheRateUsReminderShowsOncePlayTimeReachesTheSettingsTime()
    {
        GameHost host = BootTests.StartGame();
        host.Frames(1000);
        // After 1000 frames (about 16.7 s), play time is below the 20 s reminder time, so the
        // title stays. 240 more frames (about 20.7 s) pass it, and the reminder shows.
        Manager.Get<ModelManager>().timeBasedRateUs.reminderTime = 20;
        TitleState title = Manager.Get<StateMachineManager>().GetStateInstance<TitleState>();

        title.ShowAdOrRateUs("test");
        Assert.Equal("TitleState", SceneBuilder.CurrentStateName());

        host.Frames(240);
        title.ShowAdOrRateUs("test");
        Assert.Equal("RateUsState", SceneBuilder.CurrentStateName());
        host.Tap("laterButton");
        Assert.Equal("TitleState", SceneBuilder.CurrentStateName());
    }
}
