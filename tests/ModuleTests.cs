/*
 * Drives the world's modules through the gameplay controls: petting, taming, following and riding
 * a mob, and the duck-shooting and throwing stands with their ticket price and payout. One
 * ModuleWorld is shared by every test in the class, so coins and stand settings that a test
 * changes carry over to the next test. Each test therefore sets the values it relies on before it
 * acts. Frame counts treat 60 frames as one second, which is what the timings in the comments add
 * up to.
 */
using System.Linq;
using Common.Managers;
using Host;
using Mobs;
using PlayerMovement;
using UnityEngine;
using Xunit;

/// <summary>Enters the world once for the module tests.</summary>
public class ModuleWorld
{
    public readonly GameHost host;

    public ModuleWorld()
    {
        host = TestWorld.Enter(TestWorld.NewData());
        TestWorld.WaitForMeshes(host, 3, 30);
        // Waiting for a Pettable means the petting test's First() always has a mob to pick.
        TestWorld.WaitUntil(host, () => UnityEngine.Object.FindObjectsOfType<Pettable>().Length > 0, 30);
    }
}

public class ModuleTests : IClassFixture<ModuleWorld>
{
    private readonly GameHost host;

    public ModuleTests(ModuleWorld world)
    {
        host = world.host;
    }

    private static PlayerController Player => WorldSupervisor.instance.playerController;

    /// <summary>Aims at the mob from the first side where nothing else is in the way.</summary>
    private void AimAtMob(Mob mob)
    {
        // Tries the four sides in order, and the first aim at which the raycaster reports the
        // mob's own GameObject ends the search. If no side works, it returns without failing, and
        // a later tap or assertion shows the miss.
        foreach (Vector3 side in new[] { Vector3.back, Vector3.forward, Vector3.left, Vector3.right })
        {
            TestWorld.AimAt(host, mob.transform, side * 2, 0.4f, 20, 5);
            if (Player.playerRaycaster.currentVisibleModule?.gameObject == mob.gameObject)
            {
                return;
            }
        }
    }

    private static int Coins
    {
        get { return Manager.Get<SoftCurrencyManager>().softCurrency; }
        set { Manager.Get<SoftCurrencyManager>().softCurrency = value; }
    }

    [Fact]
    public void PettingTamesTheMobWhichThenFollowsAndCarriesItsRider()
    {
        Mob goat = UnityEngine.Object.FindObjectsOfType<Pettable>().Select(p => p.GetComponent<Mob>())
            .OrderBy(m => (m.transform.position - Player.playerObject.transform.position).sqrMagnitude).First();
        Pettable pettable = goat.GetComponent<Pettable>();
        AimAtMob(goat);
        Common.GameUI.SimpleRepeatButton pet = GameHost.Find("petButton", true).GetComponent<Common.GameUI.SimpleRepeatButton>();
        Assert.Null(GameHost.Find("rideButton", true));

        // Held, the pet button pets once per half second; the fifth pet tames, and the petting stops.
        pet.pressed = true;
        // Each pass holds the button for 30 frames, one pet interval, and re-aims in case the mob
        // has moved. Ten passes allow twice the five pets needed, and a count of exactly 5
        // afterwards shows that petting stopped at taming.
        for (int i = 0; i < 10 && !pettable.isTamed; i++)
        {
            Assert.InRange(pettable.pets, 0, 4);
            AimAtMob(goat);
            host.Frames(30);
        }
        pet.pressed = false;
        Assert.True(pettable.isTamed);
        Assert.Equal(5, pettable.pets);

        AimAtMob(goat);
        host.Tap("followButton");
        Assert.True(goat.isFollowingPlayer);
        host.Tap("followButton");
        Assert.False(goat.isFollowingPlayer);

        AimAtMob(goat);
        host.Tap("rideButton");
        host.Frames(2);
        Assert.Equal(MovementMode.Riding, Player.currentMovementMode);
        Assert.True(goat.GetComponent<Rideable>().isMounted);
        // After the player is shifted 3 units, mount and rider must end up within 0.01 of each
        // other.
        Player.playerObject.transform.position += new Vector3(3, 0, 0);
        host.Frames(5);
        Assert.True(Vector3.Distance(Player.playerObject.transform.position, goat.transform.position) < 0.01f);

        host.Tap("dismountButton");
        host.Frames(2);
        Assert.Equal(MovementMode.Walking, Player.currentMovementMode);
        Assert.False(goat.GetComponent<Rideable>().isMounted);
        Assert.True(goat.enabled && goat.transform.parent != Player.playerObject.transform);
    }

    [Fact]
    public void ADuckRoundPaysItsHitsAtTheRewardPerPointAndNeedsTheTicketsPrice()
    {
        DuckShootMinigame stand = UnityEngine.Object.FindObjectOfType<DuckShootMinigame>();
        TestWorld.AimAt(host, stand.transform, new Vector3(0, 0, -3.5f), 1.25f, 20, 5);
        // With 5 coins the ticket can't be bought, so a popup opens and the balance stays the
        // same. The next start shows that the price is 10, because 50 becomes 40.
        Coins = 5;
        host.Tap("useButton");
        Assert.Equal("GenericPopupState", SceneBuilder.CurrentStateName());
        Assert.Equal(5, Coins);
        host.Tap("okButton");

        // A duck shows 2.5 s after a start or a hit (its hide or shot clip, 1 s, the pause, 0.5 s, its reset clip, 1 s), for 2 s.
        stand.minInterval = stand.maxInterval = 0.5f;
        stand.minShowingTime = stand.maxShowingTime = 2f;
        Manager.Get<ModelManager>().minigameSettings.GetConfigForName("duckshooting").rewardPerPoint = 7;
        Coins = 50;
        host.Tap("useButton");
        Assert.Equal("TapMinigameState", SceneBuilder.CurrentStateName());
        Assert.Equal(40, Coins);
        // The round has three chances. The tap at 0.2 s finds no duck and misses. The tap at 3.0 s
        // hits the duck shown from 2.5 s. The next duck shows 2.5 s after that hit, at 5.5 s, so
        // the tap at 6.0 s also hits. One frame later that duck is already shot, so the tap is a
        // second miss, leaving score 2 and one chance.
        host.Frames(12);
        host.Tap("tapArea");
        host.Frames(168);
        host.Tap("tapArea");
        host.Frames(180);
        host.Tap("tapArea");
        host.Frames(1);
        host.Tap("tapArea");
        string screen = host.Screen();
        Assert.Contains("scoreText \"2\"", screen);
        Assert.Contains("chancesText \"1\"", screen);
        // The third miss ends the round and pays 2 hits at 7 each, so 40 becomes 54.
        host.Tap("tapArea");
        host.Frames(2);
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
        Assert.Equal(40 + 2 * 7, Coins);
    }

    [Fact]
    public void ATapWhileTheDuckIsStillResettingIsAMiss()
    {
        DuckShootMinigame stand = UnityEngine.Object.FindObjectOfType<DuckShootMinigame>();
        TestWorld.AimAt(host, stand.transform, new Vector3(0, 0, -3.5f), 1.25f, 20, 5);
        stand.minInterval = stand.maxInterval = 0.5f;
        Coins = 50;
        host.Tap("useButton");
        // At 2.0 s the first duck is still in its reset clip, which runs from 1.5 to 2.5 s. The
        // tap misses, so the score stays 0 and the chances drop from 3 to 2.
        host.Frames(120);
        host.Tap("tapArea");
        string screen = host.Screen();
        Assert.Contains("scoreText \"0\"", screen);
        Assert.Contains("chancesText \"2\"", screen);
        host.Tap("exitButton");
        host.Frames(2);
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
    }

    [Fact]
    public void AThrowThatHitsTheTargetPaysAndEndsTheRoundAMissRespawnsTheBall()
    {
        ThrowMinigame tank = UnityEngine.Object.FindObjectOfType<ThrowMinigame>();
        TestWorld.AimAt(host, tank.transform, new Vector3(0, 0, -3), 1f, 20, 5);
        Coins = 50;
        host.Tap("useButton");
        Assert.Equal(40, Coins);

        // The ball drifts on a rose around the middle: at its start it is 1 m aside, a sixth of pi later in the middle.
        DriftingBall();
        // Throwing as soon as a ball drifts, while it is 1 m aside, misses: nothing is paid and a
        // new ball appears.
        host.Tap("tapArea");
        host.Frames(60);
        Assert.Equal(40, Coins);
        DriftingBall();
        // 31 frames is about pi/6 seconds, which brings the ball to the middle, so this throw hits
        // and pays 5.
        host.Frames(31);
        host.Tap("tapArea");
        host.Frames(60);
        Assert.Equal(40 + 5, Coins);
        Assert.Equal("TapMinigameState", SceneBuilder.CurrentStateName());
        host.Frames(100);
        Assert.Equal("GameplayState", SceneBuilder.CurrentStateName());
    }

    /// <summary>Waits for a ball to start drifting.</summary>
    private void DriftingBall()
    {
        // Polls for up to 300 frames and does not fail on timeout; the coin assertions that follow
        // catch a ball that never drifts.
        for (int i = 0; i < 300 && !UnityEngine.Object.FindObjectsOfType<RoseMovement>().Any(b => b.enabled); i++)
        {
            host.Frames(1);
        }
    }
}
