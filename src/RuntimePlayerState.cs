/*
 * Plain data holders: one for the player's bar values and one bundling the player's controller,
 * current interactable and module, movement mode, camera type and menu mode.
 */
using Common.Managers;

public class RuntimePlayerBar
{
    public int avatarId;
    public float levelProgress;
    public int coins;
    public int level;

    public RuntimePlayerBar(int avatarId, float levelProgress, int coins, int level)
    {
        this.avatarId = avatarId;
        this.levelProgress = levelProgress;
        this.coins = coins;
        this.level = level;
    }
}

public class RuntimePlayerState
{
    public PlayerController controller;
    public Interactable activeInteractable;
    public PlayerMovement.MovementMode moveMode;
    public CameraType cameraType;
    public Menu.PlayerMode playerMode;
    public ModuleOnHover activeModule;

    public RuntimePlayerState(PlayerController controller, Interactable activeInteractable,
        PlayerMovement.MovementMode moveMode,
        CameraType cameraType, Menu.PlayerMode playerMode, ModuleOnHover activeModule)
    {
        this.controller = controller;
        this.activeInteractable = activeInteractable;
        this.moveMode = moveMode;
        this.cameraType = cameraType;
        this.playerMode = playerMode;
        this.activeModule = activeModule;
    }


    /// <summary>
    /// Reads the avatar, experience and soft-currency managers at call time and copies their values
    /// into a new bar, so the returned object does not follow later changes.
    /// </summary>
    public static RuntimePlayerBar GetBarInfo()
    {
        return new RuntimePlayerBar(Manager.Get<AvatarManager>().currentAvatar, Manager.Get<ExperienceManager>().progress,
            Manager.Get<SoftCurrencyManager>().softCurrency, Manager.Get<ExperienceManager>().level);
    }
}
