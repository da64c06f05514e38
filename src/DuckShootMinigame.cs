/*
 * Runs a shooting-gallery round. StartGame swaps in a cloned camera under cameraTransform, hides
 * the player and shows the gun. Each tap plays shot effects and counts as a hit or a miss,
 * depending only on whether the current duck shows with showing time left. A coroutine cycles the
 * duck through a hide or shot animation, a random pause, a new random position and a reset
 * animation before it can be hit again, while Update counts that time down and moves some ducks
 * sideways. Misses and expired ducks both cost a chance, and at zero the state's cancel is
 * invoked; EndGame pays the reward and restores the player and main camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DuckShootMinigame : TapMinigame
{
    public GameObject duck;

    /// <summary>
    /// Local x range of the duck under its parent, used both for random spawn positions and as the
    /// bounds of its sideways movement.
    /// </summary>
    public float duckMinX = -1.18f;
    public float duckMaxX = 1.09f;

    /// <summary>
    /// Seconds of random pause between one duck leaving and the next one appearing.
    /// </summary>
    public float minInterval = 0.4f;
    public float maxInterval = 2.5f;

    /// <summary>
    /// Seconds a duck stays hittable; currentDuckTime is drawn from this range.
    /// </summary>
    public float minShowingTime = 0.5f;
    public float maxShowingTime = 3f;

    /// <summary>
    /// Multiplied by 0.1 each frame in MoveDuck, so the default moves the duck 0.01 local units per
    /// frame.
    /// </summary>
    public float duckSpeed = 0.1f;

    public Animator duckAnimator;
    public ParticleSystem duckHitFx;
    public ParticleSystem gunShotFx;
    public CameraShaker cameraShaker;

    public int hits = 0;
    public int chancesLeft = 3;

    private float timeToNextDuck = 0f;
    /// <summary>
    /// Remaining hittable time. OnTap treats any value above zero while the duck shows as a hit, and
    /// the hide routine zeroes it, so taps while the duck is leaving count as misses.
    /// </summary>
    private float currentDuckTime = 0f;
    private bool playing = false;
    private bool duckMoving = false;
    /// <summary>
    /// Set only after the reset clip has finished; Update ticks the timer and moves the duck only
    /// while this is true.
    /// </summary>
    private bool duckShowing = false;

    /// <summary>
    /// Either +1 or -1; MoveDuck flips it at either bound.
    /// </summary>
    private float duckDirection = 1f;

    public Transform cameraTransform;
    public GameObject gun;

    Animator gunAnimator;
    GameObject newCam;
    /// <summary>
    /// Mode the player was in when the round started, restored by EndGame.
    /// </summary>
    Menu.PlayerMode playerModeToReturn;

    /// <summary>
    /// Read from the "duckshooting" config on every access.
    /// </summary>
    public override int ticketCost
    {
        get
        {
            return Common.Managers.Manager.Get<ModelManager>().minigameSettings.GetConfigForName("duckshooting").entryCost;
        }
    }

    /// <summary>
    /// Puts the counters back to their starting values and hides the duck; playing stays false
    /// until StartGame.
    /// </summary>
    public override void Restart()
    {
        playing = false;
        timeToNextDuck = 0f;
        currentDuckTime = 0f;
        hits = 0;
        chancesLeft = 3;

        // Pending triggers are cleared first so that a stale trigger cannot fire after "hide".
        ResetAllTriggers();
        duckAnimator.SetTrigger("hide");
    }

    void Start()
    {
        gun.SetActive(false);
    }

    /// <summary>
    /// Animator triggers stay set until something consumes them, so calling this before setting a
    /// new trigger leaves only that one pending.
    /// </summary>
    void ResetAllTriggers()
    {
        duckAnimator.ResetTrigger("reset");
        duckAnimator.ResetTrigger("hide");
        duckAnimator.ResetTrigger("shoot");
    }

    public override void StartGame()
    {
        base.StartGame();

        // The as cast yields null if the current state is not a TapMinigameState.
        Menu.TapMinigameState state = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().currentState as Menu.TapMinigameState;
        state.UpdateChances(chancesLeft);
        state.UpdateScore(hits);

        // Captured before the player object is hidden so that EndGame can restore it.
        playerModeToReturn = WorldSupervisor.instance.GetPlayerScript().currentPlayerMode;

        // The clone sits at cameraTransform with zero local offset, so the view comes from that
        // anchor while the original camera is switched off.
        newCam = GameObject.Instantiate(CameraCache.mainCamera.gameObject);
        newCam.transform.SetParent(cameraTransform);
        newCam.transform.localPosition = Vector3.zero;
        newCam.transform.localRotation = Quaternion.identity;

        SkyCamera.instance.SetTarget(newCam.transform);
        CameraCache.mainCamera.gameObject.SetActive(false);

        WorldSupervisor.instance.GetPlayerObject().SetActive(false);

        cameraShaker.Init();
        gun.SetActive(true);
        // This may find nothing; OnTap then skips both the gun animation and the camera shake.
        gunAnimator = gun.GetComponentInChildren<Animator>();

        // Starts the first duck cycle; playing is set afterwards, so Update only begins ticking
        // once the cycle is running.
        RandomizeDuck();
        playing = true;
    }

    public override void EndGame()
    {
        playing = false;
        gun.SetActive(false);
        // The reward is paid here, once per round, before the player and camera are restored.
        OnReward();

        GameObject.Destroy(newCam);

        WorldSupervisor.instance.GetPlayerObject().SetActive(true);
        WorldSupervisor.instance.GetPlayerScript().ChangePlayerMode(playerModeToReturn);

        CameraCache.mainCamera.gameObject.SetActive(true);
        SkyCamera.instance.SetTarget(CameraCache.mainCamera.transform);
    }

    public override void OnReward()
    {
        int rewardPerPoint = Common.Managers.Manager.Get<ModelManager>().minigameSettings.GetConfigForName("duckshooting").rewardPerPoint;
        // For example, 4 hits at 10 per point gives 40; the stats call counts the round as won
        // only when this exceeds ticketCost.
        int reward = hits * rewardPerPoint;

        Common.Managers.Manager.Get<SoftCurrencyManager>().OnCurrencyChange(reward);
        Common.Managers.Manager.Get<Common.Managers.StatsManager>().LowpolyMinigameFinished("duckshooting", reward > ticketCost, Common.Managers.Manager.Get<SoftCurrencyManager>().softCurrency, ticketCost);
    }

    void Update()
    {
        if (!playing) return;

        if (duckShowing)
        {
            // The timer ran out while the duck was up, which costs a chance exactly as a miss does
            // before a new cycle starts. For example, a showing time of 1.2 s is used up after
            // about 1.2 s of frames.
            if (currentDuckTime <= 0)
            {
                chancesLeft--;
                if (chancesLeft <= 0)
                {
                    ForceEnd();
                }
                Menu.TapMinigameState state = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().currentState as Menu.TapMinigameState;
                state.UpdateChances(chancesLeft);
                RandomizeDuck();
            }
            else if (duckMoving)
            {
                MoveDuck();
            }
            // Decremented after the check, so expiry is handled on the first frame that begins
            // with the time at or below zero.
            currentDuckTime -= Time.deltaTime;
        }
    }

    public override void OnTap()
    {
        gunShotFx.Play();
        WorldSupervisor.instance.playerController.soundSource.PlayEffect("ShotgunShoot");

        if (gunAnimator)
        {
            gunAnimator.SetTrigger("shot");
            cameraShaker.shakeModifier.StartShake();
        }

        // Hit or miss is decided by the showing duck's remaining time alone, not by where the tap landed.
        if (duckShowing && currentDuckTime > 0.0f)
        {
            OnSuccessfulTap();
        }
        else
        {
            OnFailedTap();
        }
    }

    public override void OnFailedTap()
    {
        chancesLeft--;

        Menu.TapMinigameState state = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().currentState as Menu.TapMinigameState;
        state.UpdateChances(chancesLeft);

        if (chancesLeft <= 0)
        {
            ForceEnd();
        }
    }

    public override void OnSuccessfulTap()
    {
        Menu.TapMinigameState state = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().currentState as Menu.TapMinigameState;
        hits++;
        state.UpdateScore(hits);

        duckHitFx.Play();

        ResetAllTriggers();

        // Passing hit=true makes the cycle play the "shoot" clip instead of "hide".
        RandomizeDuck(true);
    }

    private void RandomizeDuck(bool hit = false)
    {
        timeToNextDuck = UnityEngine.Random.Range(minInterval, maxInterval);
        StartCoroutine(HideAndMoveDuckRoutine(hit));
    }

    private void HideDuck()
    {
        if (duckShowing)
        {
            StartCoroutine(HideDuckCoroutine());
        }
    }

    /// <summary>
    /// Clears duckShowing at once, then sets "hide" and waits for the length of the clip the
    /// animator reports.
    /// </summary>
    private IEnumerator HideDuckCoroutine()
    {
        duckShowing = false;

        ResetAllTriggers();
        duckAnimator.SetTrigger("hide");

        yield return new WaitForSecondsRealtime(duckAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length);
    }

    /// <summary>
    /// Drives one full duck cycle. All three waits use real time, so Time.timeScale does not
    /// stretch them.
    /// </summary>
    private IEnumerator HideAndMoveDuckRoutine(bool hit)
    {
        duckShowing = false;
        currentDuckTime = 0f;

        ResetAllTriggers();

        if (hit)
        {
            duckAnimator.SetTrigger("shoot");
        }
        else
        {
            duckAnimator.SetTrigger("hide");
        }

        // Wait for this trigger to show animation clip
        yield return new WaitForSecondsRealtime(duckAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length);

        // Randomize time
        yield return new WaitForSecondsRealtime(timeToNextDuck);

        timeToNextDuck = UnityEngine.Random.Range(minInterval, maxInterval);
        currentDuckTime = UnityEngine.Random.Range(minShowingTime, maxShowingTime);
        // Range(0, 100) returns 0 to 99, so only the values 51 to 99 make the duck move, about 49%
        // of ducks.
        duckMoving = (UnityEngine.Random.Range(0, 100) > 50 ? true : false);

        float randomXPosition = UnityEngine.Random.Range(duckMinX, duckMaxX);
        duck.transform.localPosition = new Vector3(randomXPosition, duck.transform.localPosition.y, duck.transform.localPosition.z);

        duckAnimator.SetTrigger("reset");

        // Wait for reset clip
        yield return new WaitForSecondsRealtime(duckAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length);

        duckShowing = true;
    }

    private void MoveDuck()
    {
        // Because the flip happens at or past a bound, the next step moves the duck back inward.
        if (duck.transform.localPosition.x <= duckMinX || duck.transform.localPosition.x >= duckMaxX)
        {
            duckDirection *= -1;
        }

        duck.transform.localPosition += new Vector3(0.1f, 0) * (duckSpeed * duckDirection);
    }

    /// <summary>
    /// Ends the round through the state's cancel instead of calling EndGame directly.
    /// </summary>
    private void ForceEnd()
    {
        Menu.TapMinigameState state = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().currentState as Menu.TapMinigameState;

        state.OnCancel();
    }
}
