namespace Common.GameUI
{
    /// <summary>
    /// The buttons of the gameplay screen, as set on each GameplayButton and GameplayRepeatArea.
    /// </summary>
    public enum GameplayButtons
    {
        Walk,
        DebugFly,
        Fly,
        AnalogPlaceChanger,
        DebugRemoveAds,
        CameraFirst,
        CameraThird,
        IsometricCamera,
        BagMenu,
        PauseMenu,
        Catalog,
        Map,
        Build,
        Manage,
        TestWorld,
        Interact,
        FlyUp,
        FlyDown,
        Jump
    }
}
