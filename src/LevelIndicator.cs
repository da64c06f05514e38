/*
 * Each frame writes the player's level and soft currency into text fields and sets the level
 * slider from ExperienceManager.
 */
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

public class LevelIndicator : MonoBehaviour
{
	public Text levelText;
	public Image playerAvatar;
	public Slider levelSlider;
	public Image currencyIcon;
	public Text currencyText;

	private ExperienceManager expManager;

	// Use this for initialization
	void Start()
	{
		this.expManager = Manager.Get<ExperienceManager>();
	}

	// Update is called once per frame
	void Update()
	{
		this.levelText.text = "LVL " + expManager.level;

		currencyText.text = "" + Manager.Get<SoftCurrencyManager>().softCurrency;

		this.levelSlider.minValue = 0;
		this.levelSlider.maxValue = expManager.experienceNeededToNextLevel;
		// The slider shows maxValue minus currentExperience: with 100 needed and currentExperience
		// 30, it sits at 70.
		this.levelSlider.value = this.levelSlider.maxValue - expManager.currentExperience;
	}
}
