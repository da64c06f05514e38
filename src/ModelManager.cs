using BrarimexCommon;
using UnityEngine;

/// <summary>
/// The game's remote config: the settings the game server sends, read by the download of
/// <see cref="AbstractModelManager"/>.
/// </summary>
public class ModelManager : AbstractModelManager
{
    /// <summary>
    /// When the rate-us reminder is shown.
    /// </summary>
    public TimeBasedRateUsSettings timeBasedRateUs;
    public PromoSettings promoSettings;
    public AdRewardsSettings adRewardsSettings;
    public ChatbotSettings chatbotSettings;
    public PlaceableSettings placeableSettings;
    public MinigameSettings minigameSettings;

    /// <summary>
    /// The touch input's dead zone and highlight time.
    /// </summary>
    public InputSettings inputSettings;

    protected override void ApplySettings(string json)
    {
        ModelSettings settings = JsonUtility.FromJson<ModelSettings>(json);
        timeBasedRateUs = settings.timeBasedRateUs;
        promoSettings = settings.promoSettings;
        adRewardsSettings = settings.adRewardsSettings;
        chatbotSettings = settings.chatbotSettings;
        placeableSettings = settings.placeableSettings;
        minigameSettings = settings.minigameSettings;
        inputSettings = settings.inputSettings;
    }
}
