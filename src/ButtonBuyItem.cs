/*
 * Fills a buy button's icon and texts, dims its whole subtree to half alpha when not enabled, and
 * wires a click listener that runs the given action.
 */
using Common.Managers;
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonBuyItem : MonoBehaviour
{
	public Image icon;
	public Text mainText;
	public Text resourcesText;

	public void Init(Sprite image, string textValue, int resourcesCount, Color enabledColor, bool enabled, Action action)
	{
		if (icon != null)
		{
			this.icon.sprite = image;
		}
		this.mainText.text = textValue;

		// A count of zero leaves resourcesText unchanged.
		if (resourcesCount != 0)
		{
			this.resourcesText.text = resourcesCount.ToString();
		}

		AlphaOverride.ChangeAlphaOfThisAndChildren(gameObject, enabled ? 1.0f : 0.5f);

		Button button = GetComponent<Button>();
		// The button stays clickable when enabled is false, and each Init adds one more listener,
		// so a second call would run the action twice per click.
		button.onClick.AddListener(() =>
		{
			if (action != null)
				action();
		});
	}
}
