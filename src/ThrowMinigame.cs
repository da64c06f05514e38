/*
 * Runs the dunk-tank throw. The player is placed so the camera sits at cameraPos, and a ball
 * drifts along a rose curve in front of it until a tap throws it with physics. The ball's first
 * collision decides the outcome: hitting "Target" pays the reward, plays the hit animation and
 * ends the round after 2 s, and anything else respawns a ball after 2 s. The flags cannotShot,
 * startedSpawning and endingStarted keep taps, respawns and collision callbacks from overlapping,
 * and all coroutines run on CorutineProvider.instance.
 */
using Common.Managers;
using Common.Managers.States;
using Menu;
using System.Collections;
using UnityEngine;

public class ThrowMinigame : TapMinigame
{
    public GameObject objectToThrow;
    private GameObject ballInstance;
    private GameObject parentObj;

    public GameObject cameraPos;

    public Animator animator;

    private Vector3 calculatedPlayerPos;
    private Quaternion rot;

    public override int ticketCost
    {
        get
        {
            return Common.Managers.Manager.Get<ModelManager>().minigameSettings.GetConfigForName("dunktank").entryCost;
        }
    }

    /// <summary>
    /// True from a throw until the next ball starts moving, so each ball can be thrown only once.
    /// </summary>
    private bool cannotShot = false;
    /// <summary>
    /// Once set, collision callbacks, further hits and queued respawns do nothing.
    /// </summary>
    private bool endingStarted = false;
    /// <summary>
    /// Set while a respawn is pending and cleared by CreateBall, so several misses queue only one
    /// respawn.
    /// </summary>
    private bool startedSpawning = false;
    private Coroutine spawningCoroutine;

    public override void InitMinigame(TapMinigameInit init)
    {
        base.InitMinigame(init);

        endingStarted = false;
        cannotShot = false;
        WorldSupervisor.instance.playerController.EnableMovement(false);
        GameObject playerObj = WorldSupervisor.instance.GetPlayerObject();

        rot = cameraPos.transform.rotation;

        // The camera's world offset from the player is subtracted from cameraPos. For example, an
        // offset of (0,2,-3) and cameraPos at (10,5,0) put the player at (10,3,3), which lands the
        // camera on cameraPos if it keeps that offset.
        Vector3 posOffset = CameraCache.mainCamera.transform.position - playerObj.transform.position;

        calculatedPlayerPos = cameraPos.transform.position - posOffset;

        WorldSupervisor.instance.playerController.SetRot(cameraPos.transform.eulerAngles.y);
        playerObj.transform.position = calculatedPlayerPos;
        playerObj.transform.rotation = rot;
    }

    public override void OnTap()
    {
        if(cannotShot)
        {
            return;
        }
        cannotShot = true;
        base.OnTap();
        ThrowBall();
    }

    private void ThrowBall()
    {
        RoseMovement rose = ballInstance.GetComponent<RoseMovement>();
        // This stops the rose motion so that only forces and gravity move the ball from here on.
        rose.enabled = false;
        Rigidbody rigidbody = ballInstance.GetComponent<Rigidbody>();
        rigidbody.useGravity = true;
        // Force mode is the default, so both pushes act over one physics step: 500 along cameraPos
        // forward and 250 upward.
        rigidbody.AddForce(cameraPos.transform.forward * 500);
        rigidbody.AddForce(Vector3.up * 250);
    }

    IEnumerator SpawnNewBall()
    {
        if(startedSpawning)
        {
            yield break;
        }
        startedSpawning = true;
        // The 2 s wait gives the missed ball time to bounce before it is removed.
        yield return new WaitForSecondsRealtime(2);
        DestroyBall();
        if(!endingStarted)
        CorutineProvider.instance.StartCoroutine(CreateBall());
    }

    IEnumerator EndGameAfterAnim()
    {
        yield return new WaitForSecondsRealtime(2);
        EndGame();
    }

    public override void OnFailedTap()
    {
        base.OnFailedTap();
        // The handle is kept so that EndGame can stop a pending respawn.
        spawningCoroutine = CorutineProvider.instance.StartCoroutine(SpawnNewBall());
    }

    public override void OnSuccessfulTap()
    {
        if(endingStarted)
        {
            return;
        }
        endingStarted = true;
        base.OnSuccessfulTap();
        // The Animator is fetched again from the referenced component's object.
        animator.GetComponent<Animator>().SetTrigger("Hit");

        OnReward();

        CorutineProvider.instance.StartCoroutine(EndGameAfterAnim());
    }

    public override void OnReward()
    {
        int rewardPerPoint = Common.Managers.Manager.Get<ModelManager>().minigameSettings.GetConfigForName("dunktank").rewardPerPoint;

        // A single hit pays one rewardPerPoint, and the stats call always reports the round as
        // won.
        Common.Managers.Manager.Get<SoftCurrencyManager>().OnCurrencyChange(rewardPerPoint);
        Common.Managers.Manager.Get<Common.Managers.StatsManager>().LowpolyMinigameFinished("dunktank", true, Common.Managers.Manager.Get<SoftCurrencyManager>().softCurrency, ticketCost);
    }

    public override void StartGame()
    {
        base.StartGame();

        TapMinigameState state = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().currentState as TapMinigameState;
        state.SetUIElementsActive(false);
    }

    public override void EndGame()
    {
        base.EndGame();
        // This is set after base.EndGame so that collision callbacks and queued respawns stop
        // acting from here on.
        endingStarted = true;
        WorldSupervisor.instance.playerController.EnableMovement(true);
        if(spawningCoroutine != null)
        {
            CorutineProvider.instance.StopCoroutine(spawningCoroutine);
        }
        DestroyBall();

        // Returns to the gameplay state with showWait turned off.
        Manager.Get<StateMachineManager>().SetState<GameplayState>(new GameplayStateStartParameter() { showWait = false });
    }

    IEnumerator CreateBall()
    {
        // Cleared first so that a miss with this ball can queue the next respawn.
        startedSpawning = false;
        parentObj = new GameObject("BallParent");
        ballInstance = GameObject.Instantiate(objectToThrow);
        ballInstance.transform.SetParent(cameraPos.transform);

        RoseMovement roseMovement = ballInstance.AddComponent<RoseMovement>();
        roseMovement.enabled = false;
        // Two units ahead along cameraPos local z. The position is set once here while the motion
        // is off, so with r 1 the ball starts at (1,0,2).
        roseMovement.startPosition = new Vector3(0, 0, 2);
        ballInstance.transform.localPosition = roseMovement.GetPosition();

        OnCollision onCollision = ballInstance.AddComponent<OnCollision>();
        onCollision.onCollision = delegate(Collision collision)
        {
            if(endingStarted)
            {
                return;
            }
            if (collision.gameObject.name == "Target")
            {
                OnSuccessfulTap();
            }
            else
            {
                OnFailedTap();
            }
            // After the first report the callback is switched off, so a ball bouncing off several
            // objects counts only once.
            onCollision.enabled = false;
        };

        roseMovement.k = 3f;
        // Taps stay blocked and the ball stays still for this quarter second.
        yield return new WaitForSecondsRealtime(0.25f);
        roseMovement.enabled = true;
        cannotShot = false;
    }

    /// <summary>
    /// Shows or hides every renderer under item; a null item does nothing.
    /// </summary>
    void EnableRenderers(GameObject item, bool enable)
    {
        if (item == null)
        {
            return;
        }
        Renderer[] rendererTab = item.GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rendererTab)
        {
            r.enabled = enable;
        }
    }

    void DestroyBall()
    {
        DestroyUtil.DestroyIfNotNull(ballInstance);
        DestroyUtil.DestroyIfNotNull(parentObj);
    }

    public override void Restart()
    {
        base.Restart();
        // Time scale is reset to 1 before the ball is replaced.
        Time.timeScale = 1;
        DestroyBall();
        CorutineProvider.instance.StartCoroutine(CreateBall());
    }

    void Update()
    {

    }
}
