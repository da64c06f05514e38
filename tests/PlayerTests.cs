/*
 * Checks the player's walking, jumping, flying and swimming and its camera modes by driving the
 * gameplay screen's controls and reading positions back. The World fixture enters one world with
 * the gameplay state's debug buttons shown, which the fly, walk and camera taps need, and every
 * test in the class shares it. xUnit builds a new PlayerTests for each test, so the constructor
 * resets walking and first person before each one. Position is not reset, so tests that send the
 * player to the water put it back at (0, 100, 0) afterwards. Standing is checked as the body being
 * within 0.1 of Ground().
 */
using CameraUtils;
using Host;
using PlayerMovement;
using Structures;
using UnityEngine;
using Xunit;

/// <summary>The player's movement modes and cameras, driven by the gameplay screen's controls in one world.</summary>
public class PlayerTests : IClassFixture<PlayerTests.World>
{
    public class World
    {
        public readonly GameHost host;

        public World()
        {
            host = TestWorld.Enter(TestWorld.NewData(), started => started.Set("GameplayState", "showDebugButtons", "true"));
            TestWorld.WaitForMeshes(host, 3, 20);
        }
    }

    private readonly GameHost host;
    private readonly PlayerController player;

    public PlayerTests(World world)
    {
        host = world.host;
        player = WorldSupervisor.instance.GetPlayerScript();
        player.ChangeMovementType(MovementModeInformation.GetSimpleType(MovementMode.Walking));
        player.ChangeCameraType(CameraType.FirstPerson);
        player.TryToUpdateGameplay();
        host.Frames(5);
    }

    private Vector3 Body => player.playerObject.transform.position;

    private float Ground()
    {
        // Casts 50 units down from 5 units above the body, against the terrain layer only. It
        // fails the test if nothing is hit and otherwise returns the hit height.
        Assert.True(Physics.Raycast(Body + Vector3.up * 5, Vector3.down, out RaycastHit hit, 50f, LayerConst.GetTerrainLayerMask()));
        return hit.point.y;
    }

    [Fact]
    public void TheStickWalksThePlayerAlongTheChunkSurface()
    {
        Vector3 start = Body;
        host.Hold("analogController", 120, new Vector2(0, 1));
        host.Frames(2);

        Assert.Equal(MovementMode.Walking, player.currentMovementMode);
        // 120 frames of forward stick must cover 8 to 11 units horizontally and end on the
        // surface.
        Assert.InRange(Vector3.Distance(start.WithY(0), Body.WithY(0)), 8f, 11f);
        Assert.InRange(Body.y - Ground(), -0.1f, 0.1f);
    }

    [Fact]
    public void TheJumpControlLiftsThePlayerAndItLandsAgain()
    {
        float ground = Ground();
        // Two frames of the jump control are enough to launch. 15 frames later the body must be
        // more than 0.5 above the ground, and after 90 more it must be back on it.
        host.Hold("Jump", 2, Vector2.zero);
        host.Frames(15);
        Assert.True(Body.y > ground + 0.5f);

        host.Frames(90);
        Assert.InRange(Body.y - Ground(), -0.1f, 0.1f);
    }

    [Fact]
    public void TheDebugFlyRisesAndSinksWithTheUpAndDownControlsAndWalkLands()
    {
        host.Tap("DebugFly");
        Assert.Equal(MovementMode.Flying, player.currentMovementMode);
        float start = Body.y;
        host.Hold("FlyUp", 60, Vector2.zero);
        float up = Body.y;
        host.Hold("FlyDown", 60, Vector2.zero);
        Assert.True(up > start + 5f);
        Assert.True(Body.y < up - 2f);

        host.Tap("Walk");
        host.Frames(2);
        Assert.Equal(MovementMode.Walking, player.currentMovementMode);
        Assert.InRange(Body.y - Ground(), -0.1f, 0.1f);

        // Flying down from the ground stops on it: walking then stands on the surface.
        host.Tap("DebugFly");
        host.Hold("FlyDown", 90, Vector2.zero);
        host.Tap("Walk");
        host.Frames(2);
        Assert.InRange(Body.y - Ground(), -0.1f, 0.1f);
        host.Frames(60);
        Assert.InRange(Body.y - Ground(), -0.1f, 0.1f);
    }

    [Fact]
    public void WalkingIntoTheWaterSwimsAndTheShoreWalksAgain()
    {
        // This point is over water; waiting for meshes lets the chunk load before the movement
        // mode is read.
        player.playerObject.transform.position = new Vector3(0, 40, -275);
        TestWorld.WaitForMeshes(host, 3, 20);
        Assert.Equal(MovementMode.Swimming, player.currentMovementMode);
        float depth = Body.y;
        // FlyUp also raises a swimmer, by more than 1 unit in 30 frames.
        host.Hold("FlyUp", 30, Vector2.zero);
        Assert.True(Body.y > depth + 1f);

        player.playerObject.transform.position = new Vector3(0, 40, -205);
        host.Frames(3);
        Assert.Equal(MovementMode.Walking, player.currentMovementMode);
        // Goes back to (0, 100, 0) because the shared world keeps this position for the next test.
        player.playerObject.transform.position = new Vector3(0, 100, 0);
        TestWorld.WaitForMeshes(host, 3, 20);
    }

    [Fact]
    public void TheCameraControlsReleaseTheOldCameraAndSetUpTheNew()
    {
        GameObject camera = CameraCache.mainCamera.gameObject;
        host.Tap("CameraThird");
        host.Frames(3);
        Assert.Equal(CameraType.ThirdPerson, player.currentCameraType);
        // Third person drops the first-person keepers. The body has no PositionKeeper, the
        // mouse-look controller is off, and the camera has an orbit script and sits 1 to 4 units
        // away.
        Assert.Null(player.playerObject.GetComponent<PositionKeeper>());
        Assert.False(player.GetComponent<MouseLookController>().enabled);
        Assert.NotNull(camera.GetComponent<MouseOrbitImproved>());
        Assert.InRange(Vector3.Distance(camera.transform.position, Body), 1f, 4f);

        host.Tap("IsometricCamera");
        host.Frames(3);
        Assert.Equal(CameraType.Isometric, player.currentCameraType);
        // Isometric mode removes the orbit script and any Rigidbody and makes IsometricCamera the
        // player's mouseLook. It holds the camera isometricHeight above the body, even after a
        // drag turns it.
        Assert.Null(camera.GetComponent<MouseOrbitImproved>());
        Assert.Null(camera.GetComponent<Rigidbody>());
        Assert.Same(camera.GetComponent<IsometricCamera>(), player.mouseLook);
        Assert.InRange(camera.transform.position.y - Body.y, player.isometricHeight - 0.1f, player.isometricHeight + 0.1f);
        float yaw = camera.transform.eulerAngles.y;
        host.Drag("rotateCameraButton", new Vector2(200, 0));
        // NotEqual with precision 1 compares the yaws rounded to one decimal place, so the drag
        // must turn the view by a visible amount.
        Assert.NotEqual(yaw, camera.transform.eulerAngles.y, 1);
        Assert.InRange(camera.transform.position.y - Body.y, player.isometricHeight - 0.1f, player.isometricHeight + 0.1f);

        // The isometric button toggles: a second tap goes back to third person and removes
        // IsometricCamera.
        host.Tap("IsometricCamera");
        host.Frames(3);
        Assert.Equal(CameraType.ThirdPerson, player.currentCameraType);
        Assert.Null(camera.GetComponent<IsometricCamera>());

        host.Tap("CameraFirst");
        host.Frames(3);
        Assert.Null(camera.GetComponent<MouseOrbitImproved>());
        Assert.NotNull(player.playerObject.GetComponent<PositionKeeper>());
        Assert.Same(player.GetComponent<MouseLookController>(), player.mouseLook);
    }

    [Fact]
    public void DraggingTheLookAreaTurnsTheFirstPersonViewAndTheWalk()
    {
        Transform camera = CameraCache.mainCamera.transform;
        float yaw = camera.eulerAngles.y;
        // Dragging an eighth of the screen width turns the view about 30 degrees. Walking forward
        // afterwards must follow the new heading to within 5 degrees.
        host.Drag("rotateCameraButton", new Vector2(Screen.width / 8f, 0));
        Assert.InRange(Mathf.DeltaAngle(yaw, camera.eulerAngles.y), 29f, 31f);

        Vector3 start = Body;
        host.Hold("analogController", 60, new Vector2(0, 1));
        Vector3 walked = Body - start;
        Assert.InRange(Vector3.Angle(walked.WithY(0), camera.forward.WithY(0)), 0f, 5f);
    }

    /// <summary>The distance the body moves over 30 frames of the control, from rest.</summary>
    private float Moved(string control, Vector2 direction)
    {
        // The 60 idle frames let earlier motion stop, so each measurement starts from rest.
        host.Frames(60);
        Vector3 start = Body;
        host.Hold(control, 30, direction);
        return Vector3.Distance(start, Body);
    }

    [Fact]
    public void SwimmingUsesItsOwnPresetAndASpeedMultiplierCountsOnceInEveryDirection()
    {
        player.GetComponent<MouseLookController>().y = 0;
        player.playerObject.transform.position = new Vector3(0, 40, -275);
        TestWorld.WaitForMeshes(host, 3, 20);
        Assert.Equal(MovementMode.Swimming, player.currentMovementMode);
        // The first 60 frames reach top speed, and the next 60, about one second, measure it.
        host.Hold("analogController", 60, new Vector2(0, 1));
        Vector3 start = Body;
        host.Hold("analogController", 60, new Vector2(0, 1));
        // The swimming preset's top speed is 12 a second; the flying one's is 15.
        Assert.InRange(Vector3.Distance(start.WithY(0), Body.WithY(0)), 11f, 13.5f);
        player.playerObject.transform.position = new Vector3(0, 100, 0);
        TestWorld.WaitForMeshes(host, 3, 20);

        // Flying pushes forward and up with 50 and sideways with 60, times the multiplier; below the top
        // speed the distances go as the pushes.
        host.Tap("DebugFly");
        player.movementController.SetSpeedMultipler(0.5f);
        float up = Moved("FlyUp", Vector2.zero);
        float side = Moved("analogController", new Vector2(1, 0));
        float forward = Moved("analogController", new Vector2(0, 1));
        // Pushes of 50 against 60 give a ratio near 0.83. If the multiplier were applied twice to
        // one direction, the ratio would fall to about 0.42 or rise to 1.67, outside the 0.75 to
        // 0.9 range.
        Assert.InRange(up / side, 0.75f, 0.9f);
        Assert.InRange(forward / side, 0.75f, 0.9f);
    }

    [Fact]
    public void ThirdPersonTurnsToAYawAndTheIsometricViewStartsWithoutItsInfo()
    {
        Transform camera = CameraCache.mainCamera.transform;
        player.ChangeCameraType(CameraType.ThirdPerson);
        player.SetRot(90);
        // In third person, SetRot turns both the camera and the body to the given yaw.
        Assert.InRange(Mathf.DeltaAngle(90, camera.eulerAngles.y), -0.1f, 0.1f);
        Assert.InRange(Mathf.DeltaAngle(90, player.playerObject.transform.eulerAngles.y), -0.1f, 0.1f);

        player.ChangeCameraType(CameraType.Isometric);
        // Init with an empty CameraInitInfo must still place the camera isometricHeight above the
        // body.
        new IsoCamera().Init(player, CameraConfiguration.DefaultPlayerCameraConfig(), new CameraInitInfo());
        Assert.InRange(camera.position.y - Body.y, player.isometricHeight - 0.1f, player.isometricHeight + 0.1f);
    }

    [Fact]
    public void ATouchOnTheAnalogAreaPutsTheStickThere()
    {
        Transform stick = GameHost.Find("analogController", true).transform;
        Vector3 before = stick.position;
        // A simulated touch at (300, 200) gives the place changer a position. Touches are cleared
        // and the stick is put back before asserting, so a failure leaves the shared world
        // unchanged.
        Input.SetTouches(new[] { new Touch { fingerId = 0, position = new Vector2(300, 200), phase = TouchPhase.Began } });
        host.Tap("AnalogPlaceChanger");
        Input.SetTouches(null);
        Vector3 placed = stick.position;
        stick.position = before;
        Assert.Equal(new Vector2(300, 200), new Vector2(placed.x, placed.y));
    }

    [Fact]
    public void AnInteractableLayerHitWithoutAnInteractableHidesTheLastOne()
    {
        Transform camera = CameraCache.mainCamera.transform;
        // Starts with a collectable marked as visible. A bare box collider 2 units ahead, on the
        // interactable layer but with no interactable on it, must clear that mark.
        player.playerRaycaster.currentVisibleObject = Object.FindObjectOfType<CollectableInteractable>();
        Assert.NotNull(player.playerRaycaster.currentVisibleObject);
        GameObject plain = new GameObject("PlainOnInteractableLayer");
        plain.layer = LayerConst.GetInteractableLayer();
        plain.AddComponent<BoxCollider>();
        plain.transform.position = camera.position + camera.forward * 2f;
        try
        {
            player.playerRaycaster.RaycastInteractable();
            Assert.Null(player.playerRaycaster.currentVisibleObject);
        }
        finally
        {
            // The box is destroyed in finally so it never blocks later tests in the shared world.
            Object.Destroy(plain);
        }
    }

    [Fact]
    public void KeepersHoldADisallowedAxisAndTheWorldScaleOfStart()
    {
        Transform camera = CameraCache.mainCamera.transform;
        PositionKeeper keeper = player.playerObject.GetComponent<PositionKeeper>();
        // With allowY off, the camera height must hold to within 0.01 over 10 frames. allowY is
        // turned back on before asserting.
        keeper.allowY = false;
        float y = camera.position.y;
        host.Frames(10);
        keeper.allowY = true;
        Assert.InRange(camera.position.y - y, -0.01f, 0.01f);

        GameObject parent = new GameObject("ScaledParent");
        parent.transform.localScale = Vector3.one * 2;
        GameObject kept = new GameObject("ScaleKept");
        kept.transform.SetParent(parent.transform, false);
        kept.AddComponent<ScaleKeeper>();
        host.Frames(2);
        // ScaleKeeper keeps the world scale it had at start, 2, after the parent goes from 2 to 4.
        // The scale is read before the parent is destroyed.
        parent.transform.localScale = Vector3.one * 4;
        host.Frames(2);
        Vector3 scale = kept.transform.lossyScale;
        Object.Destroy(parent);
        Assert.InRange(Vector3.Distance(scale, Vector3.one * 2), 0f, 0.001f);
    }
}
