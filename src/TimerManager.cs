/*
 * Runs named countdown timers that count down by unscaled frame time in Update and call listeners
 * once a timer reaches zero. Each timer holds a repeating listener list and a one-shot listener
 * list. Init registers for game callbacks, creates the dictionary and loads stored timers; the
 * subscribe and query methods load first if that has not happened yet. Timers flagged save are
 * written to PlayerPrefs as JSON on every SetTimer call and on every frequent game save. Each
 * saved copy carries a timestamp, so background timers lose the time spent away when they are
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Managers;
using UnityEngine;
using Gameplay;
using Common.Utils;

public class TimerManager : Manager, IGameCallbacksListener
{
	Dictionary<string , Timer> nameToTimer;
	bool timersLoaded;
	[Serializable]
	private class Timer
	{
		public string key;
		public float timeLeft;
		public bool save; 
		public bool backgroundTime;
		public double savedTime;
		/// <summary>
		/// Listener lists are not written to JSON, so callbacks never survive a save.
		/// </summary>
		[NonSerialized] public List<Action> onTimerFinishedActions= new List<Action> ();
		[NonSerialized] public List<Action> onTimerFinishedActionsOneShot = new List<Action>();
	}

 	[Serializable]
	class SavedTimers
	{
		public List<Timer> savedTimers = new List<Timer> ();
	}

	public override void Init()
	{
		Get<GameCallbacksManager> ().RegisterListener (this);
		PrepareDictionaries ();
		LoadTimers ();
	}

	void PrepareDictionaries(){
		nameToTimer = new  Dictionary<string , Timer> ();
	}

	public void SetTimer(string key , float duration, bool background = false, bool save = false){
		if (!nameToTimer.ContainsKey (key)) {
			nameToTimer.Add (key, new Timer () {
				key = key, 
				timeLeft = duration,
				save = save,
				backgroundTime = background
			});
		} else {
			// An existing key keeps its listeners; only the duration and the flags change.
			nameToTimer [key].timeLeft = duration;
			nameToTimer [key].save = save;
			nameToTimer [key].backgroundTime = background;
		}

		// Saves all flagged timers on every call, so a new duration is kept even if the game quits
		// right away.
		SaveTimers ();
	}

	public void SubscribeToTimerFinished(string key , Action onFinished )
	{
		if (!timersLoaded) {
			LoadTimers ();
		}
		if (nameToTimer.ContainsKey (key)) {
			nameToTimer [key].onTimerFinishedActions.Add (onFinished);
		} else {
			// An unknown key gets a timer already at zero, so this listener runs on the next
			// Update.
			nameToTimer.Add (key, new Timer () {
				key = key, 
				timeLeft  = 0
			});
			nameToTimer [key].onTimerFinishedActions.Add (onFinished);
		}
	}

	public void SubscribeToTimerFinishedOneShot(string key , Action onFinished )
	{
		if (!timersLoaded) {
			LoadTimers ();
		}
		if (nameToTimer.ContainsKey (key)) {
			nameToTimer [key].onTimerFinishedActionsOneShot.Add (onFinished);
		} else {
			nameToTimer.Add (key, new Timer () {
				key = key,
				timeLeft = 0
			});
			nameToTimer [key].onTimerFinishedActionsOneShot.Add (onFinished);
		}
	}

	void Update()
	{
		if (nameToTimer == null) {
			return;
		}
		var keys = nameToTimer.Keys.ToList (); // to avoid dictionary modification
		foreach (var key in keys) {
			// Unscaled time keeps timers running while Time.timeScale is zero. The clamp holds
			// finished timers at exactly 0, which the equality check below relies on.
			nameToTimer [key].timeLeft = Mathf.Clamp (nameToTimer [key].timeLeft - Time.unscaledDeltaTime, 0, float.MaxValue);
			if (nameToTimer [key].timeLeft == 0) {
				// Repeating listeners run on every Update for as long as the timer stays at zero,
				// until SetTimer gives it a new duration.
				foreach(var listener in nameToTimer[key].onTimerFinishedActions.ToList ())
				{
					listener ();
				}
				// One-shot listeners are collected and removed after the loop, because removing
				// items from a list while iterating over it with foreach throws; both loops run over
				// copies, so a listener may subscribe again to its key.
				var actionsToRemove = new List<Action>(); 
				foreach (var oneShotListener in nameToTimer[key].onTimerFinishedActionsOneShot.ToList ()) {
					oneShotListener ();
					actionsToRemove.Add (oneShotListener);
				}
				foreach (var actionToRemove in actionsToRemove) {
					nameToTimer [key].onTimerFinishedActionsOneShot.Remove (actionToRemove);
				}

			}
		}
	}

	public float GetTimeLeft(string key)
	{
		if (!timersLoaded) {
			LoadTimers ();
		}
		if (nameToTimer.ContainsKey (key)) {
			return nameToTimer [key].timeLeft;
		} 
		// Asking about an unknown key registers a zero timer for that key.
		nameToTimer.Add (key, new Timer () {
			key = key, 
			timeLeft = 0
		});
		return 0;
	}

	public void SaveTimers(){
		var savedTimers = new List<Timer>();
		foreach(var tm in nameToTimer){
			if (tm.Value.save) {
				// Each copy stamps the current time into savedTime, which LoadTimers uses to
				// subtract the time spent away.
				savedTimers.Add (new Timer () { 
					key = tm.Key,
					timeLeft = tm.Value.timeLeft,
					backgroundTime = tm.Value.backgroundTime,
					save = tm.Value.save,
					savedTime = Misc.GetTimeStampDouble()
				});
			}
		}
		SavedTimers savedT = new SavedTimers ();
		savedT.savedTimers = savedTimers;
		// Every call overwrites the whole TIMERS_SAVED entry, so timers without the save flag drop
		// out of storage.
		PlayerPrefs.SetString ("TIMERS_SAVED", JsonUtility.ToJson (savedT));
		PlayerPrefs.Save ();
	}

	void LoadTimers(){
		var savedJson = PlayerPrefs.GetString("TIMERS_SAVED", string.Empty);
		if (savedJson.IsNOTNullOrEmpty ()) {
			var deserializedTimers = JsonUtility.FromJson<SavedTimers> (savedJson).savedTimers;
			foreach (var tm in deserializedTimers) {
				if (tm.backgroundTime) {
					// Example: timeLeft 30 and a stamp gap of 10 gives 20, while a gap of 45 gives
					// -15, which the next line clamps to 0. A negative gap is clamped to 0, so it
					// never adds time.
					tm.timeLeft -= Mathf.Clamp ((float)(Misc.GetTimeStampDouble() - tm.savedTime), 0, float.MaxValue);
					tm.timeLeft = Mathf.Clamp (tm.timeLeft, 0, float.MaxValue);
				}
				// On the Init path this fills the dictionary that PrepareDictionaries has just
				// created. Timers without backgroundTime keep their saved timeLeft unchanged.
				nameToTimer.Add (tm.key, tm);
			}
		} 
		timersLoaded = true;
	}

	public void OnGameSavedFrequent()
	{
		SaveTimers();
	}

	public void OnGameSavedInfrequent()
	{

	}

	public void OnGameplayStarted()
	{

	}

	public void OnGameplayRestarted()
	{

	}
}
