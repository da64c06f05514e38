/*
 * Walks through the popups and state changes around gameplay: the intro, the flying promo and its
 * timer, pause, the world switch, the get-for-ad popup, and closing each popup with no effect.
 * Each test starts its own game or world rather than sharing one. It enters either through
 * EnterWorld, which runs 60 frames before returning, or through BootTests.StartGame. States are
 * checked by name through SceneBuilder.CurrentStateName().
 */
using Common.Managers;
using Host;
using Menu;
using PlayerMovement;
using UnityEngine;
using Xunit;

public class PopupTests
{
    private static GameHost EnterWorld()
    {
        GameHost host = TestWorld.Enter(TestWorld.NewData());
        host.Frames(60);
        return host;
    }

    [Fact]
    public void TheIntroShowsOnEnteringTheFlyingPromoLetsThePlayerFlyUntilItsTimerRunsOutThePauseClosesAndTheTestWorldReplacesTheWorld()
    {
        GameHost host = BootTests.StartGame();
        host.Set("GameplayState", "showDebugButtons", "true");
        host.Frames(1000);
        host.Tap("playButton");
        host.Frames(60);
        Assert.Equal("IntroState", SceneBuilder.CurrentStateName());
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Welcome to the island!", host.Screen());
        host.Tap("introSkip");
        PlayerController player = WorldSupervisor.instance.GetPlayerScript();
        // Shortening the promo's flying time to 2 s before the Fly tap makes the timer start at 2
        // and run out within the test.
        Manager.Get<ModelManager>().promoSettings.flyingTime = 2;

        host.Tap("Fly");
        Assert.Equal("PromoPopupState", SceneBuilder.CurrentStateName());
        host.Tap("watchButton");
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
        Assert.Equal(2, Manager.Get<TimerManager>().GetTimeLeft("Timer_Flight_Promo"));
        // 100 frames (about 1.7 s) is still inside the 2 s. 130 frames (about 2.2 s) is past it,
        // when walking returns.
        host.Frames(100);
        Assert.Equal(MovementMode.Flying, player.currentMovementMode);
        host.Frames(30);
        Assert.Equal(MovementMode.Walking, player.currentMovementMode);

        host.Tap("PauseMenu");
        Assert.Equal("PauseState", SceneBuilder.CurrentStateName());
        // Pausing sets the time scale to 0, and closing sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        host.Tap("closeButton");
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
        Assert.Equal(1, Time.timeScale);

        host.Tap("TestWorld");
        host.Frames(60);
        Assert.Equal("TestWorld", WorldSupervisor.instance.worldName);
        // Every chunk in the scene must belong to the new world's chunk map, so no chunks from the
        // previous world remain.
        Assert.All(Object.FindObjectsOfType<Chunk>(), c => Assert.Contains(c, WorldSupervisor.instance.chunkCreator.chunkIndexToChunk.Values));
    }

    [Fact]
    public void WhatTheBagCannotPayIsGotForAVideoAndASecondTapWithinFourSecondsIsIgnored()
    {
        GameHost host = EnterWorld();
        host.Tap("Build");
        host.Tap("SawmillGroup");
        // The fresh world's bag cannot pay for the sawmill, so the ad popup opens, and watching
        // the video gives one.
        Assert.Equal("GetForAdPopupState", SceneBuilder.CurrentStateName());
        Assert.Contains("WATCH VIDEO", host.Screen());
        host.Tap("watchAdButton");
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
        Assert.Equal(1, Manager.Get<Equipment.ItemManager>().playerItems.ItemCount("SawmillGroup"));

        int watched = 0;
        // The popup is pushed directly with a counting callback. Two quick taps count once, and
        // after 245 frames, just over 4 s, a tap counts again.
        Manager.Get<StateMachineManager>().PushState<GetForAdPopupState>(
            new GetForAdPopupState.GetForAdPopupStartParameter { onAdWatched = () => watched++ });
        host.Tap("watchAdButton");
        host.Tap("watchAdButton");
        Assert.Equal(1, watched);
        host.Frames(245);
        host.Tap("watchAdButton");
        Assert.Equal(2, watched);
    }

    [Fact]
    public void TheMapThePromoAndTheGetForAdPopupCloseWithNothingSpentOrGiven()
    {
        GameHost host = EnterWorld();
        Equipment.PlayerItems bag = Manager.Get<Equipment.ItemManager>().playerItems;
        Vector3 start = WorldSupervisor.instance.GetPlayerObject().transform.position;
        host.Tap("Map");
        host.Tap("closeButton");
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
        Assert.Equal(0, bag.ItemCount("scroll.teleportation"));
        Assert.Equal(start, WorldSupervisor.instance.GetPlayerObject().transform.position);

        host.Tap("Fly");
        host.Tap("closeButton");
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
        Assert.Equal(0, Manager.Get<TimerManager>().GetTimeLeft("Timer_Flight_Promo"));
        Assert.Equal(MovementMode.Walking, WorldSupervisor.instance.GetPlayerScript().currentMovementMode);

        host.Tap("Build");
        host.Tap("SawmillGroup");
        // Closing the ad popup returns to the catalog and gives no item.
        Object.FindObjectOfType<GetForAdPopupStateConnector>().closeButton.onClick.Invoke();
        Assert.Equal("CatalogState", SceneBuilder.CurrentStateName());
        Assert.Equal(0, bag.ItemCount("SawmillGroup"));
    }
}
