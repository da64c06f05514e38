/*
 * The base of the minigames played by tapping the screen (the duck shooting, the dunk tank). Interact
 * charges the ticket and starts a round in the TapMinigameState, which forwards the taps here; a
 * player without the ticket's price is refused with a popup. The hooks are the round's steps, which
 * the minigames fill.
 */
using Common.Managers;
using Menu;
using UnityEngine;

public abstract class TapMinigame : MonoBehaviour
{
    /// <summary>
    /// The coins a round costs.
    /// </summary>
    public abstract int ticketCost { get; }

    public virtual void InitMinigame(TapMinigameInit init)
    {
    }

    public virtual void StartGame()
    {
    }

    public virtual void EndGame()
    {
    }

    public virtual void Restart()
    {
    }

    public virtual void OnTap()
    {
    }

    public virtual void OnFailedTap()
    {
    }

    public virtual void OnSuccessfulTap()
    {
    }

    /// <summary>
    /// Pays what the round earned.
    /// </summary>
    public abstract void OnReward();

    /// <summary>
    /// Pays the ticket and starts a round, or tells the player the coins are not enough.
    /// </summary>
    public void Interact()
    {
        SoftCurrencyManager currency = Manager.Get<SoftCurrencyManager>();
        StateMachineManager states = Manager.Get<StateMachineManager>();
        if (currency.softCurrency < ticketCost)
        {
            states.PushState<GenericPopupState>(GenericPopupState.GenericPopupStart.OnlyTextAndActions(
                string.Format(Manager.Get<TranslationsManager>().GetText("minigame.nocoins", "You need {0} coins to play."), ticketCost),
                () => states.PopState(), null));
            return;
        }

        currency.OnCurrencyChange(-ticketCost);
        states.SetState<TapMinigameState>(new TapMinigameState.TapMinigameStartParameter(this));
    }
}
