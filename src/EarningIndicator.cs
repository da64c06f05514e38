/*
 * Shows soft currency and one resource value at a time, rotating the displayed resource every
 * timeToShowResource seconds of unscaled time. Start queues every resource key from
 * PlaceableManager and takes the first as current. Update refreshes the texts each frame and, when
 * the timer runs out, starts a coroutine that slides the icon off to the left, swaps in the next
 * queued resource and slides it in from the right. The changing flag keeps switches from
 * overlapping.
 */
using Common.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EarningIndicator : MonoBehaviour
{
	public Text resourceValueText;

	public Text earningsText;
	public Image resourceImage, softCurrencyImage;

	public float timeToShowResource = 5.0f;
	float timerShowing;

	Dictionary<ManagedResource, int> resources;

	Queue<ManagedResource> resourceQueue = new Queue<ManagedResource>();

	ManagedResource currentResourceShowing;

	RectTransform resourceTransf;
	public float xmin = -310, desiredx = -65, xmax = 150;
	bool changing = false;

	// Use this for initialization
	void Start()
	{
		resources = Manager.Get<PlaceableManager>().GetResourceValues();

		resourceTransf = resourceImage.gameObject.GetComponent<RectTransform>();

		foreach (var item in resources)
		{
			resourceQueue.Enqueue(item.Key);
		}

		// At least one resource is needed, since Dequeue throws on an empty queue; with exactly
		// one, the queue stays empty and SwitchResource never starts a switch.
		currentResourceShowing = resourceQueue.Dequeue();

		timerShowing = timeToShowResource;
	}

	// Update is called once per frame
	void Update()
	{
		resources = Manager.Get<PlaceableManager>().GetResourceValues();

		if (resourceValueText)
		{
			resourceValueText.text = "" + resources[currentResourceShowing];
		}

		if (resourceImage)
		{
			resourceImage.sprite = currentResourceShowing.resourceIcon;
		}

		if (earningsText)
		{
			earningsText.text = "" + Manager.Get<SoftCurrencyManager>().softCurrency;
		}

		timerShowing -= Time.unscaledDeltaTime;

		if (timerShowing <= 0 && !changing)
		{
			// The timer restarts when a switch begins, so the animation time counts toward the
			// next interval.
			timerShowing = timeToShowResource;
			SwitchResource();
		}
	}

	void SwitchResource()
	{
		if (resourceQueue.Count > 0 && resourceQueue.Peek() != currentResourceShowing)
		{
			StartCoroutine(SwitchResourceCoroutine());
		}
	}

	IEnumerator SwitchResourceCoroutine()
	{
		changing = true;

		float downTime = 0.3f;
		// step estimates how many frames 0.3 s lasts from the current frame time; at 60 fps that
		// is about 18 frames, so sliding from desiredx -65 to xmin -310 moves about 13.6 units per
		// frame.
		float step = downTime / Time.unscaledDeltaTime;
		float moveStep = (resourceTransf.anchoredPosition.x - xmin) / step;

		while (downTime > 0)
		{
			resourceTransf.anchoredPosition = new Vector2(resourceTransf.anchoredPosition.x - moveStep, resourceTransf.anchoredPosition.y);
			downTime -= Time.unscaledDeltaTime;

			yield return new WaitForEndOfFrame();
		}

		// Snapping to xmax after the slide out, and to desiredx after the slide in, removes drift
		// from uneven frame times.
		resourceTransf.anchoredPosition = new Vector2(xmax, resourceTransf.anchoredPosition.y);

		// The current resource goes to the back of the queue, so resources cycle in the order they
		// were first enqueued.
		resourceQueue.Enqueue(currentResourceShowing);
		currentResourceShowing = resourceQueue.Dequeue();

		downTime = 0.3f;
		step = downTime / Time.unscaledDeltaTime;
		moveStep = ((resourceTransf.anchoredPosition.x - desiredx) / step);

		while (downTime > 0)
		{
			resourceTransf.anchoredPosition = new Vector2(resourceTransf.anchoredPosition.x - moveStep, resourceTransf.anchoredPosition.y);
			downTime -= Time.unscaledDeltaTime;

			yield return new WaitForEndOfFrame();
		}

		resourceTransf.anchoredPosition = new Vector2(desiredx, resourceTransf.anchoredPosition.y);

		changing = false;
	}
}
