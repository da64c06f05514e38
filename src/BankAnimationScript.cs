/*
 * Drives the bank's animator and coin-stack visuals from the bank manager's state each frame.
 * Update reads the banked-to-limit ratio, shows that share of the coin stacks, and sets the "full"
 * flag; below the limit it picks an animation speed from the income rate. Rates under one per
 * second drop single coins on a countdown instead.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class BankAnimationScript : MonoBehaviour {
    private Animator _animator;
    private float incomePerSecond;
    private float timer;
    private float fillpercentage;
    /// <summary>
    /// Stacks fill in array order; each is one equal share of the limit.
    /// </summary>
    public GameObject[] coinStacks = new GameObject[5];

    private void Start()
    {
        _animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        incomePerSecond = Common.Managers.Manager.Get<PlaceableManager>().passiveIncome.incomePerSecond;
        // Seconds between coin drops, e.g. 0.25 income per second gives 4.
        timer = 1 / incomePerSecond;
    }

    private void Update () {
        fillpercentage = Common.Managers.Manager.Get<CurrencyBankManager>().bankedReal / Common.Managers.Manager.Get<CurrencyBankManager>().bankLimit;
        ActivateStacks(fillpercentage);
        _animator.SetBool("full", Common.Managers.Manager.Get<CurrencyBankManager>().limitReached);

        // A full bank skips the coin and speed logic but still updates stacks and "full" above.
        if (Common.Managers.Manager.Get<CurrencyBankManager>().limitReached == true ) {
            return;
        }
        if(incomePerSecond < 1 ) {
            if (timer <= 0) {
                DropCoin();
                timer = 1 / incomePerSecond;
            }
            // Unscaled time keeps drops going while timeScale is changed.
            timer -= Time.unscaledDeltaTime;
        }
        if(incomePerSecond >= 1) {
            _animator.SetBool("lowSpeed", true);
        }
        // Rates above 2 switch lowSpeed off and midSpeed on.
        if (incomePerSecond > 2) {
            _animator.SetBool("lowSpeed", false);
            _animator.SetBool("midSpeed", true);

        }


    }

    void ActivateStacks(float fill)
    {

        for (int i = 0; i < coinStacks.Length; i++) {
            // Stack i shows once fill reaches (i+1)/Length: with 5 stacks and fill 0.45, 0.2 and
            // 0.4 pass but 0.6 fails, so two stacks show.
            if ((float)(i+1) / (float)coinStacks.Length <= fill) {
                coinStacks[i].SetActive(true);
            } 
            else {
                coinStacks[i].SetActive(false);
            }
        }

    }

    public void DropCoin()
    {

        _animator.SetTrigger("DropCoin");

    }
}
